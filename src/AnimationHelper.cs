/*
 * Steps a UI Image through the sprites array, one sprite per playInterval, called from Update.
 * With once false it plays all the time, wrapping while Loop is true and holding the last sprite
 * otherwise. With once true it runs only after PlayOnce, plays one pass and stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationHelper : MonoBehaviour
{
    private float timer = 0;
    private Image targetImage;
    private int counter = 0;
    private bool isPlay;
    private float spritesCount;

    public Sprite[] sprites;
    public float playInterval;
    public bool Loop = true;
    public bool once;

    void Start()
    {
        targetImage = GetComponent<Image>();
    }

    public void PlayAnimation()
    {
        // The count is read on the first call; an empty array leaves it 0, so it is read again on
        // each call.
        if(spritesCount == 0)
        {
            spritesCount = sprites.Length;
        }

        if(counter >= spritesCount)
        {
            if(isPlay)
            {
                counter = 0;
                isPlay = false;
                return;
            } else
            {
                if (!Loop)
                {
                    return;
                }
                counter = 0;

            }
        }
        
        // The check comes before the add, so the sprite changes on the call after the total
        // reaches playInterval: with 0.1 and 0.04 s frames the fourth call swaps.
        if (timer < playInterval)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= playInterval)
        {
            targetImage.sprite = sprites[counter++];
            timer = 0;
        }

    }

    private void Update()
    {
        if(once)
        {
            if (isPlay)
            {
                PlayAnimation();
            }
        }
        else
        {
            PlayAnimation();
        }

    }

    /// <summary>
    /// With once false, the current pass finishes, the counter goes back to 0, one more pass plays
    /// and the last sprite then holds.
    /// </summary>
    public void PlayOnce()
    {
        isPlay = true;
        Loop = false;
    }

}
