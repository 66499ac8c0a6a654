/*
 * Runs the fourth level, a scoring round in which the leader and the NPCs perform each move
 * together and the player must match it in the same window. MainLogic walks the step chain from
 * latest to earliest. Its step helper does not halve times, and the windows start 0.9, 0.45 or
 * 0.225 apart while each lasts 0.4, so later steps cut earlier ones short. Every newly opened step
 * adds a point, and the score and best score are drawn as three digit sprites each. The best score
 * lives in a static field and in PlayerPrefs under MaxScore, and losing pushes Panel_Lost2 after
 * three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Panel_Level_4 : Panel_Level_Base {

    /// <summary>
    /// Starts at 0 for each panel instance and is raised only by AddScore.
    /// </summary>
    int currentScore;    //当前分数
    /// <summary>
    /// Static, so it outlives this panel and is shared by every instance; OnEnter overwrites it
    /// from PlayerPrefs when the key exists.
    /// </summary>
    static int maxScore = 0;       //最大分数
    public GameObject Lost_Image;
    float lostTimer;
    /// <summary>
    /// Starts at 0, outside the 1 to 4 range, so the first draw is never rejected.
    /// </summary>
    int lastRandom;        //上次生成的随机数，避免连续生成相同的随机数
    int currentRandom;   //当前生成的随机数
    public Image CurrentScoreOnesPlace;     //当前分数个位
    public Image CurrentScoreTensPlace;      //当前分数十位
    public Image CurrentScoreHundredsPlace;  //当前分数百位
    public Image MaxScoreOnesPlace;          //最大分数个位
    public Image MaxScoreTensPlace;         //最大分数十位
    public Image MaxScoreHundredsPlace;     //最大分数百位
    /// <summary>
    /// Each entry is indexed by a single digit, so the array needs at least ten entries, with entry
    /// n showing the digit n.
    /// </summary>
    public Sprite[] ScoreSprites;       //各个数字对应的图片

    public override void OnEnter()
    {
        base.OnEnter();
        Panel_Start.CURRENTLEVEL = 4;

        // Without a saved key, the max-score images keep the sprites they already had and maxScore
        // keeps its static value.
        if (PlayerPrefs.HasKey("MaxScore"))
        {
            maxScore = PlayerPrefs.GetInt("MaxScore");
            UpdateMaxScoreImage(maxScore);
        }
    }

    /// <summary>
    /// Behaves like the base Close: it pops the panel and puts the start screen's music back on the
    /// main camera.
    /// </summary>
    public override void PassLevel()
    {
        UIManager.Instance.PopPanel();
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().clip = FindObjectOfType<Panel_Start>().audioClip;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Same three-second loss sequence as the second level, ending on Panel_Lost2.
    /// </summary>
    protected override void Lost()
    {
        if (isCheat) return;
        isLost = true;
        Lost_Image.SetActive(true);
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
        TimeHelper.Timer(40);

        // Pass comes 3 s after the idle reset at 32 s.
        if (TimeHelper.timer >= 35f)
        {
            PassLevel();
        }
        else if (TimeHelper.timer >= 33f)
        {
            passLevel.SetActive(true);
        }
        else if (TimeHelper.timer >= 32f)
        {
            // From 32 to 33 the hints are hidden and everyone idles on each frame; the last step
            // window has already ended at 31.9.
            ResetNPCAnimation();
            playerController.PlayIdleState();
        }
        // Steps are checked latest first, so where windows overlap the newest open one wins. At
        // 30.9 the step at 31.05 has not opened yet, so 30.825 handles the frame and the 30.6 step
        // gets no more frames.
        if (isUpdateLeaderAndNPCAnimation(31.5f, 4))
        {
            ShowEffects();
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(31.275f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(31.05f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(30.825f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(30.6f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(30.375f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(30.15f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(29.925f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(29.7f, 4))
        {
            ShowEffects();
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(29.475f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(29.25f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(29.025f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(28.8f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(28.575f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(28.35f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(28.125f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(27.9f, 1))
        {
            ShowEffects();
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(27.45f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(27f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(26.55f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(26.1f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(25.65f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(25.2f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(24.75f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(24.3f, 2))
        {
            ShowEffects();
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(23.85f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(23.4f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(22.95f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(22.5f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(22.05f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(21.6f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(21.15f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(20.7f, 1))
        {
            ShowEffects();
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(19.8f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(18.9f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(18f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(17.1f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(16.2f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(15.3f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(14.4f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(13.5f, 1))
        {
            ShowEffects();
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(12.6f, 3))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(11.7f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(10.8f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(9.9f, 4))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(9f, 2))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(8.1f, 1))
        {
            return;
        }
        if (isUpdateLeaderAndNPCAnimation(7.2f, 3))
        {
            return;
        }
    }

    /// <summary>
    /// 生成一个1-4的随机数
    /// </summary>
    int CreateRandom()
    {
        // Random.Range with int arguments excludes the upper bound, so this yields 1 to 4.
        currentRandom = Random.Range(1, 5);
        // Example: with lastRandom 2, a draw of 2 recurses; a second draw of 4 stores 4 in both
        // fields, and the outer call then returns currentRandom, which is 4.
        if (currentRandom == lastRandom)
        {
            CreateRandom();
        }
        else
        {
            lastRandom = currentRandom;
            return currentRandom;
        }
        // The call above drew until the draw differed from the last one, and left it in currentRandom.
        return currentRandom;
    }

    /// <summary>
    /// 判断是否更新Leader动作
    /// </summary>
    /// <param name="AnimationIndex">动作类型</param>
    /// <returns></returns>
    bool isUpdateLeaderAndNPCAnimation(float actionTime, int AnimationIndex)
    {
        // No halving here: the step given as 31.5 opens at exactly 31.5, and its window runs to
        // 31.9.
        if (TimeHelper.timer >= actionTime && TimeHelper.timer < actionTime + 0.4f)
        {
            //判断动作是否相同
            if (thisActionTime != actionTime)
            {
                // A step that opens before the last one was settled at 0.37 s settles it here.
                if (thisActionTime != 0 && !isDetectionIsPass)
                {
                    // If the player gave no correct input before the step was cut off, it counts
                    // as a miss. Clearing InputIndex keeps a late key from being judged against
                    // the new step.
                    if (!isPass) Damage();
                    playerController.InputIndex = -1;
                }
                thisActionTime = actionTime;
                // One point per step reached, whether or not it was answered; the first step, at
                // 7.2, brings the score to 1.
                AddScore();
                isDetectionIsPass = false;
                isPass = false;
            }
            ShowHint(AnimationIndex);
            UpdateLeaderAnimation(AnimationIndex);
            UpdateNPCAnimation(AnimationIndex);
            // Input is judged on every frame of the window, but DetectionPlayerInput stops once
            // isPass is set, so each step is judged only once.
            DetectionPlayerInput(AnimationIndex);

            // From 0.37 after the start, a step not yet answered counts as a miss, and
            // isDetectionIsPass makes the later frames return false so this runs once. With 0.225
            // spacing the next step opens first, so those steps are settled by the block above
            // instead.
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


    /// <summary>
    /// Called once per new step; it writes the new best to PlayerPrefs every time the best rises,
    /// so the saved value follows the score point by point.
    /// </summary>
    void AddScore()
    {
        currentScore++;
        UpdateCurrentScoreImage(currentScore);
        //如果当前分数比最大分数大，则更新最大分数显示
        if (maxScore < currentScore)
        {
            maxScore = currentScore;
            PlayerPrefs.SetInt("MaxScore", maxScore);
            UpdateMaxScoreImage(maxScore);
        }
    }

    /// <summary>
    /// 更新当前分数的图片
    /// </summary>
    /// <param name="score">当前分数</param>
    void UpdateCurrentScoreImage(int score)
    {
        //个位
        if (score % 10 != 0)
        {
            // Both branches pass the ones digit. Example: 137 gives 7 here, 3 for the tens and 1
            // for the hundreds; only three places are drawn, so 1005 shows as 005.
            ShowOnesPlaceToCurrentScore(score % 10);
        }
        else ShowOnesPlaceToCurrentScore(0);

        //十位
        if ((score / 10) % 10 != 0)
        {
            ShowTensPlaceToCurrentScore((score / 10) % 10);
        }
        else ShowTensPlaceToCurrentScore(0);

        //百位
        if ((score / 100) % 10 != 0)
        {
            ShowHundredsPlaceToCurrentScore((score / 100) % 10);
        }
        else ShowHundredsPlaceToCurrentScore(0);
    }

    /// <summary>
    /// 更新最大分数的图片
    /// </summary>
    /// <param name="score">最大分数</param>
    void UpdateMaxScoreImage(int score)
    {
        //个位
        if (score % 10 != 0)
        {
            // Same digit split as the current score; only the target images differ.
            ShowOnesPlaceToMaxScore(score % 10);
        }
        else ShowOnesPlaceToMaxScore(0);

        //十位
        if ((score / 10) % 10 != 0)
        {
            ShowTensPlaceToMaxScore((score / 10) % 10);
        }
        else ShowTensPlaceToMaxScore(0);

        //百位
        if ((score / 100) % 10 != 0)
        {
            ShowHundredsPlaceToMaxScore((score / 100) % 10);
        }
        else ShowHundredsPlaceToMaxScore(0);
    }

    /// <summary>
    /// The digit is used directly as an array index, so it must be 0 to 9.
    /// </summary>
    void ShowOnesPlaceToCurrentScore(int score)
    {
        CurrentScoreOnesPlace.sprite = ScoreSprites[score];
    }

    void ShowTensPlaceToCurrentScore(int score)
    {
        CurrentScoreTensPlace.sprite = ScoreSprites[score];
    }

    void ShowHundredsPlaceToCurrentScore(int score)
    {
        CurrentScoreHundredsPlace.sprite = ScoreSprites[score];
    }

    /// <summary>
    /// 显示最大分数的个位图片
    /// </summary>
    /// <param name="score">个位数字</param>
    void ShowOnesPlaceToMaxScore(int score)
    {
        MaxScoreOnesPlace.sprite = ScoreSprites[score];
    }

    /// <summary>
    /// 显示最大分数的十位图片
    /// </summary>
    /// <param name="score">十位数字</param>
    void ShowTensPlaceToMaxScore(int score)
    {
        MaxScoreTensPlace.sprite = ScoreSprites[score];
    }

    /// <summary>
    /// 显示最大分数的百位图片
    /// </summary>
    /// <param name="score">百位数字</param>
    void ShowHundredsPlaceToMaxScore(int score)
    {
        MaxScoreHundredsPlace.sprite = ScoreSprites[score];
    }
}
