/*
 * Produces sequential names from two counters that both start at 1. NextPlainName and NextAltName
 * share the main counter, so calling one and then the other gives numbers 1 and 2 with different
 * names appended. NextNamed and NextEmptyName share the subordinate counter. Each name is a
 * string-table prefix, then the number formatted by NumberFormatter4.dddl with 4, then a separator
 * and the name when one is given.
 */
using System;
using System.Text;

/// <summary>
/// This classes is not thread safe.
/// </summary>
internal sealed class NameSequencer
{
    internal NameSequencer(ZenbeMex.SaveFormat saveFormat)
    {
        SetSaveFormat(saveFormat);
        mMainPage = 1;
        mOtherPages = 1;
    }

    internal string NextPlainName()
    {
        return Helper(mMainPage++, StringTable.cgza(1247103875));
    }

    internal string NextAltName()
    {
        return Helper(mMainPage++, StringTable.cgza(1247036592));
    }

    internal string NextNamed(string secondParam)
    {
        return GenerateSubordinateName(mOtherPages++, secondParam);
    }

    internal string NextEmptyName()
    {
        return GenerateSubordinateName(mOtherPages++, String.Empty);
    }

    private static string Helper(int number, string name)
    {
        return Helper(StringTable.cgza(1247788922), number, name);
    }

    /// <summary>
    /// For Mobi, the subordinate name is only FormatHelper.FormatLongFixed of the number, with no
    /// prefix and the name ignored.
    /// </summary>
    private string GenerateSubordinateName(int number, string name)
    {
        if (GetSaveFormat() == ZenbeMex.SaveFormat.Mobi)
            return FormatHelper.FormatLongFixed(number);

        return Helper(StringTable.cgza(1247788950), number, name);
    }

    private static string Helper(string prefix, int number, string name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(prefix);
        builder.Append(NumberFormatter4.dddl((long)number, 4));

        // The separator is added only when StringHelper.dwlf holds for the name, so NextEmptyName
        // never gets one.
        if (StringHelper.dwlf(name))
        {
            builder.Append(StringTable.cgza(1247788437));
            builder.Append(name);
        }

        return builder.ToString();
    }

    #region Save format

    internal ZenbeMex.SaveFormat GetSaveFormat()
    {
        return mFormat;
    }

    private void SetSaveFormat(ZenbeMex.SaveFormat value)
    {
        mFormat = value;
    }
    #endregion

    #region Fields

    // The format of the document defined by the input parameter in the constructor.
    private ZenbeMex.SaveFormat mFormat;
    // Counter of the main names.
    private int mMainPage;
    // Counter of the subordinate names.
    private int mOtherPages;
    #endregion
}
