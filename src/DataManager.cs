/*
 * Holds the player's GameData as JSON in PlayerPrefs under GameData. An empty string loads fresh
 * data, and LoadData must run before GetGameData.
 */
using UnityEngine;

public class DataManager : SharedInstance<DataManager>
{
    GameData gameData;

    public void LoadData()
    {
        string json = PlayerPrefs.GetString("GameData");
        gameData = json == "" ? new GameData() : JsonUtility.FromJson<GameData>(json);
    }

    public GameData GetGameData()
    {
        return gameData;
    }

    public void SaveData(bool upload)
    {
        PlayerPrefs.SetString("GameData", JsonUtility.ToJson(gameData));
    }
}
