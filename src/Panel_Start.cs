/*
 * Start-menu panel: it plays a menu clip on the main camera's AudioSource and opens the level
 * panel that matches the static CURRENTLEVEL through UIManager. It turns sound on and off by
 * activating or deactivating the AudioListener's GameObject. Update polls the Space and Return
 * keys only while the panel is not paused, and reopens the current level while the static
 * isRestartGame flag is true. OnEnter must run before ChangeAudioState, because OnEnter is what
 * finds the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Start : BasePanel
{
    /// <summary>
    /// Picks the panel StoryMode pushes; for example 3 pushes Panel_Level_3, and any value outside
    /// 1 to 4 pushes nothing.
    /// </summary>
    public static int CURRENTLEVEL = 1;

    public static bool isRestartGame;

    public GameObject OpenAudio;
    public GameObject CloseAudio;

    AudioListener AudioListener;
    float currentVolume;

    AudioSource audioSource;
    public AudioClip audioClip;

    /// <summary>
    /// Starts true to match sound being on; ChangeAudioState flips it and shows the matching
    /// OpenAudio or CloseAudio object.
    /// </summary>
    bool isOpenAudio = true;
    bool isOpenInput = true;

    public override void OnEnter()
    {
        audioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.Play();

        // BackHome enters again while the listener may be hidden, and a hidden one is not found.
        if (AudioListener == null)
        {
            AudioListener = FindObjectOfType<AudioListener>();
        }
    }

    public override void OnPause()
    {
        // Cleared while another panel covers this one, so Space and Return cannot push more level
        // panels on top.
        isOpenInput = false;
    }

    public override void OnResume()
    {
        isOpenInput = true;
    }

    public void StoryMode()
    {
        if (CURRENTLEVEL == 1)
        {
            UIManager.Instance.PushPanel(UIPanelType.Panel_Level_1);
        }
        else if (CURRENTLEVEL == 2)
        {
            UIManager.Instance.PushPanel(UIPanelType.Panel_Level_2);
        }
        else if (CURRENTLEVEL == 3)
        {
            UIManager.Instance.PushPanel(UIPanelType.Panel_Level_3);
        }
        else if (CURRENTLEVEL == 4)
        {
            UIManager.Instance.PushPanel(UIPanelType.Panel_Level_4);
        }
    }

    public void HellMode()
    {
        UIManager.Instance.PushPanel(UIPanelType.Panel_Level_4);//最后一关
    }

    public void ChangeAudioState()
    {
        if (isOpenAudio)
        {
            isOpenAudio = !isOpenAudio;
            OpenAudio.SetActive(false);
            CloseAudio.SetActive(true);
            // The held reference is what lets the else branch re-enable this listener after it has
            // been hidden.
            AudioListener.gameObject.SetActive(false);
        }
        else
        {
            isOpenAudio = !isOpenAudio;
            OpenAudio.SetActive(true);
            CloseAudio.SetActive(false);
            AudioListener.gameObject.SetActive(true);
        }
    }

    void DetectionReStart()
    {
        if (isRestartGame)
        {
            // Runs on the shared timer rather than at once, so the level opens on a later tick.
            // Each Update adds to that one timer, and the callback clears the flag, so the level
            // opens once.
            TimeHelper.Timer(0.0005f, () =>
            {
                StoryMode();
                isRestartGame = false;
            });
        }
    }

    public void SheHuiRen()
    {
        UIManager.Instance.PushPanel(UIPanelType.Panel_SheHuiRen);
    }

    private void Update()
    {
        DetectionUseInput();
        DetectionReStart();
    }

    void DetectionUseInput()
    {
        if (!isOpenInput)
        {
            return;
        }

        // Both keys are checked in the same frame, so pressing both pushes two panels.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StoryMode();
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            HellMode();
        }
    }
}
