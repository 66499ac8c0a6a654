/*
 * Runs the third level as a drum version of the call-and-response round. In each group the leader
 * shows three moves and then strikes the drum, and the player must repeat the three moves and
 * answer the strike with input 6. MainLogic checks the timed steps from latest to earliest each
 * frame, so at most one window acts, and the drum answer of each group shows the effects. After
 * the last group everything returns to idle, the pass marker appears and PassLevel restores the
 * start music; a second miss starts Lost, which fades in Lost_Image and pushes Panel_Lost after
 * three seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Panel_Level_3 : Panel_Level_Base {

    public GameObject Lost_Image;
    /// <summary>
    /// Seconds elapsed in the loss sequence; only Lost advances it.
    /// </summary>
    float lostTimer;

    public override void OnEnter()
    {
        base.OnEnter();
        Panel_Start.CURRENTLEVEL = 3;
    }

    /// <summary>
    /// Unlike the second level, this pushes no next panel and does not destroy the object itself;
    /// it pops the panel and switches the main camera's AudioSource back to the clip held by the
    /// Panel_Start found in the scene.
    /// </summary>
    public override void PassLevel()
    {
        UIManager.Instance.PopPanel();
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().clip = FindObjectOfType<Panel_Start>().audioClip;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Play();
    }

    protected override void Lost()
    {
        if (isCheat) return;
        isLost = true;
        // Lost runs every frame while isLost is set, so this 0.3 s cross-fade is restarted on each
        // frame; the last argument makes it ignore the time scale.
        Lost_Image.GetComponent<Image>().CrossFadeAlpha(255, 0.3f, true);
        if (lostTimer < 3f)
        {
            lostTimer += Time.deltaTime;
        }
        else
        {
            // After three seconds, reset the shared timer, push the loss panel and set gameOver so
            // the base Update stops calling Lost.
            TimeHelper.timer = 0;
            UIManager.Instance.PushPanel(UIPanelType.Panel_Lost);
            isLost = false;
            gameOver = true;
        }
    }

    protected override void MainLogic()
    {
        TimeHelper.Timer(70f);
        // The pass marker appears at 29.5 and PassLevel runs from 32 on; both come after the last
        // step window closes at 25.9.
        if (TimeHelper.timer >= 32f)
        {
            PassLevel();
        }
        else if (TimeHelper.timer >= 29.5f)
        {
            passLevel.SetActive(true);
        }
        else if (isUpdateLeaderAnimation(51f, 5))
        {
            ResetNPCAnimation();
            playerController.PlayIdleState();
        }
        // Player's drum answer: index 6 shows no hint and animates no NPC. It only checks that the
        // input equals 6, and from 0.2 after the window opens it sets the drum back to its
        // no-strike state.
        if (isUpdateDrumAnimation(49.3f, 6))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(48.4f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(47.5f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(46.6f, 2))
        {
            return;
        }
        // Leader drum strike: ShowHint(6) matches no case, so the current hint stays as it was,
        // and the drum plays its strike on every frame of the window.
        if (isUpdateLeaderDrumAnimation(45.7f, 6))
        {
            return;
        }
        if (isUpdateLeaderAnimation(44.8f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(43.9f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(43f, 2))
        {
            return;
        }
        if (isUpdateDrumAnimation(42.1f, 6))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(41.2f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(40.3f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(39.4f, 4))
        {
            return;
        }
        if (isUpdateLeaderDrumAnimation(38.5f, 6))
        {
            return;
        }
        if (isUpdateLeaderAnimation(37.6f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(36.7f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(35.8f, 4))
        {
            return;
        }
        if (isUpdateDrumAnimation(34.9f, 6))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(34f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(33.1f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(32.2f, 1))
        {
            return;
        }
        if (isUpdateLeaderDrumAnimation(31.3f, 6))
        {
            return;
        }
        if (isUpdateLeaderAnimation(30.4f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(29.5f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(28.6f, 1))
        {
            return;
        }
        if (isUpdateDrumAnimation(27.7f, 6))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(26.8f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(25.9f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(25f, 4))
        {
            return;
        }
        if (isUpdateLeaderDrumAnimation(24.1f, 6))
        {
            return;
        }
        if (isUpdateLeaderAnimation(23.2f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(22.3f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(21.4f, 4))
        {
            return;
        }
        if (isUpdateDrumAnimation(20.5f, 6))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(19.6f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(18.7f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(17.8f, 2))
        {
            return;
        }
        if (isUpdateLeaderDrumAnimation(16.9f, 6))
        {
            return;
        }
        if (isUpdateLeaderAnimation(16f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(15.1f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(14.2f, 2))
        {
            return;
        }
        if (isUpdateDrumAnimation(13.3f, 6))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(12.4f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(11.5f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(10.6f, 1))
        {
            return;
        }
        if (isUpdateLeaderDrumAnimation(9.7f, 6))
        {
            return;
        }
        // First group in time order: the leader shows 1, 4, 1 from 3.5 to 4.4 and strikes at 4.85,
        // then the player answers 1, 4, 1 at 5.3 to 6.2 and the drum at 6.65.
        if (isUpdateLeaderAnimation(8.8f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(7.9f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(7f, 1))
        {
            return;
        }
    }
}
