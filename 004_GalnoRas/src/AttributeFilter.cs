/*
 * Filters paths by file attributes. ParseFlags turns a letter string such as "HR" into a stored
 * attribute mask. Matches then checks a file's attributes, or a scope's, against that mask. Every
 * flag in the mask must be set on the item, and extra flags on the item are ignored. Any Operator
 * other than EqualTo inverts the result. FlagsText and ToString turn the mask back into letters,
 * always in the fixed order H, S, R, A, L, I.
 */
using System.IO;

internal sealed class AttributeFilter : SelectorBase
{
    /// <summary>
    /// Mask of required attributes, set by ParseFlags; only the six lettered bits are ever tested.
    /// </summary>
    private FileAttributes _attributes;

    internal FileSelector2.ComparisonOperator Operator;

    /// <summary>
    /// Output order is fixed, whatever the input order was: parsing "rh" yields "HR". The result is
    /// an empty string when none of the six bits are set.
    /// </summary>
    internal string FlagsText()
    {
        string text = "";
        if ((_attributes & FileAttributes.Hidden) != 0)
        {
            text += "H";
        }

        if ((_attributes & FileAttributes.System) != 0)
        {
            text += "S";
        }

        if ((_attributes & FileAttributes.ReadOnly) != 0)
        {
            text += "R";
        }

        if ((_attributes & FileAttributes.Archive) != 0)
        {
            text += "A";
        }

        if ((_attributes & FileAttributes.ReparsePoint) != 0)
        {
            text += "L";
        }

        if ((_attributes & FileAttributes.NotContentIndexed) != 0)
        {
            text += "I";
        }

        return text;
    }

    internal void ParseFlags(string value)
    {
        // Starting from Normal rather than zero does no harm, because Normal is not one of the six
        // bits that matching and FlagsText test.
        _attributes = FileAttributes.Normal;
        // Upper-casing makes the letters case-insensitive, so "h" and "H" both set Hidden.
        string text = value.ToUpper();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            switch (c)
            {
                case 'S':
                    // A repeated letter, for example "SS", throws an ArgumentException naming that
                    // letter instead of being ignored.
                    if ((_attributes & FileAttributes.System) != 0)
                    {
                        throw new System.ArgumentException(string.Format("Repeated flag. ({0})", c), "value");
                    }

                    _attributes |= FileAttributes.System;
                    break;
                case 'H':
                    if ((_attributes & FileAttributes.Hidden) != 0)
                    {
                        throw new System.ArgumentException(string.Format("Repeated flag. ({0})", c), "value");
                    }

                    _attributes |= FileAttributes.Hidden;
                    break;
                case 'R':
                    if ((_attributes & FileAttributes.ReadOnly) != 0)
                    {
                        throw new System.ArgumentException(string.Format("Repeated flag. ({0})", c), "value");
                    }

                    _attributes |= FileAttributes.ReadOnly;
                    break;
                case 'A':
                    if ((_attributes & FileAttributes.Archive) != 0)
                    {
                        throw new System.ArgumentException(string.Format("Repeated flag. ({0})", c), "value");
                    }

                    _attributes |= FileAttributes.Archive;
                    break;
                case 'I':
                    if ((_attributes & FileAttributes.NotContentIndexed) != 0)
                    {
                        throw new System.ArgumentException(string.Format("Repeated flag. ({0})", c), "value");
                    }

                    _attributes |= FileAttributes.NotContentIndexed;
                    break;
                case 'L':
                    if ((_attributes & FileAttributes.ReparsePoint) != 0)
                    {
                        throw new System.ArgumentException(string.Format("Repeated flag. ({0})", c), "value");
                    }

                    _attributes |= FileAttributes.ReparsePoint;
                    break;
                // Any other character, including spaces and commas, throws with the whole input as
                // the message. An empty string sets no flags, so every file then matches under
                // EqualTo.
                default:
                    throw new System.ArgumentException(value);
            }
        }
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("attributes ");
        stringBuilder.Append(EnumHelper.GetDescription(Operator)).Append(' ').Append(FlagsText());
        return stringBuilder.ToString();
    }

    /// <summary>
    /// A flag that is not required always passes; a required flag must also be set on the item.
    /// Example: with mask Hidden and an item that is only ReadOnly, the Hidden test fails and
    /// returns false.
    /// </summary>
    private bool MatchesFlag(FileAttributes attributes, FileAttributes flag)
    {
        bool result = false;
        if ((_attributes & flag) == flag)
        {
            result = (attributes & flag) == flag;
        }
        else
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Directories are never tested against the mask. They match only when Operator is not EqualTo.
    /// </summary>
    internal override bool Matches(string path)
    {
        if (Directory.Exists(path))
        {
            return Operator != FileSelector2.ComparisonOperator.EqualTo;
        }

        FileAttributes fileAttributes = File.GetAttributes(path);
        return MatchesAttributes(fileAttributes);
    }

    /// <summary>
    /// The six flags are checked in turn, and checking stops at the first required flag that is
    /// missing. Example: mask "HR" and a file that is Hidden, ReadOnly and Archive gives true under
    /// EqualTo, and false under any other operator.
    /// </summary>
    private bool MatchesAttributes(FileAttributes attributes)
    {
        bool flag = MatchesFlag(attributes, FileAttributes.Hidden);
        if (flag)
        {
            flag = MatchesFlag(attributes, FileAttributes.System);
        }

        if (flag)
        {
            flag = MatchesFlag(attributes, FileAttributes.ReadOnly);
        }

        if (flag)
        {
            flag = MatchesFlag(attributes, FileAttributes.Archive);
        }

        if (flag)
        {
            flag = MatchesFlag(attributes, FileAttributes.NotContentIndexed);
        }

        if (flag)
        {
            flag = MatchesFlag(attributes, FileAttributes.ReparsePoint);
        }

        // Every operator except EqualTo is treated as a plain negation of the flag test.
        if (Operator != FileSelector2.ComparisonOperator.EqualTo)
        {
            flag = !flag;
        }

        return flag;
    }

    /// <summary>
    /// Applies the same mask test to the attributes that arcx returns; the directory rule used for
    /// paths is not applied here.
    /// </summary>
    internal override bool Matches(ChangeScope scope)
    {
        FileAttributes fileAttributes = scope.arcx();
        return MatchesAttributes(fileAttributes);
    }
}
