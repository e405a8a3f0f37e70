/*
 * Parses, applies and reprints a page geometry command made of number-letter pairs for x, y, k, l
 * and t. IndexOf fills the five fields, Accept pushes the in-range ones into the document body,
 * and ToString rebuilds the text from whichever fields are set. Every field starts at -1, which
 * Accept and ToString treat as unset.
 */
#pragma warning disable

internal sealed class PageGeometryCommand : NumericFormatBase
{private float x;
    private float y;
    private float k;
    private float l;
    private float t;
public PageGeometryCommand()
    {
        x = -1;
        y = -1;
        k = -1;
        l = -1;
        t = -1;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803032);
    }
    public float GetX()
    {
        return x;
    }
    public void SetX(float value)
    {
        x = value;
    }
    public float GetY()
    {
        return y;
    }
    public void SetY(float value)
    {
        y = value;
    }
    public float GetK()
    {
        return k;
    }
    public void SetK(float value)
    {
        k = value;
    }
    public float GetL()
    {
        return l;
    }
    public void SetL(float value)
    {
        l = value;
    }
    public float GetT()
    {
        return t;
    }
    public void SetT(float value)
    {
        t = value;
    }
    public override int IndexOf(string text)
    {
        // The first two characters are skipped. Digits and dots then collect until a letter, which
        // hands the buffered number to the field that letter names. For example, the remainder
        // 12x3.5k sets x to 12 and k to 3.5. Digits with no letter after them are dropped, and any
        // other characters are ignored.
        text = text.Substring(2);
        System.Text.StringBuilder digits = new System.Text.StringBuilder();
        foreach (char symbol in text.ToCharArray())
        {
            if (char.IsLetter(symbol))
            {
                ApplyValue(symbol, digits);
                digits = new System.Text.StringBuilder();
            }
            else if (char.IsDigit(symbol) || symbol == '.')
            {
                digits.Append(symbol);
            }
        }
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        // Values are applied only within 0 to 32767. X and y pass through DivideByTen, and k and l
        // through InchesToPoints, before reaching the body.
        if (x >= 0 && x <= 32767)
        {
            state.GetBody().SetX(LayoutMath.DivideByTen(x));
        }
        if (y >= 0 && y <= 32767)
        {
            state.GetBody().SetY(LayoutMath.DivideByTen(y));
        }
        if (k >= 0 && k <= 32767)
        {
            state.GetBody().SetK(LayoutMath.InchesToPoints(k));
        }
        if (l >= 0 && l <= 32767)
        {
            state.GetBody().SetL(LayoutMath.InchesToPoints(l));
        }
        // Only a t of exactly 0 resets the body transform to the context default; any other value
        // does nothing.
        if (t == 0)
        {
            state.GetBody().SetTransform(state.GetContext().GetDefaultTransform());
        }
    }
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(NumericFormatBase.TextSeparator);
        builder.Append(ResourceStrings2.GetString(-922803032));
        if (x > -1)
        {
            builder.Append(x.ToString(NumericFormatBase.FourDigitFormat));
            builder.Append('x');
        }
        if (y > -1)
        {
            builder.Append(y.ToString(NumericFormatBase.FourDigitFormat));
            builder.Append('y');
        }
        if (k > -1)
        {
            builder.Append(k.ToString(NumericFormatBase.FourDigitFormat));
            builder.Append('k');
        }
        if (l > -1)
        {
            builder.Append(l.ToString(NumericFormatBase.FourDigitFormat));
            builder.Append('l');
        }
        // Any t that is set is printed as 0, not as its stored value.
        if (t > -1)
        {
            builder.Append(0.ToString());
            builder.Append('t');
        }
        // The letter after the last printed value is uppercased, so x 12 with k 3.5 ends in K.
        // With no fields set, the name's final character is uppercased instead if it is lowercase.
        char last = builder[builder.Length - 1];
        if (char.IsLower(last))
        {
            builder.Replace(last, char.ToUpper(last), builder.Length - 1, 1);
        }
        return builder.ToString();
    }
    private void ApplyValue(char letter, System.Text.StringBuilder digits)
    {
        // A letter with no digits before it, or one that names no field, changes nothing, though
        // the caller still clears the buffer.
        if (digits.Length == 0)
        {
            return;
        }
        string number = digits.ToString();
        if (letter == 'X' || letter == 'x')
        {
            x = float.Parse(number, NumericFormatBase.DefaultFormat);
        }
        else if (letter == 'Y' || letter == 'y')
        {
            y = float.Parse(number, NumericFormatBase.DefaultFormat);
        }
        else if (letter == 'K' || letter == 'k')
        {
            k = float.Parse(number, NumericFormatBase.DefaultFormat);
        }
        else if (letter == 'L' || letter == 'l')
        {
            l = float.Parse(number, NumericFormatBase.DefaultFormat);
        }
        else if (letter == 'T' || letter == 't')
        {
            // T is parsed as an integer, so a value containing a decimal point throws
            // FormatException.
            t = int.Parse(number);
        }
    }
}
