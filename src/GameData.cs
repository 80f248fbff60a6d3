/*
 * Serialisable save record holding the best score, coins, the level (starting at 1) and a coin
 * value.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    //游戏最高分
    [SerializeField]
    public int highestScore;
    //金币数量
    [SerializeField]
    public int coin;

    [SerializeField]
    public int Level = 1;
    public int coinValue = 1;
}
