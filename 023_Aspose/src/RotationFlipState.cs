/*
 * Holds a rotation angle and two flip flags, and converts them to and from Orientation2 through
 * the enum member's name. The constructor reads the digits and flip markers out of the name, and
 * ToOrientation builds a name from the current state and parses it back.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class RotationFlipState
{
    private int rotation;

    private bool flipHorizontal;

    private bool flipVertical;

    public RotationFlipState(Orientation2 orientation = Orientation2.RotateNoneFlipNone)
    {
        string name = orientation.ToString();
        // Every digit character is kept in order, so a name with no digits fails TryParse and
        // leaves the rotation at 0.
        string digits = new string(name.Where(char.IsDigit).ToArray());

        SetRotation(int.TryParse(digits, out var result) ? result : 0);
        SetFlipHorizontal(name.Contains(ResourceCache.Lookup(596689508)));
        SetFlipVertical(name.Contains(ResourceCache.Lookup(596689516)));
    }

    public Orientation2 ToOrientation()
    {
        // Angles wrap by 360, so a rotation of 450 maps to the 90 member; a combination with no
        // matching member makes Enum.Parse throw an ArgumentException.
        int angle = GetRotation() % 360;
        string angleText = ((angle == 0) ? ResourceCache.Lookup(596706230) : angle.ToString());
        string horizontalText = (GetFlipHorizontal() ? ResourceCache.Lookup(596689508) : string.Empty);
        string verticalText = (GetFlipVertical() ? ResourceCache.Lookup(596689516) : string.Empty);
        string flipText = horizontalText + verticalText;
        flipText = (string.IsNullOrEmpty(flipText) ? ResourceCache.Lookup(596706230) : flipText);
        return (Orientation2)Enum.Parse(typeof(Orientation2), ResourceCache.Lookup(596797137) + angleText + ResourceCache.Lookup(596797122) + flipText);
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
