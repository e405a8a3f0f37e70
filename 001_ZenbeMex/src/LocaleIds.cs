/*
 * Turns a culture name into a locale id in three steps, taking the first that succeeds. First the
 * name is tried as a number, then it is looked up as a culture, and otherwise the current
 * culture's id is used. A null or empty name skips the numeric step.
 */
using System.Globalization;

internal static class LocaleIds
    {
        internal static int GetLocaleId(string cultureName)
        {
            OptionalInt lcid = TryParseLocaleId(cultureName);
            if (lcid.HasValue())
            {
                return lcid.GetValue();
            }

            System.Globalization.CultureInfo cultureInfo = CultureLookup.FindCulture(cultureName);

            // A culture reporting id 4096 is not used, so the call falls through to the current
            // culture.
            if (cultureInfo != null && cultureInfo.LCID != 4096)
            {
                return cultureInfo.LCID;
            }

            return GetCurrentLocaleId(); 
        }

        private static OptionalInt TryParseLocaleId(string cultureName)
        {
            if (string.IsNullOrEmpty(cultureName))
            {
                return OptionalInt.Empty;
            }

            OptionalInt lcid = NumberFormatter3.TryParseInt(cultureName);

            if (!lcid.HasValue())
            {
                return OptionalInt.Empty; 
            }

            // Negative numbers are rejected before the remainder, so the modulo never sees a
            // negative value.
            if (lcid.GetValue() < 0)
            {
                return OptionalInt.Empty;
            }

            // Only the low 16 bits are kept. For example, "132105" gives 132105 % 65536 = 1033,
            // while 65536 gives 0 and is rejected below.
            int integerPart = lcid.GetValue() % 65536;

            if (integerPart == 0)
            {
                return OptionalInt.Empty;
            }

            return LocaleFactory.FromLocaleId(integerPart);	
        }

        internal static int GetCurrentLocaleId()
        {
            return CultureLookup.GetCurrentCulture().LCID;
        }
    }
