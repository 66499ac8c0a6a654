/*
 * Drives TimeHelper's frame helpers through simulated 0.5 s frames and checks on which call each
 * one acts. Every call adds one frame's time to the shared static timer. A helper acts on the call
 * that takes the timer past its delay, then resets it to 0, so a delay of 1 takes three calls and
 * a delay of 0.5 takes two. Tests that set the timer to 0.5 beforehand make the next call cross a
 * 0.5 delay at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// TimeHelper's helpers, called the way a script calls them each frame. They share the static timer,
/// so they run in this process, in this one class, one after another, each from a timer of 0.
/// </summary>
public class TimeHelperTests
{
    /// <summary>
    /// Counts callback runs. xUnit builds a new instance for each test, so this starts at 0 every
    /// time.
    /// </summary>
    int calls;

    /// <summary>
    /// Runs before every test, so no test sees the timer left by another.
    /// </summary>
    public TimeHelperTests()
    {
        TimeHelper.timer = 0;
        Engine.RunFrame(0.5f);  // one frame of 0.5 s: the deltaTime that the helpers add
    }

    /// <summary>
    /// Builds a new Image with no sprite, which the null check before the swap relies on.
    /// </summary>
    static Image Picture() => new GameObject("Picture", typeof(Image)).GetComponent<Image>();

    [Fact]
    public void PlayAudio_AssignsTheFirstClipUntilItsTimeThenTheSecond()
    {
        TimeHelper.audioSource = new GameObject("Speaker", typeof(AudioSource)).GetComponent<AudioSource>();
        AudioClip first = new AudioClip(), second = new AudioClip();
        // These two calls take the timer to 0.5 and then 1, not yet past the time of 1, so the
        // first clip stays assigned. The third call reaches 1.5 and switches.
        TimeHelper.PlayAudio(first, 1, second);
        TimeHelper.PlayAudio(first, 1, second);
        Assert.Same(first, TimeHelper.audioSource.clip);
        TimeHelper.PlayAudio(first, 1, second);
        Assert.Same(second, TimeHelper.audioSource.clip);
    }

    [Fact]
    public void ChangeNextImage_SwapsAfterTheDelayCallsBackAndStartsAgain()
    {
        Image plain = Picture(), called = Picture();
        Sprite next = new Sprite();
        TimeHelper.ChangeNextImage(plain, next, 1);
        TimeHelper.ChangeNextImage(plain, next, 1);
        Assert.Null(plain.sprite);
        TimeHelper.ChangeNextImage(plain, next, 1);
        Assert.Same(next, plain.sprite);
        // The swap reset the timer, so the callback case below starts from 0.
        Assert.Equal(0, TimeHelper.timer);

        // With a delay of 0.5, the first call brings the timer to 0.5 and the second to 1, past
        // it, so the sprite swaps and the callback runs once.
        TimeHelper.ChangeNextImage(called, next, 0.5f, () => calls++);
        TimeHelper.ChangeNextImage(called, next, 0.5f, () => calls++);
        Assert.Same(next, called.sprite);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ChangeNextImage_WithATransitionFadesInOverTheSpeed()
    {
        Image image = Picture();
        Sprite next = new Sprite();
        // With a transition the sprite is set at once and alpha follows timer over speed: 0.5 / 2
        // = 0.25, then 1 / 2 = 0.5.
        TimeHelper.ChangeNextImage(image, next, true, 2);
        Assert.Same(next, image.sprite);
        Assert.Equal(0.25f, image.color.a);
        TimeHelper.ChangeNextImage(image, next, true, 2);
        Assert.Equal(0.5f, image.color.a);
    }

    [Fact]
    public void ChangeNextMovie_ShowsThePlaneHidesTheCanvasAndSetsTheClips()
    {
        GameObject plane = new GameObject("Movie", typeof(VideoPlayer), typeof(AudioSource)), canvas = new GameObject("UI");
        VideoClip video = new VideoClip(), other = new VideoClip();
        AudioClip sound = new AudioClip();
        plane.SetActive(false);
        // The first call reaches only 0.5, equal to the delay, so the plane stays hidden.
        TimeHelper.ChangeNextMovie(plane, video, canvas, 0.5f);
        Assert.False(plane.activeSelf);
        TimeHelper.ChangeNextMovie(plane, video, canvas, 0.5f);
        Assert.True(plane.activeSelf);
        Assert.False(canvas.activeSelf);
        Assert.Same(video, plane.GetComponent<VideoPlayer>().clip);

        // Presetting the timer to the delay makes the next call cross it, so each callback variant
        // fires once.
        TimeHelper.timer = 0.5f;
        TimeHelper.ChangeNextMovie(plane, other, canvas, 0.5f, () => calls++);
        Assert.Same(other, plane.GetComponent<VideoPlayer>().clip);
        TimeHelper.timer = 0.5f;
        // This overload also puts the sound clip on the plane's AudioSource.
        TimeHelper.ChangeNextMovie(plane, video, sound, canvas, 0.5f, () => calls++);
        Assert.Same(sound, plane.GetComponent<AudioSource>().clip);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void ChangeActive_SwapsAtOnceOrAfterTheDelay()
    {
        GameObject on = new GameObject("On"), off = new GameObject("Off");
        on.SetActive(false);
        // With no delay, the swap happens on this call.
        TimeHelper.ChangeActive(on, off);
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);

        TimeHelper.ChangeActive(off, on, 0.5f);
        Assert.True(on.activeSelf);
        TimeHelper.ChangeActive(off, on, 0.5f);
        Assert.False(on.activeSelf);
        TimeHelper.timer = 0.5f;
        TimeHelper.ChangeActive(on, off, 0.5f, () => calls++);
        Assert.True(on.activeSelf);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void Timer_CallsBackAfterTheDelayOrJustStartsAgain()
    {
        TimeHelper.Timer(0.5f, () => calls++);
        Assert.Equal(0.5f, TimeHelper.timer);
        TimeHelper.Timer(0.5f, () => calls++);
        Assert.Equal(1, calls);
        Assert.Equal(0, TimeHelper.timer);
        TimeHelper.timer = 0.5f;
        // Without a callback, the timer still resets on crossing the delay.
        TimeHelper.Timer(0.5f);
        Assert.Equal(0, TimeHelper.timer);
    }
}
