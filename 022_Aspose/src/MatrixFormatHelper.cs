/*
 * Builds ProcessingException3 instances from NameEntry labels, optionally with format arguments,
 * and converts a DoubleQuad to and from text. ParseMatrix and FormatMatrixValues each work with
 * four numbers. A parse failure is reported through KnownCodes.OneCode with the parameter name as
 * its argument.
 */
using System;
using System.Text.RegularExpressions;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal static class MatrixFormatHelper
{
    public static ProcessingException3 CreateException(NameEntry e)
    {
        return new ProcessingException3(e.Label());
    }
    public static ProcessingException3 CreateFormattedException(NameEntry e, object[] p)
    {
        return new ProcessingException3(string.Format(e.Label(), p));
    }
    public static void ThrowException(NameEntry e)
    {
        throw new ProcessingException3(e.Label());
    }
    public static void ThrowFormattedException(NameEntry e, object[] p)
    {
        throw new ProcessingException3(string.Format(e.Label(), p));
    }
    public static string FormatMatrixValues(DoubleQuad rect)
    {
        // Each of the four values is formatted by FormatNumber before insertion.
        return string.Format(StringTable.DecodeString(2109489054), new object[]
        {
            MatrixFormatHelper.FormatNumber(rect.GetFirst()),
            MatrixFormatHelper.FormatNumber(rect.GetSecond()),
            MatrixFormatHelper.FormatNumber(rect.GetThird()),
            MatrixFormatHelper.FormatNumber(rect.GetFourth())
        });
    }
    public static DoubleQuad ParseMatrix(string str, string paramName)
    {
        MatchCollection matchCollection = Regex.Matches(str, StringTable.DecodeString(2109489072));
        // Exactly four regex matches are needed. Each must parse with double.TryParse under the
        // current culture, otherwise ThrowInvalidFormat throws.
        if (matchCollection.Count != 4)
        {
            MatrixFormatHelper.ThrowInvalidFormat(paramName);
        }
        double left;
        // An empty char array makes TrimEnd strip trailing whitespace.
        if (!double.TryParse(matchCollection[0].Value.TrimEnd(new char[0]), out left))
        {
            MatrixFormatHelper.ThrowInvalidFormat(paramName);
        }
        double top;
        if (!double.TryParse(matchCollection[1].Value.TrimEnd(new char[0]), out top))
        {
            MatrixFormatHelper.ThrowInvalidFormat(paramName);
        }
        double right;
        if (!double.TryParse(matchCollection[2].Value.TrimEnd(new char[0]), out right))
        {
            MatrixFormatHelper.ThrowInvalidFormat(paramName);
        }
        double bottom;
        if (!double.TryParse(matchCollection[3].Value.TrimEnd(new char[0]), out bottom))
        {
            MatrixFormatHelper.ThrowInvalidFormat(paramName);
        }
        // Matches are taken in order as left, top, right and bottom.
        DoubleQuad instance = new DoubleQuad(left, top, right, bottom);
        return instance;
    }
    private static string FormatNumber(double v)
    {
        // The cast truncates. 3.0 becomes 3, matches, and takes the integer format, while 2.5
        // becomes 2, differs, and takes the floating format.
        int num = (int)v;
        if (EqualityHelper.IsNearlyEqual(v, (double)num))
        {
            return num.ToString(StringTable.DecodeString(2109489978));
        }
        return v.ToString(StringTable.DecodeString(2109492837));
    }
    private static void ThrowInvalidFormat(string paramName)
    {
        if (paramName == null)
        {
            // A null name is replaced so that the message still formats with an argument.
            paramName = string.Empty;
        }
        MatrixFormatHelper.ThrowFormattedException(KnownCodes.OneCode, new object[]
        {
            paramName
        });
    }
}
