/// <summary>
/// Panel depths; a deeper panel shows in front.
/// </summary>
public static class MaskWndDepth
{
    public const int Depth1000 = 1000;
    public const int Depth3000 = 3000;
}
