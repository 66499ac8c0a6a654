using UnityEngine;

public class LavaDown : MonoBehaviour
{
    RectTransform recttransform;
    public RectTransform targetTrans;

    float timer = 0;
    float speed = 2f;

	// Use this for initialization
	void Start ()
	{
	    recttransform = GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update () {
	    // Moves straight down at 360 units per second until within 4 units of targetTrans.
	    if (Vector3.Distance(recttransform.position, targetTrans.position) > 4)
	    {
	        recttransform.Translate((new Vector3(0, -180, 0)) * speed * Time.deltaTime);
        }
	}
}
