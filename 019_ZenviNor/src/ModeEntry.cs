/*
 * Holds a clip mode parsed from one digit of a text line, passes it to DrawCurrentPath when
 * visited, and writes it back between a name prefix and a suffix.
 */
using System;
using System.Text;

internal sealed class ModeEntry : NumericFormatBase
{
    private ClipFlag mode;

    public ModeEntry()
    {
        ResetMode();
    }

    private void ResetMode()
    {
        mode = (ClipFlag)0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801278);
    }

    public ClipFlag GetMode()
    {
        return mode;
    }

    public void SetMode(ClipFlag value)
    {
        mode = value;
    }

    public override int IndexOf(string line)
    {
        if (line.Length > 2)
        {
            // Only the character at index 2 is read, so "ab3" and "ab37" both give mode 3; a
            // non-digit makes Int32.Parse throw FormatException.
            var colorName = line[2];
            var colorNameInt = Int32.Parse(colorName.ToString());
            this.mode = (ClipFlag)colorNameInt;
        }

        return 0;
    }

    public override void Accept(IDocumentState attribute)
    {
        attribute.GetBody().DrawCurrentPath(true, this.mode);
    }

    public override string ToString()
    {
        var result = ResourceStrings2.GetString(-922801278);
        int color = (int)mode;
        result += color.ToString() + ResourceStrings2.GetString(-923309886);
        return result;
    }
}
