/*
 * Holds five pose sprites for a UI Image and swaps them on request. PlayerController maps its
 * codes 1-5 to up, down, left, right and idle. The Image is fetched in Start, so these calls rely
 * on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleAnimation : MonoBehaviour
{
    private Image image;
    public Sprite UP_Sprite;
    public Sprite Down_Sprite;
    public Sprite Left_Sprite;
    public Sprite Right_Sprite;
    public Sprite Idle_Sprite;

    // Use this for initialization
    void Start ()
    {
        image = GetComponent<Image>();
	}

    public void PlayUpAnimation()
    {
        image.sprite = UP_Sprite;
    }

    public void PlayDownAnimation()
    {
        image.sprite = Down_Sprite;
    }

    public void PlayLeftAnimation()
    {
        image.sprite = Left_Sprite;
    }

    public void PlayRightAnimation()
    {
        image.sprite = Right_Sprite;
    }

    public void PlayIdleAnimation()
    {
        image.sprite = Idle_Sprite;
    }
}
