using UnityEngine;

public class CloudinScene : MonoBehaviour
{
    RectTransform recttransform;
    private bool canMove;

    // Use this for initialization
    void Start ()
	{
	    recttransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
	    if (canMove)
        {
            recttransform.Translate((new Vector3(0, 20, 0)) * Time.deltaTime);
        }
	}

    /// <summary>
    /// Starts a steady upward drift of 20 units per second; nothing here stops it.
    /// </summary>
    public void Moveout()
    {
        canMove = true;
    }
}
