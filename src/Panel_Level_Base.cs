/*
 * Holds the logic shared by every level panel. Update stops on gameOver and until the music has
 * started, runs Lost while a loss is in progress, and otherwise runs the subclass's MainLogic,
 * which calls the timed step helpers here. Each helper opens a 0.4 window at half its given time.
 * Player-facing steps track the current step in thisActionTime, isPass and isDetectionIsPass,
 * judge PlayerController.InputIndex once, and count an unanswered step as a miss 0.37 in. Damage
 * lets one miss pass and calls Lost on the next, and move indices are 1 up, 2 down, 3 left, 4
 * right and 5 idle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class Panel_Level_Base : BasePanel {

    public GameObject Effects_1;
    public GameObject Effects_2;
    public GameObject passLevel;
    public GameObject NPCS;
    public RoleAnimation Leader;
    /// <summary>
    /// Filled in Start from the RoleAnimation components under NPCS; every NPC step animates all of
    /// them.
    /// </summary>
    RoleAnimation[] roleAnimations;
    /// <summary>
    /// While this is set, Update calls Lost instead of MainLogic.
    /// </summary>
    protected bool isLost;
    AudioSource audioSource;
    public AudioClip LevelAudioClip;

    /// <summary>
    /// Set at the end of Start; Update does nothing until then.
    /// </summary>
    bool isInitAudioClip;
    /// <summary>
    /// Toggled with the M key; the shown subclasses' Lost methods return at once while it is set.
    /// </summary>
    protected bool isCheat = false;
    protected bool gameOver = false;
    protected int step = 0;
    protected int delayReactionTime = 0;                                        //玩家反应时间
    public GameObject LeftHint;
    public GameObject RightHint;
    public GameObject UpHint;
    public GameObject DownHint;
    public DrumAnimation drumAnimation;
    public PlayerController playerController;
    /// <summary>
    /// Set once the current step has been judged, right or wrong, so input is not checked again in
    /// that step.
    /// </summary>
    protected bool isPass = false;
    /// <summary>
    /// Time of the step currently being judged, after halving by the helpers that halve; a change
    /// means a new step has opened, and zero means none yet.
    /// </summary>
    protected float thisActionTime = 0;
    protected bool isDetectionIsPass = false;           //防止玩家输入判断三遍

    //防止受伤判断3遍
    protected bool isDamage;
    /// <summary>
    /// 通关事件
    /// </summary>
    public abstract void PassLevel();
    /// <summary>
    /// 关卡主逻辑
    /// </summary>
    protected abstract void MainLogic();
    /// <summary>
    /// 游戏失败事件
    /// </summary>
    protected abstract void Lost();


    protected void ShowEffects()
    {
        Effects_1.SetActive(false);
        Effects_2.SetActive(true);
        AnimationOnece.counter = 0;
    }

    /// <summary>
    /// 当打开关卡面板时
    /// </summary>
    public override void OnEnter()
    {
        // Clears any leftover input so it is not judged against the first step.
        playerController.InputIndex = -1;
    }

    /// <summary>
    /// 当关闭面板时
    /// </summary>
    public override void OnExit()
    {
        // The timer is static and shared, so it is zeroed here for the next panel.
        TimeHelper.timer = 0;
        Destroy(this.gameObject);
    }

    protected void Start()
    {
        GetAllNpcs();
        // The main camera's AudioSource is shared: each level starts its own clip here, and Close
        // or a level's PassLevel puts Panel_Start's clip back.
        audioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        audioSource.clip = LevelAudioClip;
        audioSource.Play();
        isInitAudioClip = true;
        // Zeroed after the music starts, so all step thresholds are measured from this moment.
        TimeHelper.timer = 0;
    }

    public void Cheat()
    {
        isCheat = !isCheat;
    }

    protected void Update()
    {
        // Order matters: a loss in progress takes priority over the step chain, and the cheat key
        // is only read on frames where MainLogic runs.
        if (gameOver || !isInitAudioClip) return;

        if (isLost)
        {
            Lost();
            return;
        }
        MainLogic();
        if (Input.GetKeyDown(KeyCode.M))
        {
            Cheat();
        }
	}

    public void Close()
    {
        UIManager.Instance.PopPanel();
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().clip = FindObjectOfType<Panel_Start>().audioClip;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// 更新所以NPC的动画
    /// </summary>
    /// <param name="AnimationIndex">动作类型</param>
    protected void UpdateNPCAnimation(int AnimationIndex)
    {
        switch (AnimationIndex)
        {
            case 1:
                for (int i = 0; i < roleAnimations.Length; i++)
                {
                    roleAnimations[i].PlayUpAnimation();
                }
                break;
            case 2:
                for (int i = 0; i < roleAnimations.Length; i++)
                {
                    roleAnimations[i].PlayDownAnimation();
                }
                break;
            case 3:
                for (int i = 0; i < roleAnimations.Length; i++)
                {
                    roleAnimations[i].PlayLeftAnimation();
                }
                break;
            case 4:
                for (int i = 0; i < roleAnimations.Length; i++)
                {
                    roleAnimations[i].PlayRightAnimation();
                }
                break;
            case 5:
                for (int i = 0; i < roleAnimations.Length; i++)
                {
                    roleAnimations[i].PlayIdleAnimation();
                }
                break;
        }
    }


    /// <summary>
    /// 更新领导动画
    /// </summary>
    /// <param name="AnimationIndex">动作类型</param>
    protected void UpdateLeaderAnimation(int AnimationIndex)
    {
        switch (AnimationIndex)
        {
            case 1:
                Leader.PlayUpAnimation();
                break;
            case 2:
                Leader.PlayDownAnimation();
                break;
            case 3:
                Leader.PlayLeftAnimation();
                break;
            case 4:
                Leader.PlayRightAnimation();
                break;
            case 5:
                Leader.PlayIdleAnimation();
                break;
        }
    }

    void GetAllNpcs()
    {
        roleAnimations = NPCS.transform.GetComponentsInChildren<RoleAnimation>();
    }

    protected bool isUpdateNPCAnimation(float actionTime, int AnimationIndex)
    {
        // Example: 49.5 opens a window from 24.75 to 25.15.
        actionTime *= 0.5f;

        if (TimeHelper.timer >= actionTime && TimeHelper.timer < actionTime + 0.4f)
        {
            //判断动作是否相同
            if (thisActionTime != actionTime)
            {
                // First frame of a new step: clear the per-step flags so the player can answer it.
                thisActionTime = actionTime;
                isDetectionIsPass = false;
                isPass = false;
            }
            ShowHint(AnimationIndex);
            UpdateNPCAnimation(AnimationIndex);
            DetectionPlayerInput(AnimationIndex);

            // On the first frame past 0.37, an unanswered step counts as a miss; isDetectionIsPass
            // then makes the remaining frames return false so the miss is not counted twice.
            if (TimeHelper.timer >= actionTime && TimeHelper.timer > actionTime + 0.37f)
            { 
                if (isDetectionIsPass) return false;

                if (!isPass) Damage();
                isPass = true;
                isDetectionIsPass = true;
                playerController.InputIndex = -1;
            }
            // Returning true ends the caller's step chain for this frame.
            return true;
        }
        return false;
    }

    protected void ResetNPCAnimation()
    {
        // Index 5 idles the leader and the NPCs and hides all four hints.
        UpdateLeaderAnimation(5);
        UpdateNPCAnimation(5);
        ShowHint(5);
    }

    protected bool  isUpdateLeaderAnimation(float actionTime, int AnimationIndex)
    {
        // Leader steps only display a move; they leave the per-step flags alone and read no input.
        actionTime *= 0.5f;

        if (TimeHelper.timer >= actionTime && TimeHelper.timer < actionTime + 0.4f)
        {
            ShowHint(AnimationIndex);
            UpdateLeaderAnimation(AnimationIndex);
            return true;
        }
        return false;
    }

    protected void DetectionPlayerInput(int needInputIndex)
    {
        // An InputIndex below 0 means no input has been given for this step.
        if (isPass || playerController.InputIndex < 0) return;
        // A wrong key both damages the player and closes the step, so a correct key later in the
        // same window is ignored.
        if (needInputIndex != playerController.InputIndex)
        {
            Damage();
            isPass = true;
        }
        if (needInputIndex == playerController.InputIndex)
        {
            isPass = true;
        }
    }

    protected void Damage()
    {
        // The first miss only sets isDamage; every later miss calls Lost.
        if (!isDamage)
        {
            isDamage = true;
        }
        else
        {
            Lost();
        }
    }

    protected void ShowHint(int animationIndex)
    {
        // Indices outside 1 to 5, such as the drum's 6, match no case and leave the hints as they
        // are.
        switch (animationIndex)
        {
            case 1:
                LeftHint.SetActive(false);
                RightHint.SetActive(false);
                UpHint.SetActive(true);
                DownHint.SetActive(false);
                break;
            case 2:
                LeftHint.SetActive(false);
                RightHint.SetActive(false);
                UpHint.SetActive(false);
                DownHint.SetActive(true);
                break;
            case 3:
                LeftHint.SetActive(true);
                RightHint.SetActive(false);
                UpHint.SetActive(false);
                DownHint.SetActive(false);
                break;
            case 4:
                LeftHint.SetActive(false);
                RightHint.SetActive(true);
                UpHint.SetActive(false);
                DownHint.SetActive(false);
                break;
            case 5:
                LeftHint.SetActive(false);
                RightHint.SetActive(false);
                UpHint.SetActive(false);
                DownHint.SetActive(false);
                break;
        }
    }

    protected bool isUpdateDrumAnimation(float actionTime, int AnimationIndex)
    {
        actionTime *= 0.5f;

        // Same step bookkeeping as the NPC helper, but with no hint and no NPC animation; from 0.2
        // in until the window ends, the drum is held at no-strike.
        if (TimeHelper.timer >= actionTime && TimeHelper.timer < actionTime + 0.4f)
        {
            //判断动作是否相同
            if (thisActionTime != actionTime)
            {
                thisActionTime = actionTime;
                isDetectionIsPass = false;
                isPass = false;
            }

            DetectionPlayerInput(AnimationIndex);

            if (TimeHelper.timer >= actionTime && TimeHelper.timer > actionTime + 0.2f)
            {
                ResetDrumAnimation();
            }

            if (TimeHelper.timer >= actionTime && TimeHelper.timer > actionTime + 0.37f)
            {
                if (isDetectionIsPass) return false;

                if (!isPass) Damage();
                isPass = true;
                isDetectionIsPass = true;
                playerController.InputIndex = -1;
            }
            return true;
        }
        return false;
    }

    protected bool isUpdateLeaderDrumAnimation(float actionTime, int AnimationIndex)
    {
        actionTime *= 0.5f;

        // Plays the strike on every frame of the window without reading any input.
        if (TimeHelper.timer >= actionTime && TimeHelper.timer < actionTime + 0.4f)
        {
            ShowHint(AnimationIndex);
            UpdateDrumAnimation();
            return true;
        }
        return false;
    }

    private void UpdateDrumAnimation()
    {
        drumAnimation.PlayStrike();
    }

    private void ResetDrumAnimation()
    {
        drumAnimation.PlayNoStrike();
    }
}
