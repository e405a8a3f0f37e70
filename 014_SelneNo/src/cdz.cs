/*
 * Holds a drawing state of seven integers and two ProgressionSettings values behind plain getters
 * and setters, and sorts text tokens into PostScript token kinds. Classify tests the kinds in a
 * fixed order, the first match wins, and Name is the fallback.
 */
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed class DrawingState
{
    private int firstValue;
    private int secondValue;
    private int thirdValue;
    private int fourthValue;
    private int fifthValue;
    private int sixthValue;
    private int seventhValue;

    private ProgressionSettings primaryPen;

    private ProgressionSettings secondaryPen;

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    public int GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(int value)
    {
        thirdValue = value;
    }

    public int GetFourthValue()
    {
        return fourthValue;
    }

    public void SetFourthValue(int value)
    {
        fourthValue = value;
    }

    public int GetFifthValue()
    {
        return fifthValue;
    }

    public void SetFifthValue(int value)
    {
        fifthValue = value;
    }

    public int GetSixthValue()
    {
        return sixthValue;
    }

    public void SetSixthValue(int value)
    {
        sixthValue = value;
    }

    public int GetSeventhValue()
    {
        return seventhValue;
    }

    public void SetSeventhValue(int value)
    {
        seventhValue = value;
    }

    public ProgressionSettings GetPrimaryPen()
    {
        return primaryPen;
    }

    public void SetPrimaryPen(ProgressionSettings value)
    {
        primaryPen = value;
    }

    public ProgressionSettings GetSecondaryPen()
    {
        return secondaryPen;
    }

    public void SetSecondaryPen(ProgressionSettings value)
    {
        secondaryPen = value;
    }
}

internal static class TokenClassifier
{
    /// <summary>
    /// Null or empty input throws before any test, which is what lets the helpers read token[0]
    /// without a length check. Because strings are tested first, "(5)" is a String even though
    /// NumberStyles.Any would also parse it as a number.
    /// </summary>
    public static PostScriptTokenKind Classify(string token)
    {
        if (string.IsNullOrEmpty(token))
            throw new System.ArgumentException(StringTable.GetString(1522928160));

        if (IsString(token))
            return PostScriptTokenKind.String;

        if (IsNumber(token))
            return PostScriptTokenKind.Number;

        if (IsRadixNumber(token))
            return PostScriptTokenKind.RadixNumber;

        if (IsProcedure(token))
            return PostScriptTokenKind.Procedure;

        return PostScriptTokenKind.Name;
    }

    private static bool IsString(string token)
    {
        // One specific token from the string table is kept out of the String kind even when its
        // first character would match.
        if (token == StringTable.GetString(1522691321))
            return false;

        char first = token[0];
        return first == '(' || first == '<';
    }

    private static bool IsNumber(string token)
    {
        double value;
        // NumberStyles.Any with the invariant culture also accepts forms such as "1,000" or "1e3".
        return double.TryParse(token, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    private static bool IsRadixNumber(string token)
    {
        return Regex.IsMatch(token, StringTable.GetString(1522702536));
    }

    private static bool IsProcedure(string token)
    {
        return token[0] == '{';
    }
}
