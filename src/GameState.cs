/*
 * Holds the round state: READY until OnStart, then START, then END after OnStop, returned as its
 * int value.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
    GameStateEnum state = GameStateEnum.READY;

    public void OnStart()
    {
        state = GameStateEnum.START;
    }

    public void OnStop()
    {
        state = GameStateEnum.END;
    }

    public int GetGameState()
    {
        return (int)state;
    }
}
