/*
 * Wraps the BuildingCfg list, since JsonUtility needs an object at the top.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BuildingList
{
    public List<BuildingCfg> infoList;
}
