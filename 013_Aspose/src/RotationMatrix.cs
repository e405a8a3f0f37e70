/*
 * Converts between a MaskImage value and separate rotation and flip fields by working on enum
 * member names. The constructor takes the angle from the digits in the name and each flip flag
 * from a substring test. ToRotateFlip rebuilds a name from the fields and parses it back with
 * Enum.Parse.
 */
using System;

internal sealed class RotationMatrix
{
    private int rotation;
    private bool flipHorizontal;
    private bool flipVertical;

    public RotationMatrix(MaskImage rotateFlip = MaskImage.RotateNoneFlipNone)
    {
        string value = rotateFlip.ToString();
        // All digit characters in the name are joined in order; if there are none, parsing fails
        // and the rotation is 0.
        string s = new string(SequenceHelper.d<char>(value).m((ValueConverter2<char, bool>)char.IsDigit).E());
        SetRotation(int.TryParse(s, out var result) ? result : 0);
        SetFlipHorizontal(value.Contains(StringTable.d(2013328517)));
        SetFlipVertical(value.Contains(StringTable.d(2013328525)));
    }

    public MaskImage ToRotateFlip()
    {
        // Angles are reduced modulo 360, so 450 becomes 90, while -90 stays -90 because C# keeps
        // the sign.
        int angle = GetRotation() % 360;
        string rotationText = ((angle == 0) ? StringTable.d(2013454488) : angle.ToString());
        string horizontalText = (GetFlipHorizontal() ? StringTable.d(2013328517) : string.Empty);
        string verticalText = (GetFlipVertical() ? StringTable.d(2013328525) : string.Empty);
        string flipText = horizontalText + verticalText;
        flipText = (string.IsNullOrEmpty(flipText) ? StringTable.d(2013454488) : flipText);
        // Enum.Parse throws ArgumentException when the assembled name is not a MaskImage member.
        return (MaskImage)Enum.Parse(typeof(MaskImage), StringTable.d(2013398172) + rotationText + StringTable.d(2013398145) + flipText);
    }

    public int GetRotation()
    {
        return rotation;
    }

    public void SetRotation(int value)
    {
        rotation = value;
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
