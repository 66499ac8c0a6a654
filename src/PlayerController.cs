/*
 * Turns input into a numeric code and shows the matching role or drum sprite every frame. The code
 * is stored in inputIndex, which DetectionInput, the InputIndex setter used by TouchController,
 * and PlayIdleState all write. Update reads it after input detection, so the last code's sprite is
 * applied again each frame until a new code arrives. Codes are 1-4 for W, S, A, D, 5 for idle, 6
 * for drum press, 7 for drum release and -1 for none.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private int inputIndex = -1;
    public int InputIndex
    {
        get
        {
            return inputIndex;
        }

        set
        {
            inputIndex = value;
        }
    }

    RoleAnimation roleAnimation;
    public DrumAnimation drumAnimation;
    public bool isInputOK = false;

    bool isDouble = false;

    int i = 0;
	
    
	// Use this for initialization
	void Start ()
    {
        roleAnimation = GetComponent<RoleAnimation>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        DetectionInput();
        ShowAnimation();
    }

    void CheckDouble()
    {
        if(isDouble)
        {
            if(Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.S) ||Input.GetKeyUp(KeyCode.A) ||Input.GetKeyUp(KeyCode.D))
            {
                i--;
            }
        }
    }

    void DetectionInput()
    {
        // With input closed, keys are ignored, but ShowAnimation still applies codes set through
        // InputIndex or PlayIdleState.
        if (!isInputOK) return;
        CheckDouble();

        // Keys are tested in a fixed order with a return on each hit, so if W and D go down in the
        // same frame only W counts.
        if (Input.GetKeyDown(KeyCode.W))
        {
            inputIndex = 1;            
            return;
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            inputIndex = 2;
            return;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {            
            inputIndex = 3;

            return;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            inputIndex = 4;
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.J))
        {
            inputIndex = 6;
            return;
        }
        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.J))
        {
            inputIndex = 7;
            return;
        }
    }
    void ShowAnimation()
    {
        // Skips -1, which is both the start value and the value after a drum release.
        if (inputIndex < 1 || inputIndex > 8)
        {
            return;
        }
        switch (inputIndex)
        {
            case 1:
                roleAnimation.PlayUpAnimation();
                break;

            case 2:
                roleAnimation.PlayDownAnimation();
                break;

            case 3:
                roleAnimation.PlayLeftAnimation();
                break;

            case 4:
                roleAnimation.PlayRightAnimation();
                break;

            case 5:
                roleAnimation.PlayIdleAnimation();
                break;

            case 6:
                // Without a drum the code stays 6 and nothing is shown.
                if (drumAnimation == null) return;
                    drumAnimation.PlayStrike();                
                break;

            // Release resets to -1 so the struck sprite is not reapplied, and so that a release is
            // never judged as a move, with or without a drum.
            case 7:
                this.InputIndex = -1;
                if (drumAnimation == null) return;
                    drumAnimation.PlayNoStrike();
                break;
        }
    }

    /// <summary>
    /// Applies idle at once rather than on the next Update; the code stays 5 until the next input.
    /// </summary>
    public void PlayIdleState()
    {
        inputIndex = 5;
        ShowAnimation();
    }

}
