/*
 * While canSnow is set, spawns the snow prefab as a child of this object. Each frame draws a new
 * threshold between 0.3 and 1.2 s, and a spawn comes once the added-up time reaches it.
 */
using UnityEngine;

public class Snowing : MonoBehaviour
{
    private bool canSnow = true;
    private Transform pos_Self;

    public GameObject snow;

    private float timer;
    
    void Start ()
    {
        pos_Self = GetComponent<Transform>();
        
    }
	
	void Update ()
    {
        if (canSnow)
        {
            Instantiating();
        }
	}

    void Instantiating()
    {
        float randomInterval = Random.Range(0.3f, 1.2f);

        timer += Time.deltaTime;
        if (timer >= randomInterval)
        {
            Instantiate(snow, pos_Self);
            timer = 0;
        }
    }

    public void StopRainning()
    {
        // Logs this object's name, then stops further spawning.
        print(this.gameObject.name);
        canSnow = false;
    }
}
