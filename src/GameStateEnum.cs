/// <summary>
/// States in order; GetGameState returns them as 0, 1 and 2.
/// </summary>
public enum GameStateEnum
{
    READY,
    START,
    END
}
