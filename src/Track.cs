/*
 * Lays out a level's track: one plate per round for the tower, and one arrow per round aiming at
 * it. It works out the cannon's points and headings from the round number alone. Born replaces any
 * previous plates and arrows, and round arguments must be below maxRound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Track : MonoBehaviour
{
    GameControl control;
    internal List<GameObject> plates = new List<GameObject>();
    internal List<GameObject> arrows = new List<GameObject>();

    public void OnInit(GameControl control)
    {
        this.control = control;
    }

    public void Born(int maxRound)
    {
        foreach (GameObject obj in plates)
        {
            GameObject.Destroy(obj);
        }
        foreach (GameObject obj in arrows)
        {
            GameObject.Destroy(obj);
        }
        plates.Clear();
        arrows.Clear();
        for (int i = 0; i < maxRound; i++)
        {
            GameObject plate = GameObject.Instantiate(Resources.Load("prefabs/plate")) as GameObject;
            plate.transform.position = GetPlatePos(i);
            plates.Add(plate);
            // The arrow stands halfway between the cannon's stop and the tower.
            GameObject arrow = GameObject.Instantiate(Resources.Load("prefabs/arrow")) as GameObject;
            arrow.transform.position = (GetMidPos(i - 1) + GetPlatePos(i)) * 0.5f;
            arrow.transform.localEulerAngles = GetDesAngle(i);
            arrows.Add(arrow);
        }
    }

    // The plates zigzag ahead, so the tower stands about 7 units from the cannon's stop before it.
    public Vector3 GetPlatePos(int round)
    {
        // Odd rounds shift 4 to the side and each round moves 14 ahead, so round 1 is at (4,0,14)
        // and round 2 at (0,0,28); for round -1 the bitwise and still gives 1, so it lies at
        // (4,0,-14).
        return new Vector3((round & 1) * 4, 0, round * 14);
    }

    public Vector3 GetMidPos(int round)
    {
        return (GetPlatePos(round) + GetPlatePos(round + 1)) * 0.5f;
    }

    public Vector3 GetDesAngle(int step)
    {
        // For step 1, dir is (2,0,7) and the yaw about 15.9 degrees; for step 0 the stop is
        // (2,0,-7), so dir is (-2,0,7) and the yaw about -15.9.
        Vector3 dir = GetPlatePos(step) - GetMidPos(step - 1);
        return new Vector3(0, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0);
    }

    public void UpdateUnitCount(int round, int count)
    {
        plates[round].GetComponentInChildren<Text>().text = count.ToString();
    }

    public void ChangeArrowColor(int round, bool canPass)
    {
        arrows[round].GetComponent<MeshRenderer>().material.color = canPass ? Color.green : Color.red;
    }

    public void GameEnd()
    {
        foreach (GameObject arrow in arrows)
        {
            arrow.SetActive(false);
        }
    }
}
