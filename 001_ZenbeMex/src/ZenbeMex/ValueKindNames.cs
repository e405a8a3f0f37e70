/*
 * Maps each ValueKind case to a fixed string read from StringTable; the class holds no state and
 * GetName is static.
 */
using System;

namespace ZenbeMex
{
    /// <summary>
    /// Maps value kinds to their names.
    /// </summary>
    internal sealed class ValueKindNames
    {
        public ValueKindNames()
        {
        }

        public static string GetName(ValueKind kind)
        {
            switch (kind)
            {
                case ValueKind.First:
                    return StringTable.Get(-613064531);
                case ValueKind.Second:
                    return StringTable.Get(-613129403);
                case ValueKind.Third:
                    return StringTable.Get(-613064551);
                case ValueKind.Fourth:
                    return StringTable.Get(-613064573);
                case ValueKind.Fifth:
                    return StringTable.Get(-613064450);
                case ValueKind.Sixth:
                    return StringTable.Get(-613064470);
                case ValueKind.Seventh:
                    return StringTable.Get(-613064488);
                case ValueKind.Eighth:
                    return StringTable.Get(-612900155);
                // Any other value, such as an integer cast to ValueKind that matches no case,
                // throws ArgumentOutOfRangeException, whose parameter name also comes from
                // StringTable.
                default:
                    throw new ArgumentOutOfRangeException(StringTable.Get(-613064491));
            }
        }
    }
}
