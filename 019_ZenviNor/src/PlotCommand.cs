/*
 * Parses a command made of number-letter pairs into three optional codes, applies the valid codes
 * to the document geometry, and can rebuild the command text. IndexOf fills the fields, Accept
 * reads them and ToString writes them back. Each field stays -1 until a matching pair is seen, and
 * -1 marks it unset for both Accept and ToString.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class PlotCommand : NumericFormatBase
{
    private int qualityCode = -1;

    private int gainCode = -1;

    private int widthCode = -1;

    public PlotCommand()
    {
    }

    public int GetQualityCode()
    {
        return qualityCode;
    }

    public void SetQualityCode(int value)
    {
        qualityCode = value;
    }

    public int GetGainCode()
    {
        return gainCode;
    }

    public void SetGainCode(int value)
    {
        gainCode = value;
    }

    public int GetWidthCode()
    {
        return widthCode;
    }

    public void SetWidthCode(int value)
    {
        widthCode = value;
    }

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803032);
    }

    public override int IndexOf(string text)
    {
        // Skips the first two characters; after that, each letter consumes the digits collected
        // before it. "2q100g5W" sets quality 2, gain 100 and width 5 and returns 5. Characters
        // other than letters, digits and '.' are ignored, and digits after the last letter are
        // discarded.
        text = text.Substring(2);
        StringBuilder digits = new StringBuilder();
        foreach (char c in text.ToCharArray())
        {
            if (char.IsLetter(c))
            {
                ApplyCode(c, digits);
                digits = new StringBuilder();
            }
            else if (char.IsDigit(c) || c == '.')
            {
                digits.Append(c);
            }
        }
        // Returns the width code, or -1 when no width pair was found.
        return widthCode;
    }

    public override void Accept(IDocumentState state)
    {
        if (qualityCode > -1)
        {
            // Only codes 0, 1, 2, 4 and 5 have an effect; 3 and anything larger are ignored.
            switch (qualityCode)
            {
                case 0:
                    state.GetGeometry().__n35bf79169bf6c252afa246c2();
                    break;
                case 1:
                    state.GetGeometry().__n31bbed5b2b01a8fc5249335c();
                    break;
                case 2:
                    state.GetGeometry().__n7c0e6d6a27624465b90d2f8f();
                    break;
                case 4:
                    state.GetGeometry().__n7ccdc3e0668ca26be7dbd39f(true);
                    break;
                case 5:
                    state.GetGeometry().__n7ccdc3e0668ca26be7dbd39f(false);
                    break;
            }
        }
        // Gain must lie between 0 and 32767 and width between 1 and 32767; values outside those
        // ranges are skipped, not clamped.
        if (gainCode >= 0 && gainCode <= 32767)
        {
            state.GetGeometry().__nee3a2836c8738a41c6c664c0(gainCode);
        }
        if (widthCode > 0 && widthCode <= 32767)
        {
            state.GetGeometry().__nee2fdc1c4b061eff25352877(GetData());
        }
    }

    private void ApplyCode(char code, StringBuilder digits)
    {
        // A letter with no digits before it, such as a bare "q", leaves the matching code
        // unchanged, and letters other than q, g and w change nothing.
        if (digits.Length == 0)
        {
            return;
        }
        if (code == 'Q' || code == 'q')
        {
            // Anything from a '.' onward is dropped, so only the whole part is used.
            qualityCode = ParseCode(digits);
            return;
        }
        if (code == 'G' || code == 'g')
        {
            gainCode = ParseCode(digits);
            return;
        }
        if (code == 'W' || code == 'w')
        {
            widthCode = ParseCode(digits);
        }
    }

    private static int ParseCode(StringBuilder digits)
    {
        string s = digits.ToString();
        int dot = s.IndexOf('.');
        if (dot >= 0)
        {
            s = s.Substring(0, dot);
        }
        // Text such as ".5" is cut down to nothing and yields 0.
        return s.Length == 0 ? 0 : int.Parse(s);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
        stringBuilder.Append(ResourceStrings2.GetString(-922803032));
        if (qualityCode != -1)
        {
            stringBuilder.Append(qualityCode);
            stringBuilder.Append('q');
        }
        if (gainCode != -1)
        {
            stringBuilder.Append(gainCode);
            stringBuilder.Append('g');
        }
        if (widthCode != -1)
        {
            stringBuilder.Append(widthCode);
            stringBuilder.Append('w');
        }
        // Only the final character is uppercased: quality 2 and width 5 produce the name followed
        // by "2q5W". With no codes set, the name's own last character is uppercased instead.
        char last = stringBuilder[stringBuilder.Length - 1];
        stringBuilder.Replace(last, char.ToUpper(last), stringBuilder.Length - 1, 1);
        return stringBuilder.ToString();
    }
}
