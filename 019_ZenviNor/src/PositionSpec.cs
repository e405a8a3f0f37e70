/*
 * Parses, holds and writes back a compact spec of up to seven values, each written as a number
 * followed by a letter (p, l, m, r, v, c, h). Accept then pushes the values that are set into a
 * document state. The int fields use -10 to mean unset and the float fields use -32768. A leading
 * '+' in the text leaves the two sign flags unset. A number with no sign sets signedRadius for r
 * and v, and IsFraction for c and h. ToString reads the same flags back, so that values with and
 * without a '+' keep their form.
 */
using System.Text;

internal sealed class PositionSpec : NamedRecordBase2
{
    /// <summary>
    /// The getters and setters below map to these fields by position, not by name; for example
    /// GetRotation reads _line.
    /// </summary>
    private int _line = -10;
    private int _letterSpace = -10;
    private int _mtextLine = -10;
    private float _width = -32768;
    private float _height = -32768;
    private float _push = -32768;
    private float _pop = -32768;
    internal bool IsFraction;
    internal bool signedRadius;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802492);
    }

    public PositionSpec()
    {
        ;
    }

    public int GetRotation()
    {
        return _line;
    }

    public void SetRotation(int value)
    {
        _line = value;
    }

    public int GetLength()
    {
        return _letterSpace;
    }

    public void SetLength(int value)
    {
        _letterSpace = value;
    }

    public int GetMargin()
    {
        return _mtextLine;
    }

    public void SetMargin(int value)
    {
        _mtextLine = value;
    }

    public float GetRadius()
    {
        return _width;
    }

    public void SetRadius(float value)
    {
        _width = value;
    }

    public float GetVertical()
    {
        return _height;
    }

    public void SetVertical(float value)
    {
        _height = value;
    }

    public float GetChord()
    {
        return _push;
    }

    public void SetChord(float value)
    {
        _push = value;
    }

    public float GetHeight()
    {
        return _pop;
    }

    public void SetHeight(float value)
    {
        _pop = value;
    }

    public override int IndexOf(string data)
    {
        // The first two characters are skipped. After that, digits, signs and dots pile up in the
        // buffer, any letter ends a token, and every other character is dropped. For example
        // "XX12p+1.5r3c" gives _line 12, _width 1.5 with signedRadius untouched, and _push 3 with
        // IsFraction set. Digits left at the end with no letter after them are never applied.
        data = data.Substring(2);
        var buffer = new StringBuilder();
        foreach (var c in data.ToCharArray())
        {
            if (char.IsLetter(c))
            {
                ProcessToken(c, buffer);
                buffer = new StringBuilder();
            }
            else
            {
                if(char.IsDigit(c) || c == '-' || c == '+' || c == '.')
                {
                    buffer.Append(c);
                }
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        
        // An unset _line is -10, and -10 % 90 is -10, so it is skipped; values such as 0, 90 or
        // -180 pass.
        if (_line % 90 == 0)
        {
            state.SetWidth(_line);
        }

        // Checking for values of zero or more filters out the -10 sentinel for both integer
        // fields.
        if (_letterSpace >= 0)
        {

            state.GetContext().SetLength(_letterSpace);
        }
        if (_mtextLine >= 0)
        {

            state.GetContext().SetMargin(_mtextLine);
        }
        // The range check keeps out the -32768 sentinel. A zero value is applied only when the
        // sign flag is set, so an explicit unsigned 0 still counts.
        if (_width >= -32767 && _width <= 32767)
        {
            if (_width != 0 || signedRadius)
            {
                state.SetScaleY(LayoutMath.ScaledOneAndHalfProduct(_width, state.GetContext().GetCharRotation()), signedRadius);
            }
        }
        // This runs after the width step, and both call SetScaleY, so when both pass, the height
        // value is the last one sent.
        if (_height >= -32767 && _height <= 32767)
        {
            if (_height != 0 || signedRadius)
                state.SetScaleY(LayoutMath.DivideByTen(_height), signedRadius);
        }
        if (_push >= -32767)
        {
            if (_push != 0 || IsFraction)
            {
                var glyph = state.GetGlyph(state.HasPendingData());
                // The scale comes from the glyph's draw advance, unless the glyph is bold, in
                // which case its spacing is converted with PointsPerValue.
                var pushVal = _push * glyph.DrawAdvance();
                if (glyph.IsBold())
                    pushVal = _push * LayoutMath.PointsPerValue(glyph.Spacing());
                state.SetScaleX(pushVal, IsFraction);
            }
        }
        if (_pop >= -32767)
        {
            if (_pop != 0 || IsFraction)
            {
                // This runs after the push step, and both call SetScaleX, so when both pass, the h
                // value is the last one sent.
                state.SetScaleX(LayoutMath.DivideByTen(_pop), IsFraction);
            }
        }
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(NumericFormatBase.TextSeparator);

        builder.Append(GetName());

        // Only fields that differ from their sentinels are written, each followed by its letter
        // suffix, in the same order that Accept uses.
        if (_line != -10)
        {

            builder.Append(_line);
            builder.Append('p');
        }
        if (_letterSpace != -10)
        {

            builder.Append(_letterSpace);
            builder.Append('l');
        }
        if (_mtextLine != -10)
        {

            builder.Append(_mtextLine);
            builder.Append('m');
        }
        if (_width >= -32767)
        {
            // A '+' is added only for a positive value whose sign flag is false, matching the
            // parser, so "+1.5r" comes back out as "+1.5r".
            if (!signedRadius && _width > 0)
            {
                builder.Append('+');
            }
            builder.Append(FormatSingle(_width, NumericFormatBase.FourDigitFormat));
            builder.Append('r');
        }
        if (_height >= -32767)
        {
            if (!signedRadius && _height > 0)
            {
                builder.Append('+');
            }
            builder.Append(FormatSingle(_height, NumericFormatBase.TwoDigitFormat));
            builder.Append('v');
        }

        if (_push != -32768)
        {
            if (!IsFraction && _push > 0)
            {
                builder.Append('+');
            }

            builder.Append(FormatSingle(_push, NumericFormatBase.FourDigitFormat));
            builder.Append('c');
        }
        if (_pop != -32768)
        {
            if (!IsFraction && _pop > 0)
            {
                builder.Append('+');
            }

            builder.Append(FormatSingle(_pop, NumericFormatBase.TwoDigitFormat));
            builder.Append('h');
        }
        // The final suffix letter is made uppercase; for example, with only _line set to 90, the
        // string ends in "90P".
        var endSymbol = builder[builder.Length - 1];
        if (char.IsLower(endSymbol))
        {
            builder.Replace(endSymbol, (char)char.ToUpper(endSymbol), builder.Length - 1, 1);
        }
        return builder.ToString();
    }

    private void ProcessToken(char token, StringBuilder buffer)
    {
        // A resource-string value is used when no digits came before the letter; it goes to the
        // same parse calls as any buffered number.
        string value = ResourceStrings2.GetString(-923332216);
        if (buffer.Length > 0)
        {
            value = buffer.ToString();
        }
        if (token == 'P' || token == 'p')
        {
            _line = int.Parse(value);
            return;
        }
        if (token == 'L' || token == 'l')
        {
            _letterSpace = int.Parse(value);
            return;
        }
        if (token == 'M' || token == 'm')
        {
            _mtextLine = int.Parse(value);
            return;
        }
        if (token == 'R' || token == 'r')
        {
            // A value with a '+' is parsed without its first character and leaves signedRadius
            // unchanged; "5" sets the flag, while "-5" stores -5 and also leaves the flag
            // unchanged.
            if (value.IndexOf('+') > -1)
            {
                _width = float.Parse(value.Substring(1), NumericFormatBase.DefaultFormat);
                return;
            }
            _width = float.Parse(value, NumericFormatBase.DefaultFormat);
            if (_width > 0)
            {
                signedRadius = true;
                return;
            }
        }
        else if (token == 'V' || token == 'v')
        {
            if (value.IndexOf('+') > -1)
            {
                _height = float.Parse(value.Substring(1), NumericFormatBase.DefaultFormat);
                return;
            }
            // Unlike r, a height of 0 given without a sign also sets signedRadius, because this
            // test is >= 0.
            _height = float.Parse(value, NumericFormatBase.DefaultFormat);
            if (_height >= 0)
            {
                signedRadius = true;
                return;
            }
        }
        else if (token == 'C' || token == 'c')
        {
            if (value.IndexOf('+') > -1)
            {
                _push = float.Parse(value.Substring(1), NumericFormatBase.DefaultFormat);
                return;
            }
            _push = float.Parse(value, NumericFormatBase.DefaultFormat);
            if (_push > 0)
            {
                IsFraction = true;
                return;
            }
        }
        else if (token == 'H' || token == 'h')
        {
            if (value.IndexOf('+') > -1)
            {
                _pop = float.Parse(value.Substring(1), NumericFormatBase.DefaultFormat);
                return;
            }
            _pop = float.Parse(value, NumericFormatBase.DefaultFormat);
            // As with v, an h value of zero or more given without a sign sets IsFraction, while c
            // needs a value above zero.
            if (_pop >= 0)
            {
                IsFraction = true;
            }
        }
    }

    /// <summary>
    /// Both accessor pairs expose the two sign flags that the parser sets and that Accept and
    /// ToString read.
    /// </summary>
    public bool GetSignedColor()
    {
        return IsFraction;
    }

    public void SetSignedColor(bool value)
    {
        IsFraction = value;
    }

    public bool GetSignedRadius()
    {
        return signedRadius;
    }

    public void SetSignedRadius(bool value)
    {
        signedRadius = value;
    }
}
