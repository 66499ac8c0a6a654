using UnityEngine;

public class DestroyRain : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Removes rain and snow drops once they leave this object's trigger collider.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collider2d)
    {
        if(collider2d.gameObject.tag == "Rain" || collider2d.gameObject.tag == "Snow")
        Destroy(collider2d.gameObject);
    }
}
