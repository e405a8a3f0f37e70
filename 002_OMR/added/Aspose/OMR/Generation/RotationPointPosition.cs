namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Where the rotation marker stands; NotSet (zero, also read as Unknown) is drawn and read as TopRight1.
    /// </summary>
    public enum RotationPointPosition
    {
        NotSet,
        TopLeft1,
        TopLeft2,
        TopRight1,
        TopRight2,
        BottomRight1,
        BottomRight2,
        BottomLeft1,
        BottomLeft2,
        LeftTopHorizontal,
        LeftTopVertical,
        RightTopHorizontal,
        RightTopVertical,
        RightBottomHorizontal,
        RightBottomVertical,
        LeftBottomHorizontal,
        LeftBottomVertical,
        Unknown = NotSet
    }
}
