/*
 * Holds a rotation angle and two flip flags and turns them into a RotateFlipType by building a
 * member name from string-table pieces and parsing it.
 */
using System;
using SelneNo;

internal sealed class RotateFlipState
{
    private int angle;
    private bool flipHorizontal;
    private bool flipVertical;
    public SelneNo.RotateFlipType ComputeRotateFlipType()
    {
        // The C# remainder keeps the sign: 450 gives 90, 360 gives 0, and -90 stays -90.
        int normalizedAngle = GetAngle() % 360;
        string rotatePart = normalizedAngle == 0 ? StringTable.GetString(1522938397) : normalizedAngle.ToString();
        string horizontalPart = GetFlipHorizontal() ? StringTable.GetString(1523047358) : string.Empty;
        string verticalPart = GetFlipVertical() ? StringTable.GetString(1522989671) : string.Empty;
        // The horizontal piece always precedes the vertical one. With neither flag set, the same
        // text used for a zero angle is used instead.
        string flipPart = horizontalPart + verticalPart;
        flipPart = string.IsNullOrEmpty(flipPart) ? StringTable.GetString(1522938397) : flipPart;
        // Enum.Parse throws ArgumentException when no member has the built name.
        return (SelneNo.RotateFlipType)System.Enum.Parse(typeof(SelneNo.RotateFlipType), StringTable.GetString(1522538419) + rotatePart + StringTable.GetString(1522538406) + flipPart);
    }
    public int GetAngle()
    {
        return angle;
    }
    public void SetAngle(int value)
    {
        angle = value;
    }
    public bool GetFlipHorizontal()
    {
        return flipHorizontal;
    }
    public void SetFlipHorizontal(bool value)
    {
        flipHorizontal = value;
    }
    public bool GetFlipVertical()
    {
        return flipVertical;
    }
    public void SetFlipVertical(bool value)
    {
        flipVertical = value;
    }
}
