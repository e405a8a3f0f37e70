/*
 * Parses, holds and formats a coordinate code built from an optional row offset and x and y parts,
 * each a signed number followed by its letter. IndexOf fills the fields from text through
 * ApplyPart. Accept passes the x and y values to a document state as scales. ToString rebuilds the
 * text. Sentinel values mark parts that were never set, and the relative flags decide whether a
 * '+' is written back.
 */
using System.Text;

/// <summary>
/// A coordinate code with row offset, x and y parts.
/// </summary>
internal sealed class CoordinateValue : NamedRecordBase2
{
    /// <summary>
    /// These are sentinels. ToString leaves out the row offset while it equals -10, and leaves out
    /// x or y while it holds -32768, a value that Accept's range checks also reject.
    /// </summary>
    private const int NoRowOffset = -10;
    private const int Unset = -32768;

    internal bool xRelative;
    internal bool yRelative;
    private int rowOffset = NoRowOffset;
    private int yCoordinate = Unset;
    private int xCoordinate = Unset;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802485);
    }

    public int GetRowOffset()
    {
        return rowOffset;
    }

    public void SetRowOffset(int value)
    {
        rowOffset = value;
    }

    public int GetYCoordinate()
    {
        return yCoordinate;
    }

    public void SetYCoordinate(int value)
    {
        yCoordinate = value;
    }

    public int GetXCoordinate()
    {
        return xCoordinate;
    }

    public void SetXCoordinate(int value)
    {
        xCoordinate = value;
    }

    public override int IndexOf(string value)
    {
        // The first two characters are skipped. Digits and signs then build up until a letter
        // hands them to ApplyPart. Any other character is ignored, and digits after the last
        // letter are never applied. Example: after the skip, "+12x-3y" sets x to 12 and y to -3.
        value = value.Substring(2);
        var digits = new StringBuilder();
        foreach (var ch in value.ToCharArray())
        {
            if (char.IsLetter(ch))
            {
                ApplyPart(ch, digits);
                digits = new StringBuilder();
            }
            else if (char.IsDigit(ch) || ch == '-' || ch == '+')
            {
                digits.Append(ch);
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // A part is applied only when it is in range and is either nonzero or marked relative, so
        // an absolute zero leaves the state's scale alone.
        if (yCoordinate >= -32767 && yCoordinate <= 32767 && (yCoordinate != 0 || yRelative))
        {
            state.SetScaleY(LayoutMath.SpreadAcrossCount((float)yCoordinate, (int)state.GetContext().GetWidth()), yRelative);
        }

        if (xCoordinate >= -32767 && xCoordinate <= 32767)
        {
            if (xCoordinate != 0 || xRelative)
            {
                state.SetScaleX(LayoutMath.SpreadAcrossCount((float)xCoordinate, (int)state.GetContext().GetWidth()), xRelative);
            }
        }
    }

    public override string ToString()
    {
        var builder = new StringBuilder(NumericFormatBase.TextSeparator);
        builder.Append(ResourceStrings2.GetString(-922802485));
        if (rowOffset != NoRowOffset)
        {
            builder.Append(rowOffset);
            builder.Append('r');
        }

        if (xCoordinate != Unset)
        {
            // Absolute positive values get an explicit '+', which matches ApplyPart: there a '+'
            // means absolute and a bare non-negative number means relative. With the values above
            // this writes "+12x-3y".
            if (!xRelative && xCoordinate > 0)
            {
                builder.Append('+');
            }

            builder.Append(xCoordinate);
            builder.Append('x');
        }

        if (yCoordinate >= -32767)
        {
            if (!yRelative && yCoordinate > 0)
            {
                builder.Append('+');
            }

            builder.Append(yCoordinate);
            builder.Append('y');
        }

        // The closing letter is uppercased, so "+12x-3y" ends as "-3Y". If no part was written,
        // this acts on the last character of the name text.
        var last = builder[builder.Length - 1];
        if (char.IsLower(last))
        {
            builder.Replace(last, char.ToUpper(last), builder.Length - 1, 1);
        }

        return builder.ToString();
    }

    /// <summary>
    /// An empty digit run is dropped, and letters other than R, X and Y discard their digits. A
    /// sign with no digits, such as "-" alone, makes int.Parse throw a FormatException. A negative
    /// number without '+' leaves the relative flag as it was.
    /// </summary>
    private void ApplyPart(char letter, StringBuilder digits)
    {
        if (digits.Length == 0)
        {
            return;
        }

        var text = digits.ToString();
        if (letter == 'R' || letter == 'r')
        {
            rowOffset = int.Parse(text);
            return;
        }

        if (letter == 'Y' || letter == 'y')
        {
            if (text.IndexOf('+') > -1)
            {
                yCoordinate = int.Parse(text.Substring(1));
                return;
            }

            yCoordinate = int.Parse(text);
            if (yCoordinate >= 0)
            {
                yRelative = true;
            }
        }
        else if (letter == 'X' || letter == 'x')
        {
            if (text.IndexOf('+') > -1)
            {
                xCoordinate = int.Parse(text.Substring(1));
                return;
            }

            xCoordinate = int.Parse(text);
            if (xCoordinate >= 0)
            {
                xRelative = true;
            }
        }
    }

    public bool GetXRelative()
    {
        return xRelative;
    }

    public void SetXRelative(bool value)
    {
        xRelative = value;
    }

    public bool GetYRelative()
    {
        return yRelative;
    }

    public void SetYRelative(bool value)
    {
        yRelative = value;
    }
}
