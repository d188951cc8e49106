namespace Zentadex
{
    /// <summary>
    /// The Windows hit-test codes (WM_NCHITTEST results) of a window's resize borders.
    /// </summary>
    enum HitTest : uint
    {
        Left = 10,
        Right = 11,
        Top = 12,
        TopLeft = 13,
        TopRight = 14,
        Bottom = 15,
        BottomLeft = 16,
        BottomRight = 17
    }
}
