/*
 * Frame-driven delay helpers that share one static timer. Each delayed call checks the timer first
 * and only then adds Time.deltaTime, so the action runs on the first call after the total reaches
 * the delay, and most actions then reset the timer to 0. Because the timer is shared, every helper
 * call in a frame adds that frame's delta. Callers elsewhere set TimeHelper.timer to 0 to restart
 * counting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TimeHelper {
    public delegate void FunHandle();
    /// <summary>
    /// With delay 1 and 0.4 s frames this reads 0.4, 0.8 and 1.2, and the fourth call acts and
    /// resets it.
    /// </summary>
    public static float timer;

    /// <summary>
    /// A caller must assign this before PlayAudio runs.
    /// </summary>
    public static AudioSource audioSource;

    /// <summary>
    /// 自动播放音频
    /// </summary>
    /// <param name="audio_1">第一个音频</param>
    /// <param name="audio1_time">第一个音频讲的时间</param>
    /// <param name="audio_2">第二个音频</param>
    public static void PlayAudio(AudioClip audio_1, float audio1_time, AudioClip audio_2)
    {
        // Only sets the clip and never plays it or resets the timer, so once audio1_time is
        // reached it stays on audio_2 until something else zeroes the timer.
        if (timer < audio1_time)
        {
            timer += Time.deltaTime;
            audioSource.clip = audio_1;
        }
        else if (timer >= audio1_time)
        {
            audioSource.clip = audio_2;
        }
    }

    /// <summary>
    /// 图片自动转换
    /// </summary>
    /// <param name="target">目标图片</param>
    /// <param name="nextImage">下一个图片精灵</param>
    /// <param name="delay">延时</param>    
    public static void ChangeNextImage(Image target, Sprite nextImage, float delay)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= delay)
        {
            target.sprite = nextImage;
            timer = 0;
        }
    }

    /// <summary>
    /// 图片自动切换+委托
    /// </summary>
    /// <param name="target">目标图片</param>
    /// <param name="nextImage">下一个图片精灵</param>
    /// <param name="delay">延时</param>
    /// <param name="fun">在上述条件下，额外调用委托方法</param>
    public static void ChangeNextImage(Image target, Sprite nextImage, float delay, FunHandle fun)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= delay)
        {
            target.sprite = nextImage;
            fun();
            timer = 0;
        }
    }

    /// <summary>
    /// 图片自动切换的多种效果
    /// </summary>
    /// <param name="target">目标图片</param>
    /// <param name="nextImage">下一个图片精灵</param>   
    /// <param name="isTransition">是否有过度</param>
    /// <param name="transitionSpeed">过度速度</param>
    public static void ChangeNextImage(Image target, Sprite nextImage, bool isTransition, float transitionSpeed)
    {
        // Assigns the sprite only when it differs, then sets alpha to timer / transitionSpeed
        // without resetting: with speed 2, alpha is 0.5 after 1 s and keeps growing past 1. Each
        // call logs the new alpha.
        if (target.sprite != nextImage)
        {
            target.sprite = nextImage;
        }

        timer += Time.deltaTime;

        target.color = new Color(target.color.r, target.color.g, target.color.b, timer / transitionSpeed);

        Debug.Log(target.color.a);
    }

    /// <summary>
    /// 电影自动切换
    /// </summary>
    /// <param name="moviePlane">左侧电影切换</param>
    /// <param name="videoClip">下一个视频</param>
    /// <param name="canvas">画面切换的UI</param>
    /// <param name="delay">延时</param>
    public static void ChangeNextMovie(GameObject moviePlane, VideoClip videoClip, GameObject canvas, float delay)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }

        else if (timer >= delay)
        {
            // The canvas is hidden and the plane shown before the clip is assigned to the plane's
            // VideoPlayer.
            ChangeActive(moviePlane, canvas);
            VideoPlayer player = moviePlane.GetComponent<VideoPlayer>();          

            player.clip = videoClip;
            timer = 0;
        }
    }

    /// <summary>
    /// 电影自动切换
    /// </summary>
    /// <param name="moviePlane">左侧电影切换</param>
    /// <param name="videoClip">下一个视频</param>
    /// <param name="canvas">画面切换的UI</param>
    /// <param name="delay">延时</param>
    public static void ChangeNextMovie(GameObject moviePlane, VideoClip videoClip, GameObject canvas, float delay, FunHandle fun)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }

        else if (timer >= delay)
        {
            ChangeActive(moviePlane, canvas);
            VideoPlayer player = moviePlane.GetComponent<VideoPlayer>();
            
            player.clip = videoClip;
            // Unlike Timer, this calls fun without a null check.
            fun();
            timer = 0;
        }
    }

    public static void ChangeNextMovie(GameObject moviePlane, VideoClip videoClip, AudioClip audioClip, GameObject canvas, float delay, FunHandle fun)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }

        else if (timer >= delay)
        {
            ChangeActive(moviePlane, canvas);
            VideoPlayer player = moviePlane.GetComponent<VideoPlayer>();
            
            player.clip = videoClip;

            // The AudioSource is looked up on the video plane itself.
            player.GetComponent<AudioSource>().clip = audioClip;
            fun();
            timer = 0;
        }
    }

    public static void ChangeActive(GameObject on, GameObject off) 
    {
        // off goes inactive before on goes active, so if the same object is passed for both, it
        // ends up active.
        off.gameObject.SetActive(false);
        on.gameObject.SetActive(true);
    }

    public static void ChangeActive(GameObject on, GameObject off, float delay)
    {
        if(timer < delay)
        {
            timer += Time.deltaTime;
        }
        else if(timer >= delay)
        {
            ChangeActive(on, off);
            timer = 0;
        }        
    }

    public static void ChangeActive(GameObject on, GameObject off, float delay, FunHandle fun)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= delay)
        {
            ChangeActive(on, off);
            fun();
            timer = 0;
        }
    }

    /// <summary>
    /// 方便简单的计时器
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="fun"></param>
    public static void Timer(float delay, FunHandle fun = null)
    {
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= delay)
        {
            // fun is optional here; when it is null the timer still resets.
            if(fun != null) fun();
            timer = 0;
        }
    }
}
