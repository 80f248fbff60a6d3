/*
 * Builds each round's tower of stacked units with a ring of obstacles around it, and knocks units
 * off the bottom as they are hit. Born clears the previous tower, stacks num copies of one unit
 * prefab, reports the count to GameControl and sets up the round's obstacles, which Update turns
 * while rotation is on. Fall destroys the bottom unit and drops the rest. After the last unit it
 * plays the coin effects and calls GameControl.Moving. OnInit must run first, because Born and
 * Fall both call into the stored control.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building : MonoBehaviour
{
    public GameObject circle3D;
    internal List<GameObject> units = new List<GameObject>();
    GameControl control;
    GameObject obstacles;
    float speed;
    bool isRotate;

    public void OnInit(GameControl control)
    {
        this.control = control;
    }

    void Update()
    {
        if (isRotate && obstacles != null)
        {
            // Scaling by frame time keeps the turn rate steady: speed 90 at 60 frames a second
            // turns 1.5 degrees a frame.
            obstacles.transform.Rotate(Vector3.up * speed * Time.deltaTime, Space.Self);
        }
    }

    public void Born(Vector3 pos, int num)
    {
        foreach (GameObject unit in units)
        {
            GameObject.Destroy(unit);
        }
        units.Clear();
        if (obstacles != null)
        {
            GameObject.Destroy(obstacles);
            obstacles = null;
        }
        this.transform.position = pos;
        string unitName = SharedInstance<BuildingManager>.Instance.GetUnitName();
        for (int i = 0; i < num; i++)
        {
            GameObject unit = GameObject.Instantiate(Resources.Load("prefabs/" + unitName)) as GameObject;
            // Coin loads its effect by this name.
            unit.name = unitName;
            unit.transform.parent = this.transform;
            // Unit i sits at height 0.25 + 0.5 i, so units 0, 1 and 2 sit at 0.25, 0.75 and 1.25,
            // bottom first.
            unit.transform.localPosition = new Vector3(0, 0.25f + 0.5f * i, 0);
            unit.GetComponent<BuildingUnit>().Init(i);
            unit.GetComponent<BuildingUnit>().Rotate();
            units.Add(unit);
        }
        UpdateUnitCount();

        // A null config means the round has no obstacles; obstacles then stays null and Update
        // leaves it alone.
        BuildingCfg cfg = SharedInstance<BuildingManager>.Instance.GetCurrentObstaceCfg(control.currentRound);
        if (cfg != null)
        {
            // Obstacles stand evenly on a circle round the tower, at the bullets' height.
            obstacles = new GameObject("obstacles");
            obstacles.transform.parent = this.transform;
            obstacles.transform.localPosition = new Vector3(0, 0.25f, 0);
            speed = cfg.speed;
            for (int i = 0; i < cfg.obstacleNum; i++)
            {
                string path = SharedInstance<ObstacleManager>.Instance.RandomObstacle();
                GameObject obstacle = GameObject.Instantiate(Resources.Load(path)) as GameObject;
                obstacle.transform.parent = obstacles.transform;
                // With 4 obstacles the angles are 0, 90, 180 and 270 degrees, giving local
                // positions (0,0,2), (2,0,0), (0,0,-2) and (-2,0,0).
                float angle = Mathf.PI * 2 * i / cfg.obstacleNum;
                obstacle.transform.localPosition = new Vector3(Mathf.Sin(angle) * 2, 0, Mathf.Cos(angle) * 2);
            }
        }
        RotateObstacle(true);
    }

    public void RotateObstacle(bool isRotate)
    {
        this.isRotate = isRotate;
    }

    void UpdateUnitCount()
    {
        control.UpdateUnitCount(units.Count);
    }

    public bool CanShot()
    {
        return units.Count > 0;
    }

    public void Fall()
    {
        // Callers check CanShot first, because with no units left units[0] throws.
        GameObject bottom = units[0];
        units.RemoveAt(0);
        SharedInstance<EffectManager>.Instance.Hit(bottom, bottom.transform.position);
        GameObject.Destroy(bottom);
        foreach (GameObject unit in units)
        {
            unit.GetComponent<BuildingUnit>().Fall();
        }
        UpdateUnitCount();
        if (units.Count == 0)
        {
            SharedInstance<EffectManager>.Instance.CoinExplosion(this.gameObject);
            if (control.IsBoss())
            {
                SharedInstance<EffectManager>.Instance.CoinParticle(this.transform.eulerAngles, this.transform.position);
                control.Balance();
            }
            control.Moving();
        }
    }
}
