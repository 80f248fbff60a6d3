using UnityEngine;

public class SuperMode : MonoBehaviour
{
    bool isSuperTime;
    int frames;

    // While on, the cannon fires by itself every 6 frames; it ends by itself after 3 seconds.
    void Update()
    {
        if (isSuperTime)
        {
            frames++;
            if (frames % 6 == 0)
            {
                GetComponent<GameControl>().Shot(frames / 6);
            }
            if (frames >= 180)
            {
                ExitSuperTime();
            }
        }
    }

    public void EnterSuperTime()
    {
        isSuperTime = true;
        frames = 0;
    }

    public bool IsSuperTime()
    {
        return isSuperTime;
    }

    public void ExitSuperTime()
    {
        isSuperTime = false;
        GetComponent<GameControl>().StopShot();
    }
}
