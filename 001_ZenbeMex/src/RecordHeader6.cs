/*
 * Parses a header byte block into a primary string, a secondary string and an integer version,
 * first reshaping the split fields according to the block kind. A null block, an unknown kind, too
 * few legacy fields or a wrong first field leaves IsValid false.
 */
using System.Collections.Specialized;

internal sealed class RecordHeader6
{
    private readonly bool mIsValid;
    private readonly string mPrimary;
    private readonly string mSecondary;
    private readonly int mVersion;

    internal RecordHeader6(byte[] data)
    {
        mIsValid = false;
        if (data == null)
            return;

        StringCollection parts = ByteTransform.SplitFields(data);
        BlockKind3 kind = ByteTransform.GetKind(data);

        if (kind == BlockKind3.Legacy)
        {
            if (parts.Count <= 4)
                return;

            // Legacy blocks keep a character in field 3; its code is formatted into text in that
            // field and field 4 is dropped.
            char code = parts[3][0];
            parts[3] = string.Format(StringTable.GetString(1247108350), (int)code);
            parts.RemoveAt(4);
        }
        else if (kind == BlockKind3.Extended)
        {
            if (parts.Count == 5 || parts.Count == 3)
            {
                // Five or three fields lose one by joining fields 1 and 2; with five fields, field
                // 3 then becomes the secondary and field 4 the version.
                parts[1] = parts[1] + parts[2];
                parts.RemoveAt(2);
            }
        }
        else
        {
            return;
        }

        // An empty field list passes this check and ends up valid with every value unset.
        if (parts.Count > 0 && parts[0] != StringTable.GetString(1247142145))
            return;

        if (parts.Count > 1)
            mPrimary = parts[1];

        if (parts.Count > 2)
            mSecondary = parts[2];

        if (parts.Count > 3)
            mVersion = FormatHelper.ParseIntInvariant(parts[3]);

        mIsValid = true;
    }

    internal bool IsValid()
    {
        return mIsValid;
    }

    internal string GetPrimary()
    {
        return mPrimary;
    }

    internal string GetSecondary()
    {
        return mSecondary;
    }

    internal int GetVersion()
    {
        return mVersion;
    }
}
