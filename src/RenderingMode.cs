// The Standard shader's _Mode values.
public enum RenderingMode
{
    Fade = 2
}
