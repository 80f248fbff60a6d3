/*
 * Wraps the obstacle prefab paths for JsonUtility's top-level object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ObstacleList
{
    public List<string> infoList;
}
