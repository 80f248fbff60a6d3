/*
 * Loads the building configuration table and, for a given level, picks the last entry whose level
 * threshold the level reaches. From that entry it derives a random diamond reward, a random layer
 * count, the number of rounds and a list of configs for each round. LoadData must run before any
 * other call, because every lookup reads the loaded table. GenerateObstacle fills the per-round
 * list that GetCurrentObstaceCfg later reads by round index.
 */
using System.Collections.Generic;

public class BuildingManager: SharedInstance<BuildingManager>
{
    BuildingList buildingCfgs;
    List<BuildingCfg> roundCfgs;
    string unitName = "Triangle";

    public void LoadData()
    {
        buildingCfgs = Utils.LoadCfg<BuildingList>("cfg/BuildingCfg");
        roundCfgs = new List<BuildingCfg>();
    }

    BuildingCfg FindCfg(int level)
    {
        // Scanning from the end returns the last entry whose level is at most the given level.
        // With entries at levels 1 and 10, level 7 gives the first and level 12 the second. A
        // level below every threshold gives null.
        for (int i = buildingCfgs.infoList.Count-1; i >= 0; i--)
        {
            BuildingCfg cfg = buildingCfgs.infoList[i];
            if (level >= cfg.level)
            {
                return cfg;
            }
        }
        return null;
    }
    public string RandomUnit()
    {
        int n = Utils.RandomNum(0, 13);
        string[] arrs = new string[]{"Triangle",
        "TriangleRing", "Pentagon", "PentagonRing",  "Well",  "Toast", "Heterotypic", "Sector", "Moon", "EllipseRing",
            "Ellipse",  "Rectangle" , "RectangleRing"
        };
        // Remembered so GetUnitName returns the same shape until the next RandomUnit call.
        unitName = arrs[n];
        return unitName;
    }
    public string GetUnitName()
    {
        return unitName;
    }
    public BuildingCfg GetObstacle(int level)
    {
        BuildingCfg cfg = FindCfg(level);
        if (cfg != null)
        {
            return cfg;
        }
        return null;
    }
    //获取钻石数量
    public int GetRewardNum(int level)
    {
        // Used when no config matches the level.
        int num = 15;
        BuildingCfg cfg = FindCfg(level);
        if (cfg != null)
        {
            num = Utils.RandomNum(cfg.diamondMin, cfg.diamondMax);
        }
        return num;
    }
    //获取层级
    public int GetBuildingLayerNum(int level)
    {
        // Used when no config matches the level.
        int num = 40;
        BuildingCfg cfg = FindCfg(level);
        if (cfg != null)
        {
            num = Utils.RandomNum(cfg.minLayer, cfg.maxLayer);
        }
        return num;
    }
    //障碍物/奖励数量
    public int GetBuildingNum(int level)
    {
        // Used when no config matches the level.
        int result = 2;
        BuildingCfg cfg = FindCfg(level);
        if (cfg != null)
        {
            result = cfg.round;
        }
        return result;
    }

    public void GenerateObstacle(int level)
    {
        // Cleared first so rounds from an earlier level never remain; if no config matches, the
        // list stays empty.
        roundCfgs.Clear();
        BuildingCfg cfg = FindCfg(level);
        if (cfg != null)
        {
            int num = cfg.round;
            // Above level 20, all rounds but the last take configs of random lower levels in
            // ascending order, and the last round takes the current level's config. Example: round
            // 3 at level 25 with random levels 14 and 3 gives configs for 3, 14 and 25.
            if (level > 20)
            {
                List<int> levels = new List<int>();
                levels.Clear();
                for (int i = 0; i < num - 1; i++)
                {
                    levels.Add(Utils.RandomNum(1, 20));
                }
                levels.Sort();
                for (int i = 0; i < levels.Count; i++)
                {
                    Utils.Log(levels[i].ToString());
                    BuildingCfg _cfg = FindCfg(levels[i]);
                    roundCfgs.Add(_cfg);
                }
                roundCfgs.Add(cfg);
            }
            else
            {
                // At level 20 or below, every round uses the same config.
                for (int i = 0; i < num; i++)
                {
                    roundCfgs.Add(cfg);
                }
            }

        }
    }
    public BuildingCfg GetCurrentObstaceCfg(int round)
    {
        Utils.Log(roundCfgs.Count.ToString());
        // A round past the end of the list gives null, and so does any round when the list is
        // empty.
        if (round < roundCfgs.Count)
        {
            return roundCfgs[round];
        }
        return null;
    }

}
