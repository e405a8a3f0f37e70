/*
 * Parses a compact spec of numbers, each followed by a letter, into up to six fields, applies the
 * in-range ones to a document state, and writes them back out in the same form. Every field starts
 * at -1, meaning unset: ToString skips -1 values and Accept skips values below zero.
 */
using System;
using System.Text;

internal sealed class TileSpec : NumericFormatBase
{
    private float horizontal = -1f;
    private float vertical = -1f;
    private float firstAxis = -1f;
    private float secondAxis = -1f;
    private int gap = -1;
    private int position = -1;

    public override string GetName() => ResourceStrings2.GetString(-922803032);

    public float Horizontal
    {
        get => this.horizontal;
        set => this.horizontal = value;
    }
    public float Vertical
    {
        get => this.vertical;
        set => this.vertical = value;
    }
    public float FirstAxis
    {
        get => this.firstAxis;
        set => this.firstAxis = value;
    }
    public float SecondAxis
    {
        get => this.secondAxis;
        set => this.secondAxis = value;
    }
    public int Gap
    {
        get => this.gap;
        set => this.gap = value;
    }
    public int Position
    {
        get => this.position;
        set => this.position = value;
    }

    /// <summary>
    /// Skips the first two characters, collects digits and dots, and on each letter applies the
    /// collected number to the field that letter selects; after the skip, "12.5h3G" sets horizontal
    /// to 12.5 and gap to 3. Digits after the last letter are never applied, the result is always
    /// 0, and input shorter than two characters throws ArgumentOutOfRangeException.
    /// </summary>
    public override int IndexOf(string dtaPath)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (char c in dtaPath.Substring(2).ToCharArray())
        {
            if (char.IsLetter(c))
            {
                this.ApplyValue(c, stringBuilder);
                // The buffer is reset after every letter, recognised or not, so digits before an
                // unknown letter are discarded.
                stringBuilder = new StringBuilder();
            }
            else
            {
                if (!char.IsDigit(c))
                {
                    // Signs, spaces and other symbols are dropped, so "-5h" reads as 5.
                    if (!c.Equals('.'))
                        continue;
                }
                stringBuilder.Append(c);
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState ph2dtaData)
    {
        // Only values from 0 to 32767 are applied; the -1 default and larger values leave the
        // setting as it is.
        if ((double)this.horizontal >= 0.0 && (double)this.horizontal <= 32767.0)
            ph2dtaData.GetSpacing().SetHorizontal(LayoutMath.DivideByTen(this.horizontal));
        if ((double)this.vertical >= 0.0 && (double)this.vertical <= 32767.0)
            ph2dtaData.GetSpacing().SetVertical(LayoutMath.DivideByTen(this.vertical));
        // Axis values are applied after the plain horizontal and vertical ones, so when both are
        // set the SpreadAcrossCount result wins.
        if ((double)this.firstAxis >= 0.0 && (double)this.firstAxis <= 32767.0)
            ph2dtaData.GetSpacing().SetHorizontal(LayoutMath.SpreadAcrossCount(this.firstAxis, (int)ph2dtaData.GetContext().GetItemCount()));
        if ((double)this.secondAxis >= 0.0 && (double)this.secondAxis <= 32767.0)
            ph2dtaData.GetSpacing().SetVertical(LayoutMath.SpreadAcrossCount(this.secondAxis, (int)ph2dtaData.GetContext().GetItemCount()));
        if (this.gap >= 0 && this.gap <= 32767)
            ph2dtaData.GetGeometry().SetGap(this.gap);
        // Position is applied only for 0 to 5, cast to AlignmentKind3.
        if (this.position < 0 || this.position > 5)
            return;
        ph2dtaData.SetFilter((AlignmentKind3)this.position);
    }

    private void ApplyValue(char currentChar, StringBuilder sb)
    {
        // With no digits before the letter, a default resource string is parsed instead.
        string s = ResourceStrings2.GetString(-923332216);
        if (sb.Length != 0)
            s = sb.ToString();
        if (currentChar.Equals('H') || currentChar.Equals('h'))
            this.horizontal = float.Parse(s, (IFormatProvider)NumericFormatBase.DefaultFormat);
        else if (currentChar.Equals('V') || currentChar.Equals('v'))
            this.vertical = float.Parse(s, (IFormatProvider)NumericFormatBase.DefaultFormat);
        else if (currentChar.Equals('A') || currentChar.Equals('a'))
            this.firstAxis = float.Parse(s, (IFormatProvider)NumericFormatBase.DefaultFormat);
        else if (currentChar.Equals('B') || currentChar.Equals('b'))
            this.secondAxis = float.Parse(s, (IFormatProvider)NumericFormatBase.DefaultFormat);
        else if (currentChar.Equals('G') || currentChar.Equals('g'))
        {
            // Gap and position use int.Parse with the current culture, so a value with a dot, such
            // as 2.5g, throws FormatException.
            this.gap = int.Parse(s);
        }
        else
        {
            if (!currentChar.Equals('P') && !currentChar.Equals('p'))
                return;
            this.position = int.Parse(s);
        }
    }

    public override string ToString()
    {
        // Output is the separator, the name, then each set value followed by its lowercase letter,
        // in h, v, a, b, g, p order.
        StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
        stringBuilder.Append(ResourceStrings2.GetString(-922803032));
        if ((double)this.horizontal != -1.0)
        {
            stringBuilder.Append(this.horizontal.ToString((IFormatProvider)NumericFormatBase.DefaultFormat));
            stringBuilder.Append('h');
        }
        if ((double)this.vertical != -1.0)
        {
            stringBuilder.Append(this.vertical.ToString((IFormatProvider)NumericFormatBase.DefaultFormat));
            stringBuilder.Append('v');
        }
        if ((double)this.firstAxis != -1.0)
        {
            stringBuilder.Append(this.firstAxis.ToString((IFormatProvider)NumericFormatBase.DefaultFormat));
            stringBuilder.Append('a');
        }
        if ((double)this.secondAxis != -1.0)
        {
            stringBuilder.Append(this.secondAxis.ToString((IFormatProvider)NumericFormatBase.DefaultFormat));
            stringBuilder.Append('b');
        }
        if (this.gap != -1)
        {
            stringBuilder.Append(this.gap);
            stringBuilder.Append('g');
        }
        if (this.position != -1)
        {
            stringBuilder.Append(this.position);
            stringBuilder.Append('p');
        }
        // Only the final character is uppercased: horizontal 12.5 and gap 3 give the name followed
        // by 12.5h3G, and with nothing set the last character of the name is uppercased.
        char oldChar = stringBuilder[stringBuilder.Length - 1];
        stringBuilder.Replace(oldChar, char.ToUpper(oldChar), stringBuilder.Length - 1, 1);
        return stringBuilder.ToString();
    }
}
