/*
 * Classifies and names integer codes grouped into ranges: primary 1–41, extended 256–260, special
 * 512–514, marker codes (508–511 and 65024–65279) and the two codes 65281 and 65282. Name lookups
 * return null outside their range, and GetDisplayName combines them with fixed names for selected
 * codes and a default name. The other methods map codes to fixed numbers or test range membership;
 * every member is static and reads only the two name tables.
 */
using ZenbeMex;
namespace ZenbeMex
{
    internal abstract class SymbolCodes
    {
        protected SymbolCodes()
        {
        }
        /// <summary>
        /// Indexed by code minus 1: its 41 entries cover primary codes 1 to 41, with code 1 reading
        /// index 0.
        /// </summary>
        private static readonly string[] primaryNames = new string[] {
            StringTable.GetString(1246098243),
            StringTable.GetString(1246098227),
            StringTable.GetString(1246098211),
            StringTable.GetString(1246098195),
            StringTable.GetString(1246098179),
            StringTable.GetString(1246098163),
            StringTable.GetString(1246098147),
            StringTable.GetString(1246098131),
            StringTable.GetString(1246098115),
            StringTable.GetString(1246098099),
            StringTable.GetString(1246098083),
            StringTable.GetString(1246098067),
            StringTable.GetString(1246098051),
            StringTable.GetString(1246098035),
            StringTable.GetString(1246100531),
            StringTable.GetString(1246100515),
            StringTable.GetString(1246100499),
            StringTable.GetString(1246100483),
            StringTable.GetString(1246098419),
            StringTable.GetString(1246098403),
            StringTable.GetString(1246098387),
            StringTable.GetString(1246098371),
            StringTable.GetString(1246098355),
            StringTable.GetString(1246098339),
            StringTable.GetString(1246098323),
            StringTable.GetString(1246091906),
            StringTable.GetString(1246091818),
            StringTable.GetString(1246091782),
            StringTable.GetString(1246109630),
            StringTable.GetString(1246109609),
            StringTable.GetString(1246091906),
            StringTable.GetString(1246091818),
            StringTable.GetString(1246091782),
            StringTable.GetString(1245994871),
            StringTable.GetString(1245992986),
            StringTable.GetString(1245995001),
            StringTable.GetString(1245994968),
            StringTable.GetString(1245994719),
            StringTable.GetString(1245994673),
            StringTable.GetString(1245994635),
            StringTable.GetString(1245985251)
        };
        /// <summary>
        /// Indexed by code minus 256 for extended codes 256 to 260.
        /// </summary>
        private static readonly string[] extendedNames = new string[] {
            StringTable.GetString(1246216087),
            StringTable.GetString(1246216071),
            StringTable.GetString(1246216055),
            StringTable.GetString(1246216039),
            StringTable.GetString(1246216023)
        };
        /// <summary>
        /// Checks run in order and the first match decides: codes 23, 24, 25, 29, 30 and all
        /// extended codes give true; other primary codes give the typed flag for 31, 32, 33 and 41
        /// and its negation otherwise; special codes give the flag; 65281–65282 give its negation;
        /// anything else is true only in the marker range. Example: code 5 in a typed context gives
        /// false, code 31 gives true.
        /// </summary>
        public static bool ResolveTypedFlag(int code, ZenbeMex.CharContext context)
        {
            if (code == 23 || code == 24 || code == 25 || code == 29 || code == 30)
            {
                return true;
            }
            if (IsExtendedRange(code))
            {
                return true;
            }
            // The context is examined only after the unconditional cases, so those never reach
            // IsTypedContext.
            bool typed = ZenbeMex.BinaryIO.IsTypedContext(context);
            if (IsPrimaryRange(code))
            {
                if (code == 31 || code == 32 || code == 33 || code == 41)
                {
                    return typed;
                }
                return !typed;
            }
            if (IsSpecialRange(code))
            {
                return typed;
            }
            if (code >= 65281 && code <= 65282)
            {
                return !typed;
            }
            return IsMarkerRange(code);
        }
        /// <summary>
        /// Maps each primary code to a fixed number and returns 0 for every other code, including
        /// extended and special ones; several codes share a result, e.g. 15, 16 and 17 all give
        /// 160.
        /// </summary>
        public static int GetLegacyCode(int code)
        {
            switch (code)
            {
                case 15:
                case 16:
                case 17:
                    return 160;
                case 1:
                case 2:
                case 3:
                    return 163;
                case 18:
                case 19:
                    return 192;
                case 4:
                case 5:
                    return 193;
                case 20:
                case 21:
                    return 224;
                case 6:
                case 7:
                    return 233;
                case 8:
                    return 239;
                case 29:
                    return 252;
                case 22:
                case 23:
                case 26:
                case 31:
                case 34:
                case 35:
                case 36:
                case 37:
                case 41:
                    return 256;
                case 9:
                case 10:
                    return 283;
                case 24:
                case 27:
                case 32:
                    return 384;
                case 11:
                case 12:
                    return 409;
                case 30:
                    return 446;
                case 28:
                case 33:
                case 38:
                case 39:
                case 40:
                    return 512;
                case 25:
                    return 521;
                case 13:
                case 14:
                    return 571;
                default:
                    return 0;
            }
        }
        public static string GetPrimaryName(int code)
        {
            if (IsPrimaryRange(code))
            {
                // IsPrimaryRange limits code to 1–41, which maps onto indexes 0–40 of the 41-entry
                // table.
                return primaryNames[code - 1];
            }
            return null;
        }
        /// <summary>
        /// Maps extended codes 256–260 to fixed values rising to 8192 for 260; any other code gives
        /// 0.
        /// </summary>
        public static int GetExtendedValue(int code)
        {
            switch (code)
            {
                case 256:
                    return 2048;
                case 257:
                    return 3072;
                case 258:
                    return 4096;
                case 259:
                    return 6144;
                case 260:
                    return 8192;
                default:
                    return 0;
            }
        }
        public static string GetExtendedName(int code)
        {
            if (IsExtendedRange(code))
            {
                return extendedNames[code - 256];
            }
            return null;
        }
        public static string GetSpecialName(int code)
        {
            switch (code)
            {
                case 512:
                    return StringTable.GetString(1246147017);
                case 513:
                    return StringTable.GetString(1246147000);
                case 514:
                    return StringTable.GetString(1246146991);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Returns the same 571 that GetLegacyCode gives for codes 13 and 14.
        /// </summary>
        public static int GetFallbackCode()
        {
            return 571;
        }
        public static int GetAlternateFallbackCode()
        {
            return 571;
        }
        /// <summary>
        /// Equals the value GetExtendedValue returns for code 260.
        /// </summary>
        public static int GetMaxExtendedCode()
        {
            return 8192;
        }
        /// <summary>
        /// Equals the value GetLegacyCode returns for code 25.
        /// </summary>
        public static int GetLastPrimaryCode()
        {
            return 521;
        }
        /// <summary>
        /// Marker codes are checked first and all share one name; codes 29–41, 512–514 and
        /// 65281–65282 then get fixed names that take precedence over the tables, and any other
        /// code falls back to FindAnyName and finally to a default name.
        /// </summary>
        public static string GetDisplayName(int code)
        {
            if (IsMarkerRange(code))
            {
                return StringTable.GetString(1247230172);
            }
            switch (code)
            {
                case 29:
                    return StringTable.GetString(1246216007);
                case 30:
                    return StringTable.GetString(1246215986);
                case 31:
                    return StringTable.GetString(1246215983);
                case 32:
                    return StringTable.GetString(1246215956);
                case 33:
                    return StringTable.GetString(1246215921);
                case 34:
                    return StringTable.GetString(1246215902);
                case 35:
                    return StringTable.GetString(1246215881);
                case 36:
                    return StringTable.GetString(1246215876);
                case 37:
                    return StringTable.GetString(1246215863);
                case 38:
                    return StringTable.GetString(1246215842);
                case 39:
                    return StringTable.GetString(1246215837);
                case 40:
                    return StringTable.GetString(1246215816);
                case 41:
                    return StringTable.GetString(1246215803);
                case 512:
                    return StringTable.GetString(1246215796);
                case 513:
                    return StringTable.GetString(1246215781);
                case 514:
                    return StringTable.GetString(1246215766);
                case 65281:
                    return StringTable.GetString(1246215750);
                case 65282:
                    return StringTable.GetString(1246215704);
                default:
                    {
                        string name = FindAnyName(code);
                        if (name != null)
                        {
                            return name;
                        }
                        return StringTable.GetString(1247414067);
                    }
            }
        }
        /// <summary>
        /// Tries primary, extended and special names in turn; the ranges do not overlap, so at most
        /// one can match, and a code outside all three gives null.
        /// </summary>
        public static string FindAnyName(int code)
        {
            string primary = GetPrimaryName(code);
            if (primary != null)
            {
                return primary;
            }
            string extended = GetExtendedName(code);
            if (extended != null)
            {
                return extended;
            }
            string special = GetSpecialName(code);
            if (special != null)
            {
                return special;
            }
            return null;
        }
        /// <summary>
        /// Concatenates the display name, a fixed string, the decimal code and another fixed
        /// string.
        /// </summary>
        public static string FormatLabel(int code)
        {
            return GetDisplayName(code) + StringTable.GetString(1247083904) + code.ToString() + StringTable.GetString(1247083896);
        }
        /// <summary>
        /// Leading and trailing codes split the primary range between 14 and 15, and each also
        /// takes one of 65282 and 65281.
        /// </summary>
        public static bool IsLeadingCode(int code)
        {
            return (code >= 1 && code <= 14) || code == 65282;
        }
        public static bool IsExtendedBlock(int code)
        {
            // Masks off the low 8 bits, so any code from 256 to 511 matches: 300 & 0xFFFFFF00 is
            // 256 and gives true, while 512 stays 512 and gives false.
            return (((((uint)code)) & 4294967040u) == 256u);
        }
        public static bool IsTrailingCode(int code)
        {
            return (code >= 15 && code <= 41) || code == 65281;
        }
        public static bool IsMarkerRange(int code)
        {
            // Shifting right by 2 gives 127 for 508–511, and shifting by 8 gives 254 for
            // 65024–65279; for example 509 >> 2 = 127.
            return (code >> 2) == 127 || (code >> 8) == 254;
        }
        public static bool IsAnyKnownCode(int code)
        {
            // True for each range this class handles: primary, extended, special, marker and
            // 65281–65282.
            return IsKnownCode(code) || IsMarkerRange(code) || (code >= 65281 && code <= 65282);
        }
        public static bool IsPrimaryCode(int code)
        {
            return IsPrimaryRange(code);
        }
        /// <summary>
        /// Primary codes except 29 and 30, which IsHeaderCode singles out.
        /// </summary>
        public static bool IsPrimaryNonHeader(int code)
        {
            return IsPrimaryRange(code) && !IsHeaderCode(code);
        }
        public static bool IsHeaderCode(int code)
        {
            return code >= 29 && code <= 30;
        }
        public static bool IsPrimaryRange(int code)
        {
            return code >= 1 && code <= 41;
        }
        public static bool IsExtendedRange(int code)
        {
            return code >= 256 && code <= 260;
        }
        public static bool IsKnownCode(int code)
        {
            return IsPrimaryRange(code) || IsExtendedRange(code) || IsSpecialRange(code);
        }
        /// <summary>
        /// Lists exactly 512, 513 and 514, the same codes GetSpecialName names.
        /// </summary>
        public static bool IsSpecialRange(int code)
        {
            switch (code)
            {
                case 512:
                case 513:
                case 514:
                    return true;
                default:
                    return false;
            }
        }
    }
}
