/*
 * Runs level 1 as a timed call and response. Each frame MainLogic advances the shared
 * TimeHelper.timer and fires leader and NPC cues at fixed times, using flags and helpers from
 * Panel_Level_Base. Lost swaps the volcano for its animation and opens the lost panel after about
 * 4 s of repeated calls. PassLevel replaces this panel with level 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Level_1 : Panel_Level_Base
{
    public GameObject Volcano;
    public GameObject VolcanoAnimation;
    public GameObject Lost_Image;

    float lostTimer = 0;

    public Panel_Level_1()
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Records level 1 in a static on Panel_Start after the base setup runs.
        Panel_Start.CURRENTLEVEL = 1;
    }

    public override void PassLevel()
    {
        // Pops this panel before pushing level 2, then zeroes the shared timer so that level 2
        // counts its cues from 0 and not from where level 1 stopped.
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel(UIPanelType.Panel_Level_2);
        TimeHelper.timer = 0;
    }
    
    protected override void Lost()
    {
        // In cheat mode losing does nothing, not even the visuals.
        if (isCheat) return;

        isLost = true;
        Volcano.SetActive(false);
        VolcanoAnimation.SetActive(true);
        Lost_Image.SetActive(true);

        // lostTimer only advances when Lost is called again, so the lost panel opens on the first
        // call after 4 s have built up over those calls.
        if (lostTimer < 4)
        {
            lostTimer += Time.deltaTime;
        } else
        {
            TimeHelper.timer = 0;
            UIManager.Instance.PushPanel(UIPanelType.Panel_Lost);
            isLost = false;
            gameOver = true;
        }
    }

    protected override void MainLogic()
    {
        // Adds this frame's delta to the shared timer, which wraps to 0 at 67 s; every cue below
        // compares against this one value.
        TimeHelper.Timer(67, null);

        // The pass marker shows from 30 s and the level passes from 32 s; the later threshold is
        // tested first so it wins.
        if (TimeHelper.timer >= 32)
        {            
            PassLevel();
        }
       else if (TimeHelper.timer >= 30)
        {
            passLevel.SetActive(true);
        }
        else if (isUpdateLeaderAnimation(57.0f, 5))
        {
            // Fades the volcano to transparent over 0.2 s, ignoring time scale, then returns the
            // NPC and the player to idle.
            Volcano.GetComponent<Image>().CrossFadeAlpha(0, 0.2f ,true);
            ResetNPCAnimation();
            playerController.PlayIdleState();
        }

        // Cues are 1.2 (0.6 s) apart. The NPC repeats each leader phrase 4.8 (2.4 s) later, e.g.
        // leader 1,2,3,4 at 48.2-51.8, then NPC 1,2,3,4 at 53.0-56.6; the NPC's last cue also
        // calls ShowEffects.
        if (isUpdateNPCAnimation(56.6f, 4))
        {
            ShowEffects();
            return;
        }

        if (isUpdateNPCAnimation(55.4f, 3))
        {          
            return;
        }

        if (isUpdateNPCAnimation(54.2f, 2))
        {
            return;
        }

        if (isUpdateNPCAnimation(53.0f, 1))
        {
            return;
        }

        if (isUpdateLeaderAnimation(51.8f, 4))
        {
            return;
        }

        if (isUpdateLeaderAnimation(50.6f, 3))
        {
            return;
        }

        if (isUpdateLeaderAnimation(49.4f, 2))
        {
            return;
        }

        if (isUpdateLeaderAnimation(48.2f, 1))
        {
            return;
        }

        // Cues are checked from latest to earliest with a return on each match, so at most one cue
        // in this chain acts per frame.
        if (isUpdateNPCAnimation(47.0f, 3))
        {
            ShowEffects();
            return;
        }

        if (isUpdateNPCAnimation(45.8f, 2))
        {
            return;
        }

        if (isUpdateNPCAnimation(44.6f, 3))
        {
            return;
        }

        if (isUpdateNPCAnimation(43.4f, 2))
        {
            return;
        }

        // Leader phrase 2,3,2,3 at 38.6-42.2, which the NPC repeats at 43.4-47.0, ending in
        // ShowEffects.
        if (isUpdateLeaderAnimation(42.2f, 3))
        {
            return;
        }

        if (isUpdateLeaderAnimation(41.0f, 2))
        {
            return;
        }

        if (isUpdateLeaderAnimation(39.8f, 3))
        {
            return;
        }

        if (isUpdateLeaderAnimation(38.6f, 2))
        {
            return;
        }

        if (isUpdateNPCAnimation(37.4f, 4))
        {
            ShowEffects();
            return;
        }

        if (isUpdateNPCAnimation(36.2f, 1))
        {
            return;
        }

        if (isUpdateNPCAnimation(35.0f, 4))
        {
            return;
        }

        if (isUpdateNPCAnimation(33.8f, 1))
        {
            return;
        }

        // Leader 1,4,1,4 at 29.0-32.6, repeated by the NPC at 33.8-37.4.
        if (isUpdateLeaderAnimation(32.6f, 4))
        {
            return;
        }

        if (isUpdateLeaderAnimation(31.4f, 1))
        {
            return;
        }

        if (isUpdateLeaderAnimation(30.2f, 4))
        {
            return;
        }

        if (isUpdateLeaderAnimation(29.0f, 1))
        {
            return;
        }

        if (isUpdateNPCAnimation(27.8f, 4))
        {
            ShowEffects();
            return;
        }

        if (isUpdateNPCAnimation(26.6f, 3))
        {
            return;
        }

        if (isUpdateNPCAnimation(25.4f, 4))
        {
            return;
        }

        if (isUpdateNPCAnimation(24.2f, 3))
        {
            return;
        }

        // Leader 3,4,3,4 at 19.4-23.0, repeated by the NPC at 24.2-27.8.
        if (isUpdateLeaderAnimation(23.0f, 4))
        {
            return;
        }

        if (isUpdateLeaderAnimation(21.8f, 3))
        {
            return;
        }

        if (isUpdateLeaderAnimation(20.6f, 4))
        {
            return;
        }

        if (isUpdateLeaderAnimation(19.4f, 3))
        {
            return;
        }

        // NPC 1,2,1,2 at 14.6-18.2 repeats the first leader phrase at 9.8-13.4 below.
        if (isUpdateNPCAnimation(18.2f, 2))
        {
            ShowEffects();
            return;
        }

        if (isUpdateNPCAnimation(17.0f, 1))
        {
            return;
        }

        if (isUpdateNPCAnimation(15.8f, 2))
        {
            return;
        }

        if (isUpdateNPCAnimation(14.6f, 1))
        {
            return;
        }

        if (isUpdateLeaderAnimation(13.4f, 2))
        {
            return;
        }

        if (isUpdateLeaderAnimation(12.2f, 1))
        {
            return;
        }

        if (isUpdateLeaderAnimation(11.0f, 2))
        {
            return;
        }

        if (isUpdateLeaderAnimation(9.8f, 1))
        {
            return;
        }
    }
}
