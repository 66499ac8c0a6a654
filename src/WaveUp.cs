using UnityEngine;


public class WaveUp : MonoBehaviour
{
    RectTransform recttransform;
    public RectTransform targetTrans;

    float timer = 0;
    float speed = 1.1f;

	// Use this for initialization
	void Start ()
	{
	    recttransform = GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update () {
	    // Fixed left-up drift of 220 x 154 units per second until within 495 of targetTrans.
	    if (Vector3.Distance(recttransform.position, targetTrans.position) > 495)
	    {
	        recttransform.Translate((new Vector3(-200, 140, 0)) * speed * Time.deltaTime);
        }
	}
}
