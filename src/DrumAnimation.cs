/*
 * Swaps this object's Image between the struck and unstruck drum sprites. PlayerController calls
 * PlayStrike on code 6 and PlayNoStrike on code 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrumAnimation : MonoBehaviour
{
    private Image image;
    public Sprite isStrike;
    public Sprite noStrike;
	
    // Use this for initialization
	void Start ()
    {
        image = GetComponent<Image>();
	}
	
    public void PlayStrike()
    {
        image.sprite = isStrike;
    }

    public void PlayNoStrike()
    {
        image.sprite = noStrike;
    }
}
