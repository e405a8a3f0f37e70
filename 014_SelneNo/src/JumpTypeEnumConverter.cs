/*
 * Converts GarmenixJumpType values to and from strings taken from the string table. Parsing
 * upper-cases the input with the invariant culture, then uses its length and, where two values
 * share a length, its first letter to pick the single table string it is compared against.
 * Formatting maps each known value to its own table entry. Both directions reject anything they
 * don't recognize with ArgumentException.
 */
using Aspose.Rendering;
using System;

internal sealed class JumpTypeEnumConverter : EnumSerializerRegistry
{
    public JumpTypeEnumConverter()
    {
    }

    /// <summary>
    /// No numeric or partial forms are tried; only whole-string equality after upper-casing returns
    /// a value.
    /// </summary>
    protected override Enum ParseEnum(string value)
    {
        // Invariant upper-casing keeps parsing independent of the current culture; the later
        // comparisons use string ==, which is exact ordinal equality.
        string upper = value.ToUpperInvariant();
        if (upper != null)
        {
            int length = upper.Length;
            // Lengths 7 and 8 each cover two values, so the first letter splits them; every other
            // handled length maps to one value. Input of a handled length and letter that still
            // differs from the table string falls through to the exception.
            switch (length)
            {
                case 6:
                    if (upper == StringTable.GetString(1522549418))
                    {
                        return GarmenixJumpType.NoJump;
                    }
                    break;

                case 7:
                    switch (upper[0])
                    {
                        case 'E':
                            if (upper == StringTable.GetString(1522564406))
                            {
                                return GarmenixJumpType.EndShow;
                            }
                            break;

                        case 'P':
                            if (upper == StringTable.GetString(1522564388))
                            {
                                return GarmenixJumpType.PageNum;
                            }
                            break;
                    }
                    break;

                case 8:
                    switch (upper[0])
                    {
                        case 'L':
                            if (upper == StringTable.GetString(1522549390))
                            {
                                return GarmenixJumpType.LastPage;
                            }
                            break;

                        case 'N':
                            if (upper == StringTable.GetString(1522549401))
                            {
                                return GarmenixJumpType.NextPage;
                            }
                            break;
                    }
                    break;

                case 9:
                    if (upper == StringTable.GetString(1522564456))
                    {
                        return GarmenixJumpType.FirstPage;
                    }
                    break;

                case 12:
                    if (upper == StringTable.GetString(1522564479))
                    {
                        return GarmenixJumpType.PreviousPage;
                    }
                    break;

                case 15:
                    if (upper == StringTable.GetString(1522564440))
                    {
                        return GarmenixJumpType.LastSlideViewed;
                    }
                    break;
            }
        }
        // Reached for any unmatched input, including an empty string.
        throw new ArgumentException();
    }

    protected override string FormatEnum(Enum value)
    {
        switch ((GarmenixJumpType)value)
        {
            case GarmenixJumpType.NoJump:
                return StringTable.GetString(1522564394);

            case GarmenixJumpType.NextPage:
                return StringTable.GetString(1522924656);

            case GarmenixJumpType.PreviousPage:
                return StringTable.GetString(1522924616);

            case GarmenixJumpType.FirstPage:
                return StringTable.GetString(1522925033);

            case GarmenixJumpType.LastPage:
                return StringTable.GetString(1522924964);

            case GarmenixJumpType.LastSlideViewed:
                return StringTable.GetString(1522564377);

            case GarmenixJumpType.EndShow:
                return StringTable.GetString(1522564599);

            case GarmenixJumpType.PageNum:
                return StringTable.GetString(1522564581);
        }
        // Values outside the eight listed members throw ArgumentException.
        throw new ArgumentException();
    }
}
