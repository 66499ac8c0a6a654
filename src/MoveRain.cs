using UnityEngine;

public class MoveRain : MonoBehaviour
{
    RectTransform recttransform;
    float timer = 0;
    // Use this for initialization
    void Start ()
    {
        recttransform = GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {
        Move();
	}

    void Move()
    {
        timer += Time.deltaTime;
        // The threshold is below a typical frame time, so this usually moves 8 left, 16 down per
        // frame.
        if (timer >= 0.0025)
        {
            recttransform.Translate(new Vector3(-8, -16, 0));
            timer = 0;
        }
    }
}
