/*
 * Tower and obstacle settings for one round of a level, read from JSON.
 */
using System;

[Serializable]
public class BuildingCfg
{
    public int level;
    public int round;
    public int minLayer;
    public int maxLayer;
    public int diamondMin;
    public int diamondMax;
    public int obstacleNum;
    public float speed;
}
