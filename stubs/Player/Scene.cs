// Stand-in for the Unity player's scene and prefabs, built with blank art: sprites and clips that
// carry only a name. The scene holds the main camera, the audio listener, the canvas and the root
// script; each panel prefab is added at its path of Resources/UIPanelType.json.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene: a camera tagged MainCamera with an AudioSource, an audio listener, a
/// canvas at (960, 540), and an object with the root script, whose type is looked up by name in the
/// game's assembly and throws if missing. Each panel is built as an object tree and registered with
/// Resources under "UIPanel/" plus its name, and the rain and snow prefabs under "Prefabs/". Make
/// places a RectTransform object under an optional parent, Picture adds an Image with a named
/// sprite, and Role adds direction sprites. Level wires the fields every level script shares before
/// each level adds its own parts.
/// </summary>
static class Scene
{
    public static void Load(string rootScript)
    {
        new GameObject("Main Camera", typeof(AudioSource)).tag = "MainCamera";
        new GameObject("Audio Listener", typeof(AudioListener));
        new GameObject("Canvas", typeof(RectTransform)).transform.position = new Vector3(960, 540, 0);
        new GameObject(rootScript, typeof(GameRoot).Assembly.GetType(rootScript, true));

        Add(StartPanel());
        Add(Level1());
        Add(Level2());
        Add(Level3());
        Add(Level4());
        Add(Make("Panel_Lost", null, 0, 0, typeof(Panel_Lost)));
        Add(Make("Panel_Lost2", null, 0, 0, typeof(Panel_Lost2)));
        Add(Make("Panel_SheHuiRen", null, 0, 0, typeof(Panel_SheHuiRen)));
    }

    static void Add(GameObject panel) => Resources.Add("UIPanel/" + panel.name, panel);

    static GameObject Make(string name, GameObject parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Image Picture(string name, GameObject parent, string sprite, float x = 0, float y = 0, bool shown = true)
    {
        Image image = Make(name, parent, x, y, typeof(Image)).GetComponent<Image>();
        image.sprite = Art(sprite);
        image.gameObject.SetActive(shown);
        return image;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static Sprite[] Frames(string name, int count) => Enumerable.Range(1, count).Select(i => Art(name + " " + i)).ToArray();

    static RoleAnimation Role(string name, GameObject parent, float x, float y)
    {
        RoleAnimation role = Picture(name, parent, name + " Idle", x, y).gameObject.AddComponent<RoleAnimation>();
        role.UP_Sprite = Art(name + " Up");
        role.Down_Sprite = Art(name + " Down");
        role.Left_Sprite = Art(name + " Left");
        role.Right_Sprite = Art(name + " Right");
        role.Idle_Sprite = Art(name + " Idle");
        return role;
    }

    /// <summary>A prefab of falling drops or flakes, with a box that the screen's trigger clears.</summary>
    static GameObject Drop(string tag, Type mover)
    {
        GameObject drop = Picture(tag, null, tag).gameObject;
        drop.tag = tag;
        drop.AddComponent(mover);
        drop.AddComponent<Collider2D>().size = new Vector3(10, 30, 0);
        Resources.Add("Prefabs/" + tag, drop);
        return drop;
    }

    /// <summary>A trigger the size of the screen that destroys the drops leaving it.</summary>
    static GameObject Screen(GameObject panel)
    {
        GameObject screen = Make("Screen", panel, 0, 0, typeof(DestroyRain));
        Collider2D trigger = screen.AddComponent<Collider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(1920, 1080, 0);
        return screen;
    }

    static GameObject StartPanel()
    {
        GameObject panel = Make("Panel_Start", null, 0, 0);
        Panel_Start start = panel.AddComponent<Panel_Start>();
        Image image = Picture("Title", panel, "Title", 0, 300);
        AnimationHelper title = image.gameObject.AddComponent<AnimationHelper>();
        title.sprites = Frames("Title", 3);
        image.sprite = title.sprites[0];
        title.playInterval = 0.1f;
        title.once = true;
        start.OpenAudio = Picture("OpenAudio", panel, "Sound On", 850, 450).gameObject;
        start.CloseAudio = Picture("CloseAudio", panel, "Sound Off", 850, 450, false).gameObject;
        start.audioClip = new AudioClip { name = "StartMusic" };
        return panel;
    }

    /// <summary>What every level has: leader, NPCs, player, hints, effects, music and touch buttons.</summary>
    static T Level<T>(int number, out GameObject panel) where T : Panel_Level_Base
    {
        panel = Make("Panel_Level_" + number, null, 0, 0);
        T level = panel.AddComponent<T>();
        Picture("Background", panel, "Level" + number + " Background");
        level.Effects_1 = Picture("Bonfire", panel, "Bonfire", 0, -250).gameObject;
        AnimationOnece effect = Picture("Effects", panel, "Effect 1", 0, -250, false).gameObject.AddComponent<AnimationOnece>();
        effect.sprites = Frames("Effect", 4);
        effect.playInterval = 0.1f;
        effect.Bonfire = level.Effects_1;
        level.Effects_2 = effect.gameObject;
        level.Leader = Role("Leader", panel, 0, 150);
        level.NPCS = Make("NPCS", panel, 0, -50);
        for (int i = 1; i <= 3; i++) Role("NPC " + i, level.NPCS, 400 * (i - 2), 0);
        RoleAnimation player = Role("Player", panel, 0, -400);
        level.playerController = player.gameObject.AddComponent<PlayerController>();
        level.playerController.isInputOK = true;
        level.UpHint = Picture("UpHint", panel, "Arrow Up", -700, 0, false).gameObject;
        level.DownHint = Picture("DownHint", panel, "Arrow Down", -700, 0, false).gameObject;
        level.LeftHint = Picture("LeftHint", panel, "Arrow Left", -700, 0, false).gameObject;
        level.RightHint = Picture("RightHint", panel, "Arrow Right", -700, 0, false).gameObject;
        level.passLevel = Picture("PassLevel", panel, "Pass", 0, 0, false).gameObject;
        level.LevelAudioClip = new AudioClip { name = "Level" + number + "Music" };
        Make("TouchController", panel, 0, -450, typeof(TouchController)).GetComponent<TouchController>().playerController = level.playerController;
        return level;
    }

    static GameObject Level1()
    {
        Panel_Level_1 level = Level<Panel_Level_1>(1, out GameObject panel);
        level.Volcano = Picture("Volcano", panel, "Volcano", 600, 250).gameObject;
        GameObject eruption = Picture("VolcanoAnimation", panel, "Volcano Erupt 1", 600, 250, false).gameObject;
        level.VolcanoAnimation = eruption;
        AnimationHelper helper = eruption.AddComponent<AnimationHelper>();
        helper.sprites = Frames("Volcano Erupt", 3);
        helper.playInterval = 0.2f;
        LavaDown lava = Picture("Lava", eruption, "Lava", 0, 200).gameObject.AddComponent<LavaDown>();
        lava.targetTrans = (RectTransform)Make("LavaTarget", eruption, 0, -150).transform;
        level.Lost_Image = Picture("Lost_Image", panel, "Lost", 0, 0, false).gameObject;
        return panel;
    }

    static GameObject Level2()
    {
        Panel_Level_2 level = Level<Panel_Level_2>(2, out GameObject panel);
        GameObject rain = Drop("Rain", typeof(MoveRain));
        GameObject screen = Screen(panel);
        level.rainnings = new[] { -400f, 400f }.Select(x => Make("Rainning", screen, x, 500, typeof(Rainning)).GetComponent<Rainning>()).ToArray();
        foreach (Rainning rainning in level.rainnings) rainning.rain = rain;
        level.cloudinScene = Picture("Cloud", panel, "Cloud", 0, 420).gameObject.AddComponent<CloudinScene>();
        level.Lost_Image = Picture("Lost_Image", panel, "Lost", 0, 0, false).gameObject;
        WaveUp wave = Picture("Wave", level.Lost_Image, "Wave", 600, -500).gameObject.AddComponent<WaveUp>();
        wave.targetTrans = (RectTransform)Make("WaveTarget", level.Lost_Image, -600, 400).transform;
        return panel;
    }

    static GameObject Level3()
    {
        Panel_Level_3 level = Level<Panel_Level_3>(3, out GameObject panel);
        DrumAnimation drum = Picture("Drum", panel, "Drum", 400, -400).gameObject.AddComponent<DrumAnimation>();
        drum.isStrike = Art("Drum Strike");
        drum.noStrike = Art("Drum");
        level.drumAnimation = drum;
        level.playerController.drumAnimation = drum;
        Make("Snowing", Screen(panel), 0, 500, typeof(Snowing)).GetComponent<Snowing>().snow = Drop("Snow", typeof(MoveSnow));
        Image lost = Picture("Lost_Image", panel, "Lost");
        lost.CrossFadeAlpha(0, 0, true);
        level.Lost_Image = lost.gameObject;
        return panel;
    }

    static GameObject Level4()
    {
        Panel_Level_4 level = Level<Panel_Level_4>(4, out GameObject panel);
        level.ScoreSprites = Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray();
        Image Digit(string name, float x, float y) => Picture(name, panel, "0", x, y);
        level.CurrentScoreHundredsPlace = Digit("CurrentScoreHundredsPlace", -850, 450);
        level.CurrentScoreTensPlace = Digit("CurrentScoreTensPlace", -800, 450);
        level.CurrentScoreOnesPlace = Digit("CurrentScoreOnesPlace", -750, 450);
        level.MaxScoreHundredsPlace = Digit("MaxScoreHundredsPlace", 750, 450);
        level.MaxScoreTensPlace = Digit("MaxScoreTensPlace", 800, 450);
        level.MaxScoreOnesPlace = Digit("MaxScoreOnesPlace", 850, 450);
        level.Lost_Image = Picture("Lost_Image", panel, "Lost", 0, 0, false).gameObject;
        return panel;
    }
}
