/*
 * Moves each flake in set steps: Start picks one random step between -60 and -10 on y, and the
 * flake moves by it every 0.15 s of added-up time, so the speed is not scaled by frame delta.
 */
using UnityEngine;

public class MoveSnow : MonoBehaviour
{
    Transform transform;
    float timer = 0;
    float random;
    float i = -32;
    
	// Use this for initialization
	void Start ()
    {
        transform = GetComponent<Transform>();
        random = Random.Range(-60f, -10f);
	}
	
	// Update is called once per frame
	void Update () {
        Move();
	}

    void Move()
    {
        timer += Time.deltaTime;
        if (timer >= 0.15)
        {
            transform.Translate(new Vector3(0, random, 0));
            timer = 0;
        }
    }
}
