/*
 * Turns positive whole numbers into text built from lookup tables of StringTable strings: two
 * 14-step cyclic name tables, a per-digit spelling, and numeral words made of unit, tens, digit
 * and place-suffix names. Every method returns a fixed StringTable string for numbers below 1, and
 * ToNumeralWords returns an empty string from 10,000,000 upward.
 */
using System.Collections.Generic;
using System.Text;

internal static class NumberWordConverter {
    private static readonly string[] FirstCycleNames = new[] {
        StringTable.cgza(1247116690), StringTable.cgza(1247116681), StringTable.cgza(1247116672), StringTable.cgza(1247116671), StringTable.cgza(1247116662), StringTable.cgza(1247116653),
        StringTable.cgza(1247116644), StringTable.cgza(1247116627), StringTable.cgza(1247116618), StringTable.cgza(1247116609), StringTable.cgza(1247116600), StringTable.cgza(1247116599),
        StringTable.cgza(1247116590), StringTable.cgza(1247116581)
    };

    private static readonly string[] DigitNames = new[] {
        StringTable.cgza(1247116572), StringTable.cgza(1247116816), StringTable.cgza(1247116815), StringTable.cgza(1247116806), StringTable.cgza(1247116797), StringTable.cgza(1247116788), StringTable.cgza(1247116771), StringTable.cgza(1247116762),
        StringTable.cgza(1247116753), StringTable.cgza(1247116744)
    };

    private static readonly string[] SecondCycleNames = new[] {
        StringTable.cgza(1247116555), StringTable.cgza(1247116546), StringTable.cgza(1247116537), StringTable.cgza(1247116528), StringTable.cgza(1247116527), StringTable.cgza(1247116518), StringTable.cgza(1247116509),
        StringTable.cgza(1247116500), StringTable.cgza(1247116483), StringTable.cgza(1247116474), StringTable.cgza(1247116465), StringTable.cgza(1247116456), StringTable.cgza(1247116455), StringTable.cgza(1247116446)
    };

    private static readonly string[] UnitNames = new[] {
        StringTable.cgza(1247116437), StringTable.cgza(1247116418), StringTable.cgza(1247116409), StringTable.cgza(1247116400), StringTable.cgza(1247116399), StringTable.cgza(1247116388), StringTable.cgza(1247116369), StringTable.cgza(1247116366),
        StringTable.cgza(1247116347)
    };

    private static readonly string[] TenNames = new[] {
        StringTable.cgza(1247116336), StringTable.cgza(1247116335), StringTable.cgza(1247116324), StringTable.cgza(1247116305), StringTable.cgza(1247116302), StringTable.cgza(1247116293), StringTable.cgza(1247114226),
        StringTable.cgza(1247114223), StringTable.cgza(1247114212)
    };

    private static readonly string[] MultiplierDigitNames = new[] {
        StringTable.cgza(1247114193), StringTable.cgza(1247114184), StringTable.cgza(1247114183), StringTable.cgza(1247116644), StringTable.cgza(1247114174), StringTable.cgza(1247114165), StringTable.cgza(1247114156),
        StringTable.cgza(1247114139), StringTable.cgza(1247114130)
    };

    private static readonly string[] PlaceSuffixes = new[] {StringTable.cgza(1247114121), StringTable.cgza(1247114112), StringTable.cgza(1247114111), StringTable.cgza(1247114102)};

    internal static string ToFirstCycleName(long number) {
        if (number < 1) return StringTable.cgza(1247081335);
        // The index wraps every 14 values: 1 maps to entry 0, 14 to entry 13 and 15 back to entry
        // 0.
        int index = (int)((number - 1) % 14);

        return FirstCycleNames[index];
    }

    internal static string ToDigitString(long number) {
        // DigitNames has ten entries, one per decimal digit 0 to 9, indexed by the digit itself.
        if (number < 1) return StringTable.cgza(1247114093);

        // Split returns digits least significant first, so the loop runs backwards. For example,
        // 305 splits into [5, 0, 3] and is emitted as DigitNames[3], DigitNames[0], DigitNames[5].
        List<int> digits = DigitSplitter.Split(number, 1);

        StringBuilder sb = new StringBuilder();

        for (int i = digits.Count - 1; i >= 0; i--) sb.Append(DigitNames[digits[i]]);

        return sb.ToString();
    }

    internal static string ToSecondCycleName(long number) {
        if (number < 1) return StringTable.cgza(1247081335);
        // Same 14-step wrap as ToFirstCycleName, over the second table.
        int index = (int)((number - 1) % 14);

        return SecondCycleNames[index];
    }

    internal static string ToNumeralWords(long number) {
        if (number < 1) return StringTable.cgza(1247081335);
        if (number >= 10000000) return string.Empty;

        // Single digits index UnitNames directly: 7 reads UnitNames[6].
        if (number < 10) return UnitNames[(int)number - 1];

        StringBuilder sb = new StringBuilder();

        // Two-digit numbers use the tens entry then the unit entry, dropping the unit for a zero:
        // 42 gives TenNames[3] then UnitNames[1], while 40 gives TenNames[3] alone.
        if (number < 100) {
            List<int> digits1 = DigitSplitter.Split(number, 1);
            sb.Append(TenNames[digits1[1] - 1]);

            if (digits1[0] > 0) sb.Append(UnitNames[digits1[0] - 1]);

            return sb.ToString();
        }

        // From 100 up, the number is split into groups and each group into digits; both lists are
        // walked from the end backwards, and each nonzero digit adds an optional digit name and a
        // place suffix.
        List<int> digits5 = DigitSplitter.Split(number, 5);

        for (int i = digits5.Count - 1; i >= 0; i--) {
            List<int> digits = DigitSplitter.Split(digits5[i], 1);
            // When there is more than one group and the group at index 0 has fewer than five
            // digits, '만' is written before it.
            if (digits5.Count > 1 && i == 0 && digits.Count < 5) sb.Append('만');

            for (int j = digits.Count - 1; j >= 0; j--) {
                int c = digits[j];
                switch (c) {
                    // Zero digits are skipped together with their place suffix.
                    case 0:
                        continue;
                    // A digit 1 writes no digit name, only its suffix, when nothing has been
                    // written yet, or in group 0 at digit positions other than 0 and 3.
                    case 1 when sb.Length <= 0 || i == 0 && j != 0 && j != 3:
                        break;
                    default:
                        sb.Append(MultiplierDigitNames[c - 1]);
                        break;
                }

                // The suffix index is j - 1 + i, so the last digit of group 0 (j = 0, i = 0) gets
                // no suffix and the next one uses PlaceSuffixes[0].
                if (j - 1 + i >= 0) sb.Append(PlaceSuffixes[j - 1 + i]);
            }
        }

        return sb.ToString();
    }
}
