/*
 * Lets UI buttons drive PlayerController by writing the same codes its keys produce, 1-4 for
 * directions and 6 for the drum. After a drum press, Update counts about 0.05 s and then writes 7,
 * the release code, so the drum sprite goes back without a button-up event.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    bool isClickDrum = false;
    public PlayerController playerController;

    float timer;

    public void TouchTopButton()
    {
        playerController.InputIndex = 1;
    }
    public void TouchBottomButton()
    {
        playerController.InputIndex = 2;
    }

    public void TouchLeftButton()
    {
        playerController.InputIndex = 3;
    }

    public void TouchRightButton()
    {
        playerController.InputIndex = 4;
    }

    public void TouchDrumButton()
    {
        playerController.InputIndex = 6;
        isClickDrum = true;
    }

    void ResetDrum()
    {
        // A second press inside the window keeps the running count, so the release still comes
        // 0.05 s after the first press.
        if (!isClickDrum) return;

        if (timer < 0.05f)
        {
            timer += Time.deltaTime;
        }
        else
        {
            playerController.InputIndex = 7;
            timer = 0;
            isClickDrum = false;
        }
    }

    private void Update()
    {
        ResetDrum();
    }
}
