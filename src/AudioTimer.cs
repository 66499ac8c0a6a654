/*
 * Each frame this advances the shared TimeHelper timer toward 120 s. It counts presses of A and D
 * and prints each running count with its label. It also cycles its own timers value through 0-0.4
 * s.
 */
using UnityEngine;

public class AudioTimer : MonoBehaviour
{
    float timers;

    int LeftCount;
    int RightCount;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        TimeHelper.Timer(120, null);
        if(Input.GetKeyDown(KeyCode.A))
        {
            LeftCount++;
            print("前奏" + LeftCount);
        }

        if(Input.GetKeyDown(KeyCode.D))
        {
            RightCount++;
            print("跟着做" + RightCount);
        }

        if(timers < 0.4f)
        {
            timers += Time.deltaTime;
        }
        else if(timers >= 0.4f)
        {
            timers = 0;
        }
	}
}
