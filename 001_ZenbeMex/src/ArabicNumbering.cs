/*
 * Handles plain decimal list numbers. ResolveEntry reads dotted digit groups from the front of a
 * text and returns them together with the prefix it consumed. NormalizeText gives the next number,
 * and FormatIndex builds an index string for a nesting level.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class ArabicNumbering : NumberParserBase
{
    private readonly Regex mFormatRegex;

    internal ArabicNumbering()
        : base(false, true, ZenbeMex.NumberStyle.Arabic)
    {
        // The pattern is anchored, so each match is a digit run plus at most one dot, e.g. "12."
        // out of "12.3".
        mFormatRegex = new Regex(@"^[0-9]+(\.)?", RegexOptions.Compiled);
    }

    internal override bool IsValidText(string formatString)
    {
        return formatString == "I";
    }

    internal override string NormalizeText(string number)
    {
        int intValue = NumberFormatter3.ParseInt(number);
        // int.MinValue from the parser means there is no number and gives an empty string;
        // otherwise "4" gives "5".
        if (intValue != int.MinValue)
            return (intValue + 1).ToString();
        else
            return string.Empty;
    }

    internal override StringList ResolveEntry(string text)
    {
        if (NumberFormatter3.IsWhiteSpace(text))
            return null;

        // If value starts with 0 then we don't parse it, as to avoid cases where
        // "0815." will be parsed as 0+815.
        if ((text.Length > 0) && (text[0] == '0'))
            return null;

        Regex regex;
        System.Text.RegularExpressions.Match regMatch;

        List<string> resultValues = new List<string>();
        int skipLength = 0;
        string remainingText = text;
        char lastCharacter = '\0';
        do
        {
            regex = mFormatRegex;
            regMatch = regex.Match(remainingText);
            if (regMatch.Success == false)
                break;

            // The dot is dropped from the stored value but still counted, so "12." stores "12" and
            // advances skipLength by 3.
            lastCharacter = regMatch.Value[regMatch.Value.Length - 1];
            string currValue = StringHelper.IsDigit(lastCharacter) ? regMatch.Value : regMatch.Value.Substring(0, regMatch.Value.Length - 1);
            resultValues.Add(currValue);
            skipLength += regMatch.Value.Length;
            remainingText = remainingText.Remove(0, regMatch.Length);
        } while (!StringHelper.EndsWith(regMatch.Value, StringTable2.Lookup(-2076895500), true));

        // When the base type reports disabled, the last matched group must end with a dot, so "12"
        // alone yields null.
        if (resultValues.Count == 0)
            return null;
        else if (!IsEnabled() && lastCharacter != '.')
            return null;

        string[] finalResults = new string[resultValues.Count];
        for (int i = 0; i < resultValues.Count; i++)
            finalResults[i] = resultValues[i];

        // The label is the consumed prefix, trimmed.
        return new StringList(finalResults, text.Substring(0, skipLength).Trim());
    }

    internal override string FormatIndex(int level)
    {
        string formatStringList = string.Empty;
        for (int i = 0; i <= level; i++)
            formatStringList += Convert.ToChar(i) + ".";
        return formatStringList;
    }
}
