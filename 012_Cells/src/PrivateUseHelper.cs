/*
 * Static helpers for names and character codes. They check a name for marker substrings, rename a
 * few exact names, and move codes between their plain values and a block inside the Unicode
 * Private Use Area.
 */
using System;

internal sealed class PrivateUseHelper
{
    /// <summary>
    /// True when name contains any of four pooled substrings. A null name throws, because IndexOf
    /// is called on it.
    /// </summary>
    public static bool HasMarker(string name)
    {
        if (0 <= name.IndexOf(StringPool.Lookup(-187852745)) || 0 <= name.IndexOf(StringPool.Lookup(-187852742)) || 0 <= name.IndexOf(StringPool.Lookup(-187822436)) || 0 <= name.IndexOf(StringPool.Lookup(-187852789)))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps five exact names to replacements, two of which share a result. The comparison is exact
    /// and case-sensitive, and any other name comes back unchanged.
    /// </summary>
    public static string NormalizeName(string name)
    {
        if (name == StringPool.Lookup(-187852776))
        {
            return StringPool.Lookup(-187699756);
        }
        else
        {
            if (name == StringPool.Lookup(-187852563))
            {
                return StringPool.Lookup(-187825993);
            }
            else
            {
                if (name == StringPool.Lookup(-187852557))
                {
                    return StringPool.Lookup(-187825993);
                }
                else
                {
                    if (name == StringPool.Lookup(-187707890))
                    {
                        return StringPool.Lookup(-187852608);
                    }
                    else
                    {
                        if (name == StringPool.Lookup(-187852635))
                        {
                            return StringPool.Lookup(-187852629);
                        }
                        else
                        {
                            return name;
                        }
                    }
                }
            }
        }
    }
    public static int FromPrivateUse(int code)
    {
        if (PrivateUseHelper.IsPrivateUse(code))
        {
            return code - 61440;
        }
        return code;
    }
    /// <summary>
    /// The range runs from 0xF020 to 0xF0FF inclusive, which is codes 32 to 255 shifted by 0xF000.
    /// </summary>
    public static bool IsPrivateUse(int code)
    {
        if (code >= 61472 && code <= 61695)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Adds 61440 unless the code is already in range, so 65 becomes 61505 and FromPrivateUse turns
    /// it back into 65. The round trip holds only for 32 to 255: 10 becomes 61450, which lies
    /// outside the range and so comes back unchanged.
    /// </summary>
    public static int ToPrivateUse(int code)
    {
        if (PrivateUseHelper.IsPrivateUse(code))
        {
            return code;
        }
        return code + 61440;
    }
}
