/*
 * Loads obstacle prefab paths from cfg/ObstacleCfg and returns one at random, each equally likely;
 * LoadData must run first.
 */
using System.Collections.Generic;

public class ObstacleManager : SharedInstance<ObstacleManager>
{
    // Obstacle prefab paths.
    List<string> paths;

    public void LoadData()
    {
        paths = Utils.LoadCfg<ObstacleList>("cfg/ObstacleCfg").infoList;
    }

    public string RandomObstacle()
    {
        return paths[Utils.RandomNum(0, paths.Count)];
    }
}
