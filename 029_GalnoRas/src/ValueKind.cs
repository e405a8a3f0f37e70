/*
 * Encodes each of 42 kinds in one byte: two flag bits on top and a one-based index in the low six
 * bits. The type offers name lookup, parsing, equality and normalization. The Kind fields, Names
 * and Types line up by position, so KindN sits at position N − 1 in both arrays. GetName and
 * TryParse stay consistent only while that holds. Normalize maps each kind with the primary flag
 * to one without it through PasswordGroup. The default value 0 is a "none" kind with no name.
 */
using System;
using System.Linq;
using System.Collections.Generic;

internal struct ValueKind : IEquatable<ValueKind>
{
    private readonly byte _value;

    /// <summary>
    /// Static initializers run in declaration order. These fields must stay above PasswordGroup and
    /// Types, which copy their values; moved below those tables, they would be copied while still
    /// zero.
    /// </summary>
    public static readonly ValueKind Kind1 = new ValueKind(false, false, 1);
    public static readonly ValueKind Kind2 = new ValueKind(false, true, 2);
    public static readonly ValueKind Kind3 = new ValueKind(false, true, 3);
    public static readonly ValueKind Kind4 = new ValueKind(false, false, 4);
    public static readonly ValueKind Kind5 = new ValueKind(false, false, 5);
    public static readonly ValueKind Kind6 = new ValueKind(false, true, 6);
    public static readonly ValueKind Kind7 = new ValueKind(false, false, 7);
    public static readonly ValueKind Kind8 = new ValueKind(false, true, 8);
    public static readonly ValueKind Kind9 = new ValueKind(false, false, 9);
    public static readonly ValueKind Kind10 = new ValueKind(false, true, 10);
    public static readonly ValueKind Kind11 = new ValueKind(false, true, 11);
    public static readonly ValueKind Kind12 = new ValueKind(false, false, 12);
    public static readonly ValueKind Kind13 = new ValueKind(false, true, 13);
    public static readonly ValueKind Kind14 = new ValueKind(false, true, 14);
    public static readonly ValueKind Kind15 = new ValueKind(false, false, 15);
    public static readonly ValueKind Kind16 = new ValueKind(false, true, 16);
    public static readonly ValueKind Kind17 = new ValueKind(false, false, 17);
    public static readonly ValueKind Kind18 = new ValueKind(false, true, 18);
    public static readonly ValueKind Kind19 = new ValueKind(false, true, 19);
    /// <summary>
    /// Kinds 20 to 42 are exactly the ones with the primary flag set, and each of them is a key in
    /// PasswordGroup.
    /// </summary>
    public static readonly ValueKind Kind20 = new ValueKind(true, false, 20);
    public static readonly ValueKind Kind21 = new ValueKind(true, false, 21);
    public static readonly ValueKind Kind22 = new ValueKind(true, false, 22);
    public static readonly ValueKind Kind23 = new ValueKind(true, false, 23);
    public static readonly ValueKind Kind24 = new ValueKind(true, false, 24);
    public static readonly ValueKind Kind25 = new ValueKind(true, false, 25);
    public static readonly ValueKind Kind26 = new ValueKind(true, true, 26);
    public static readonly ValueKind Kind27 = new ValueKind(true, false, 27);
    public static readonly ValueKind Kind28 = new ValueKind(true, false, 28);
    public static readonly ValueKind Kind29 = new ValueKind(true, true, 29);
    public static readonly ValueKind Kind30 = new ValueKind(true, false, 30);
    public static readonly ValueKind Kind31 = new ValueKind(true, true, 31);
    public static readonly ValueKind Kind32 = new ValueKind(true, false, 32);
    public static readonly ValueKind Kind33 = new ValueKind(true, true, 33);
    public static readonly ValueKind Kind34 = new ValueKind(true, false, 34);
    public static readonly ValueKind Kind35 = new ValueKind(true, false, 35);
    public static readonly ValueKind Kind36 = new ValueKind(true, false, 36);
    public static readonly ValueKind Kind37 = new ValueKind(true, false, 37);
    public static readonly ValueKind Kind38 = new ValueKind(true, false, 38);
    public static readonly ValueKind Kind39 = new ValueKind(true, false, 39);
    public static readonly ValueKind Kind40 = new ValueKind(true, false, 40);
    public static readonly ValueKind Kind41 = new ValueKind(true, false, 41);
    public static readonly ValueKind Kind42 = new ValueKind(true, true, 42);

    /// <summary>
    /// Every target is kind 4, 5, 7, 8 or 11, none of which has the primary flag, so Normalize
    /// needs only one lookup. Each pair also keeps the secondary flag: Kind26 and Kind42
    /// (secondary) map to Kind8 (secondary), and Kind20 (no secondary) maps to Kind4. A duplicate
    /// key would make this initializer throw while the type is being initialized.
    /// </summary>
    private static readonly Dictionary<ValueKind, ValueKind> PasswordGroup = new Dictionary<ValueKind, ValueKind>
    {
        { Kind20, Kind4 },
        { Kind21, Kind7 },
        { Kind22, Kind7 },
        { Kind23, Kind7 },
        { Kind24, Kind5 },
        { Kind25, Kind5 },
        { Kind26, Kind8 },
        { Kind27, Kind4 },
        { Kind28, Kind7 },
        { Kind29, Kind11 },
        { Kind30, Kind7 },
        { Kind31, Kind8 },
        { Kind32, Kind7 },
        { Kind33, Kind8 },
        { Kind34, Kind7 },
        { Kind35, Kind4 },
        { Kind36, Kind5 },
        { Kind37, Kind4 },
        { Kind38, Kind4 },
        { Kind39, Kind4 },
        { Kind40, Kind7 },
        { Kind41, Kind4 },
        { Kind42, Kind8 }
    };

    private static readonly string[] Names =
    {
        StringTable.Lookup(678487395), StringTable.Lookup(678487409), StringTable.Lookup(678487387), StringTable.Lookup(678487210), StringTable.Lookup(678487231), StringTable.Lookup(678487182), StringTable.Lookup(678487197), StringTable.Lookup(678487272), StringTable.Lookup(678487295), StringTable.Lookup(678487243), StringTable.Lookup(678487259), StringTable.Lookup(678487252), StringTable.Lookup(678487076), StringTable.Lookup(678487048), StringTable.Lookup(678487065), StringTable.Lookup(678487062), StringTable.Lookup(678487143), StringTable.Lookup(678487156), StringTable.Lookup(678487133), StringTable.Lookup(678493091), StringTable.Lookup(678493104), StringTable.Lookup(678493060), StringTable.Lookup(678493161), StringTable.Lookup(678493176), StringTable.Lookup(678493122), StringTable.Lookup(678493143), StringTable.Lookup(678492965), StringTable.Lookup(678492936), StringTable.Lookup(678492946), StringTable.Lookup(678493048), StringTable.Lookup(678492995), StringTable.Lookup(678493020), StringTable.Lookup(678492841), StringTable.Lookup(678492858), StringTable.Lookup(678492810), StringTable.Lookup(678492819), StringTable.Lookup(678492898), StringTable.Lookup(678492916), StringTable.Lookup(678492892), StringTable.Lookup(678492705), StringTable.Lookup(678492732), StringTable.Lookup(678492674)
    };

    private static readonly ValueKind[] Types = 
    {
        Kind1, Kind2, Kind3, Kind4, Kind5, Kind6, Kind7, Kind8, Kind9, Kind10, Kind11, Kind12, Kind13, Kind14, Kind15, Kind16, Kind17, Kind18, Kind19, Kind20, Kind21, Kind22, Kind23, Kind24, Kind25, Kind26, Kind27, Kind28, Kind29, Kind30, Kind31, Kind32, Kind33, Kind34, Kind35, Kind36, Kind37, Kind38, Kind39, Kind40, Kind41, Kind42
    };

    /// <summary>
    /// Bit 7 holds the primary flag, bit 6 the secondary flag, and bits 0–5 the value. The value
    /// must stay within 63, or it spills into the flag bits. Example: Kind26 (true, true, 26) gives
    /// 128 + 64 + 26 = 218, and Kind4 (false, false, 4) gives 4.
    /// </summary>
    private ValueKind(bool hasPrimary, bool hasSecondary, byte value)
    {
        var hasPrimaryFlag = (byte)(hasPrimary ? 1 : 0);
        var hasSecondaryFlag = (byte)(hasSecondary ? 1 : 0);
        var flags = (byte)((hasPrimaryFlag << 7) | (hasSecondaryFlag << 6));
        _value = (byte)(flags | value);
    }

    public bool IsNone()
    {
        return _value == 0;
    }

    /// <summary>
    /// Gets a value indicating whether the primary flag is set.
    /// </summary>
    public bool HasPrimary()
    {
        // A byte shifted right by 7 leaves only bit 7: 218 >> 7 is 1, and 4 >> 7 is 0.
        return (_value >> 7) == 1;
    }

    /// <summary>
    /// Gets a value indicating whether the secondary flag is set.
    /// </summary>
    public bool HasSecondary()
    {
        // The mask drops the primary bit: 218 >> 6 is 3, and 3 & 1 is 1.
        return ((_value >> 6) & 1) == 1;
    }

    private byte GetIndex()
    {
        // 0x3F keeps the low six bits, so 218 gives back 26.
        return (byte)(_value & 0x3F);
    }

    public string GetName()
    {
        if (IsNone()) throw new InvalidOperationException(StringTable.Lookup(678492689));
        // The index is one-based, so Kind26 reads Names[25]. Only the default value has index 0,
        // and it is rejected above.
        return Names[GetIndex() - 1];
    }

    public bool Equals(ValueKind other)
    {
        // Equality compares the whole byte, flags included. GetHashCode hashes the same byte, so
        // equal kinds hash alike.
        return _value == other._value;
    }

    public override bool Equals(object obj)
    {
        // A boxed value of any other type makes the nullable cast yield null, so Equals returns
        // false rather than throwing.
        ValueKind? other = obj as ValueKind?;
        return other.HasValue && Equals(other.Value);
    }

    /// <summary>
    /// Checks wether two values are equal.
    /// </summary>
    /// <param name="x">First value.</param>
    /// <param name="y">Second value.</param>
    public static bool operator ==(ValueKind x, ValueKind y)
    {
        return x.Equals(y);
    }

    /// <summary>
    /// Checks wether two values are not equal.
    /// </summary>
    /// <param name="x">First value.</param>
    /// <param name="y">Second value.</param>
    public static bool operator !=(ValueKind x, ValueKind y)
    {
        return !x.Equals(y);
    }

    /// <summary>
    /// Gets a hash code of the current value.
    /// </summary>
    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    /// <summary>
    /// Gets a string representation of the current value.
    /// </summary>
    public override string ToString()
    {
        return GetName();
    }

    /// <summary>
    /// Gets the main kind for a kind with the primary flag.
    /// </summary>
    /// <param name="kind">Given kind</param>
    internal static ValueKind Normalize(ValueKind kind)
    {
       // Kinds without the primary flag, including the default, come back unchanged. Kind29
       // becomes Kind11, and Kind11 stays Kind11.
       return kind.HasPrimary() ? PasswordGroup[kind] : kind;
    }

    public static bool TryParse(string s, out ValueKind result)
    {
        if (string.IsNullOrWhiteSpace(s))
        {
            result = default(ValueKind);
            return false;
        }

        // Names are compared ordinally, ignoring case, and the first match returns the kind at the
        // same position in Types. Unknown names give false with the default kind, as null or
        // whitespace input does above.
        for (int i = 0; i < Names.Length; i++)
        {
            var name = Names[i];
            if (string.Equals(s, name, StringComparison.OrdinalIgnoreCase))
            {
                result = Types[i];
                return true;
            }
        }

        result = default(ValueKind);
        return false;
    }
}
