/*
 * Runs the second level as a call-and-response rhythm round. Each frame MainLogic reads
 * TimeHelper.timer and walks a chain of timed steps from latest to earliest. Leader steps only
 * show a move, while NPC steps also require the player's matching input. Steps come in groups of
 * four leader moves followed by the same four moves as NPC steps, and the last NPC step of each
 * group triggers ShowEffects. After the last group the rain and clouds are cleared, everyone
 * returns to idle, the pass marker appears and the level hands over to Panel_Level_3, while a
 * second miss starts a three-second countdown to Panel_Lost2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Panel_Level_2 : Panel_Level_Base {

    /// <summary>
    /// Each entry is stopped by the closing idle step near the end of MainLogic.
    /// </summary>
    public Rainning[] rainnings;
    public CloudinScene cloudinScene;
    public GameObject Lost_Image;
    /// <summary>
    /// Seconds spent showing Lost_Image; it starts at zero and only Lost advances it.
    /// </summary>
    float lostTimer;

    public override void OnEnter()
    {
        base.OnEnter();
        Panel_Start.CURRENTLEVEL = 2;
    }

    /// <summary>
    /// Pops this panel before pushing the third level, then destroys this object; Destroy takes
    /// effect at the end of the frame, so the rest of this frame's MainLogic still runs.
    /// </summary>
    public override void PassLevel()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel(UIPanelType.Panel_Level_3);
        Destroy(gameObject);
    }
    /// <summary>
    /// Damage calls this on the first frame, then the base Update calls it every frame while isLost
    /// is set; with cheat on it returns before setting isLost, so the run simply continues.
    /// </summary>
    protected override void Lost()
    {
        if (isCheat) return;
        isLost = true;
        Lost_Image.SetActive(true);
        // Example: at 60 frames per second about 180 calls pass before the else branch; setting
        // gameOver there stops the base Update, so Panel_Lost2 is pushed only once.
        if (lostTimer < 3f)
        {
            lostTimer += Time.deltaTime;
        }
        else
        {
            TimeHelper.timer = 0;
            UIManager.Instance.PushPanel(UIPanelType.Panel_Lost2);
            isLost = false;
            gameOver = true;
        }
    }

    protected override void MainLogic()
    {
        // The fixed thresholds below compare the raw timer, whereas every isUpdate helper halves
        // its argument first, so the step given as 51 opens at 25.5.
        TimeHelper.Timer(70f);

        // These three branches exclude each other, but the step chain below still runs every
        // frame; past the last window, which ends at 24.75 + 0.4, none of its steps match.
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
            for (int i = 0; i < rainnings.Length; i++)
            {
                rainnings[i].StopRainning();
            }
            cloudinScene.Moveout();
            ResetNPCAnimation();
            playerController.PlayIdleState();
        }
        // The chain is ordered by descending time, and NPC windows here are 0.45 apart after
        // halving and last 0.4, so only one window is ever open. This step at 24.75 is the fourth
        // answer of the last group and shows the effects.
        if (isUpdateNPCAnimation(49.5f, 3))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(48.6f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(47.7f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(46.8f, 4))
        {
            return;
        }
        // Leader steps show the hint and the leader's move and check no input; in time order these
        // four give 4, 3, 4, 3, which the NPC steps at 46.8 to 49.5 then ask the player to repeat.
        if (isUpdateLeaderAnimation(45.9f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(45f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(44.1f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(43.2f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(42.3f, 1))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(41.4f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(40.5f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(39.6f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(38.7f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(37.8f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(36.9f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(36f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(35.1f, 1))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(34.2f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(33.3f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(32.4f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(31.5f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(30.6f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(29.7f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(28.8f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(27.9f, 2))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(27f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(26.1f, 4))
        {
            return;
        }
        if (isUpdateNPCAnimation(25.2f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(24.3f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(23.4f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(22.5f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(21.6f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(20.7f, 4))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(19.8f, 3))
        {
            return;
        }
        if (isUpdateNPCAnimation(18.9f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(18f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(17.1f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(16.2f, 3))
        {
            return;
        }
        if (isUpdateLeaderAnimation(15.3f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(14.4f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(13.5f, 4))
        {
            ShowEffects();
            return;
        }
        if (isUpdateNPCAnimation(12.6f, 2))
        {
            return;
        }
        if (isUpdateNPCAnimation(11.7f, 1))
        {
            return;
        }
        if (isUpdateNPCAnimation(10.8f, 3))
        {
            return;
        }
        // First group in time order: the leader shows 3, 1, 2, 4 from 3.6 to 4.95 on the timer,
        // and the NPC steps given as 10.8 to 13.5 (5.4 to 6.75) ask for the same moves.
        if (isUpdateLeaderAnimation(9.9f, 4))
        {
            return;
        }
        if (isUpdateLeaderAnimation(9f, 2))
        {
            return;
        }
        if (isUpdateLeaderAnimation(8.1f, 1))
        {
            return;
        }
        if (isUpdateLeaderAnimation(7.2f, 3))
        {
            return;
        }
    }
}
