// Stand-in for the Unity engine, written from what the game's scripts call: the UI Image, the
// video player and the scene-management namespace. Each change is printed in place of drawing.
// It is not Unity's code.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        Sprite shown;
        Color tint = new Color(1, 1, 1, 1);
        float fade = 1;

        public Sprite sprite
        {
            get => shown;
            set
            {
                if (ReferenceEquals(shown, value)) return;
                shown = value;
                Changed("sprite " + value?.name);
            }
        }

        public Color color
        {
            get => tint;
            set
            {
                bool alpha = value.a != tint.a;
                tint = value;
                if (alpha) Changed($"alpha {tint.a * fade:0.##}");
            }
        }

        /// <summary>The renderer's alpha, beside the colour's, goes to alpha (kept within 0 to 1).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            alpha = Math.Clamp(alpha, 0f, 1f);
            if (alpha == fade) return;
            fade = alpha;
            Changed($"alpha {tint.a * fade:0.##} in {duration} s");
        }

        void Changed(string what)
        {
            if (gameObject.InScene) Engine.Log(gameObject.name + " " + what);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        VideoClip playing;

        public VideoClip clip
        {
            get => playing;
            set
            {
                playing = value;
                Engine.Log($"{gameObject.name} video {value?.name}");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts import this namespace and use nothing of it.</summary>
    public static class SceneManager
    {
    }
}
