/*
 * Plays a sprite sequence once, one sprite per playInterval, then activates Bonfire and hides its
 * own object. The frame index is static, so every instance shares it, and this code never resets
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationOnece : MonoBehaviour
{
    private float timer = 0;
    private Image targetImage;
    public Sprite[] sprites;
    public float playInterval;

    public GameObject Bonfire;

    public static int counter = 0;
    void Start()
    {
        targetImage = GetComponent<Image>();
    }

    public void PlayAnimation()
    {
        if (timer < playInterval)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= playInterval)
        {
            targetImage.sprite = sprites[counter++];
            timer = 0;
        }

        if (counter >= sprites.Length)
        {
            Bonfire.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        PlayAnimation();
    }
}
