/*
 * Converts between a RotateFlip value and a separate rotation angle plus horizontal and vertical
 * flip flags. The constructor reads the enum's name and GetOrientation builds a name from the
 * current state and parses it back.
 */
using System.Linq;
using System;

internal sealed class ImageOrientation
{
    private int degree;
    private bool isHorisontalFlip;
    private bool isVerticalFlip;

    public ImageOrientation(RotateFlip rotateFlipType = RotateFlip.RotateNoneFlipNone)
    {
        // The angle comes from the digits in the enum name, so a name containing "270" gives an
        // angle of 270.
        var rotationFlipType = rotateFlipType.ToString();
        var digitsArray = rotationFlipType.Where(Char.IsDigit);
        var digits = new string(digitsArray.ToArray());
        int rotationAngle;
        // A name with no digits leaves an empty string, TryParse fails, and the angle falls back
        // to 0.
        if (Int32.TryParse(digits, out rotationAngle))
        {
            this.SetAngle(rotationAngle);
        } else 
        {
            this.SetAngle(0);
        }
        // Each flip flag is set if the enum name contains its resource string, so both flags can
        // be set at once.
        this.SetFlipHorizontal(rotationFlipType.Contains(ResourceStrings.GetString(-1405730988)));
        this.SetFlipVertical(rotationFlipType.Contains(ResourceStrings.GetString(-1405730980)));
    }

    /// <summary>
    /// Returns rotation/flip type which corresponds to the current angle and flip flags
    /// </summary>
    public RotateFlip GetOrientation()
    {
        // The stored angle may be any int, so it is reduced modulo 360 first: 450 becomes 90.
        int realRotationAngle = GetAngle() % 360;
        string rotationAngleFromInt = realRotationAngle == 0 ? ResourceStrings.GetString(-1405616833) : realRotationAngle.ToString();
        string horisontalFlip = GetFlipHorizontal() == true ? ResourceStrings.GetString(-1405730988) : string.Empty;
        string verticalFlip = GetFlipVertical() == true ? ResourceStrings.GetString(-1405730980) : string.Empty;
        string flipType = horisontalFlip + verticalFlip;
        // With neither flag set, the same resource string used for a zero angle fills the flip
        // part.
        flipType = string.IsNullOrEmpty(flipType) ? ResourceStrings.GetString(-1405616833) : flipType;
        // Enum.Parse throws ArgumentException when the built name matches no RotateFlip member.
        return (RotateFlip)Enum.Parse(typeof(RotateFlip), ResourceStrings.GetString(-1405838028) + rotationAngleFromInt + ResourceStrings.GetString(-1405838023) + flipType);
    }

    public int GetAngle()
    {
        return degree;
    }

    public void SetAngle(int value)
    {
        degree = value;
    }

    public bool GetFlipHorizontal()
    {
        return isHorisontalFlip;
    }

    public void SetFlipHorizontal(bool value)
    {
        isHorisontalFlip = value;
    }

    public bool GetFlipVertical()
    {
        return isVerticalFlip;
    }

    public void SetFlipVertical(bool value)
    {
        this.isVerticalFlip = value;
    }
}
