/// <summary>
/// Holds a parameterless delegate type, ParticleAutoDestruction's completion callback.
/// </summary>
public class CallBack
{
    public delegate void Action();
}
