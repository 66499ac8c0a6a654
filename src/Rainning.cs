/*
 * While canRain is set, spawns the rain prefab as a child of this object. Each frame draws a new
 * threshold between 0.2 and 0.5 s, and a spawn comes once the added-up time reaches it.
 * StopRainning only halts new spawns.
 */
using UnityEngine;

public class Rainning : MonoBehaviour
{
    private bool canRain = true;
    private Transform pos_Self;

    public GameObject rain;
    public GameObject snow;

    private float timer;

    // Use this for initialization
    void Start()
    {
        pos_Self = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (canRain)
        {
            Instantiating();
        }
    }

    void Instantiating()
    {
        float randomInterval = Random.Range(0.2f, 0.5f);

        timer += Time.deltaTime;
        if (timer >= randomInterval)
        {
            Instantiate(rain, pos_Self);
            timer = 0;
        }
    }

    public void StopRainning()
    {
        canRain = false;
    }
}
