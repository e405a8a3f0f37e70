/*
 * Holds a y code and an x code parsed from text such as "ab12y3x", where -1 marks a value that is
 * not set. IndexOf drops the first two characters, gathers digits and stores them when it meets y
 * or x. Accept applies the stored values to an IInteractive state: y becomes the cursor index and
 * x selects one of eleven cursor or state actions. ToString rebuilds the text with the last
 * character upper-cased.
 */
using System.Text;

internal sealed class SequenceCodeEntry : NumericFormatBase
{
    /// <summary>
    /// -1 means unset. ToString omits an unset value, and Accept skips it because only values from
    /// 0 upward are applied.
    /// </summary>
    private int _yValue = -1;
    private int _xValue = -1;

    public SequenceCodeEntry()
    {
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802567);
    }

    public int GetYValue()
    {
        return _yValue;
    }

    public void SetYValue(int value)
    {
        _yValue = value;
    }

    public int GetXValue()
    {
        return _xValue;
    }

    public void SetXValue(int value)
    {
        _xValue = value;
    }

    public override int IndexOf(string text)
    {
        // The first two characters are a prefix and are skipped. Text shorter than two characters
        // makes Substring throw.
        text = text.Substring(2);
        StringBuilder digits = new StringBuilder();
        foreach (char c in text.ToCharArray())
        {
            // Any letter ends the current digit run. Only y or x stores it, and other letters just
            // discard it. Example: "12y3x" gives y = 12 and x = 3.
            if (char.IsLetter(c))
            {
                ApplyCode(c, digits);
                digits = new StringBuilder();
            }
            else if (char.IsDigit(c))
            {
                digits.Append(c);
            }
        }

        // The shown code always returns 0, whatever text it parsed.
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        IInteractive interactive = state as IInteractive;
        if (interactive == null)
        {
            return;
        }

        // y is applied only in the range 0 to 32767.
        if (_yValue > -1 && _yValue <= 32767)
        {
            interactive.GetCursor().SetIndex(_yValue);
        }

        // x is applied only in the range 0 to 10, one case per value. Cases 4, 8, 9 and 10 act at
        // the cursor's current index.
        if (_xValue > -1 && _xValue <= 10)
        {
            switch (_xValue)
            {
                case 0:
                    interactive.Begin();
                    break;
                case 1:
                    interactive.End();
                    break;
                case 2:
                    interactive.SetEnabled(true);
                    break;
                case 3:
                    interactive.SetEnabled(false);
                    break;
                case 4:
                    interactive.GetCursor().InsertAt(interactive.GetCursor().GetIndex());
                    break;
                case 5:
                    interactive.GetCursor().Clear();
                    break;
                case 6:
                    interactive.GetCursor().MoveNext();
                    break;
                case 7:
                    interactive.GetCursor().MovePrevious();
                    break;
                case 8:
                    interactive.GetCursor().RemoveAt(interactive.GetCursor().GetIndex());
                    break;
                case 9:
                    interactive.GetCursor().SelectAt(interactive.GetCursor().GetIndex(), true);
                    break;
                case 10:
                    interactive.GetCursor().SelectAt(interactive.GetCursor().GetIndex(), false);
                    break;
            }
        }
    }

    public override string ToString()
    {
        // The builder starts out holding TextSeparator, and the name is added after it.
        StringBuilder builder = new StringBuilder(NumericFormatBase.TextSeparator);
        builder.Append(ResourceStrings2.GetString(-922802567));
        if (_yValue != -1)
        {
            builder.Append(_yValue);
            builder.Append('y');
        }

        if (_xValue != -1)
        {
            builder.Append(_xValue);
            builder.Append('x');
        }

        // Example: y = 12 and x = 3 end in "12y3x", which becomes "12y3X". With both unset, the
        // last character of the name is upper-cased instead, if it is lowercase.
        char last = builder[builder.Length - 1];
        if (char.IsLower(last))
        {
            // The range limits the replacement to the final character, so earlier copies of that
            // letter stay lowercase.
            builder.Replace(last, char.ToUpper(last), builder.Length - 1, 1);
        }

        return builder.ToString();
    }

    private void ApplyCode(char code, StringBuilder digits)
    {
        int value = 0;
        if (digits.Length > 0)
        {
            // A letter with no digits before it stores 0. Too many digits make int.Parse throw
            // OverflowException.
            value = int.Parse(digits.ToString());
        }

        if (code == 'Y' || code == 'y')
        {
            _yValue = value;
            return;
        }

        if (code == 'X' || code == 'x')
        {
            _xValue = value;
        }
    }
}
