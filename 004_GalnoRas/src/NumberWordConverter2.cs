/*
 * Spells numbers out as words in a chosen language. The language id is turned into a culture, and
 * the culture's name picks a NumberWordConverter subclass, with English as the fallback. A number
 * is split into three-digit groups. Each non-zero higher group emits its count words and a scale
 * word, and the lowest group is written last with the requested cardinal or ordinal form. The
 * converter then adds a prefix, a suffix and optional capitalization. ToWordsForCulture handles
 * amounts: the integer part becomes cardinal words, followed by a conjunction and the hundredths
 * written as digits over "/100".
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed class NumberWordConverter2
{
    private readonly NumberWordConverter converter;

    private NumberWordConverter2(NumberWordConverter converter)
    {
        this.converter = converter;
    }

    internal static string ToWordsWithOptions(long number, bool cardinal, bool capitalize, LanguageId language)
    {
        return CreateWords(number, cardinal, capitalize, language).ToString();
    }

    public static string ToWords(double value)
    {
        return ToWordsForCulture(value, LanguageId.Default);
    }

    public static string ToWordsForCulture(double value, LanguageId language)
    {
        // The cast truncates toward zero, and the remainder is scaled to hundredths and rounded.
        long integerPart = (long)value;
        int fraction = FloatComparer.RoundToInt((value - integerPart) * 100d);
        // Rounding can reach a full unit. For 12.999 the fraction rounds to 100, so the integer
        // becomes 13 and the fraction 0. For -2.999 it rounds to -100, so the integer becomes -3.
        if (fraction == 100 || fraction == -100)
        {
            integerPart += fraction / 100;
            fraction = 0;
        }
        StringBuilder builder = CreateWords(integerPart, true, false, language);
        builder.Append(' ').Append(GetConverter(language).GetConjunction()).Append(' ');
        builder.Append(NumberFormatter.Format((long)fraction));
        builder.Append("/100");
        return builder.ToString();
    }

    private static StringBuilder CreateWords(long number, bool cardinal, bool capitalize, LanguageId language)
    {
        // Each call resolves a new converter and wraps it, so no state carries over between
        // conversions.
        NumberWordConverter2 instance = new NumberWordConverter2(GetConverter(language));
        return BuildWords(number, cardinal, capitalize, instance);
    }

    private static StringBuilder BuildWords(long number, bool cardinal, bool capitalize, NumberWordConverter2 instance)
    {
        // Zero bypasses group composition and uses the converter's own zero word.
        StringBuilder builder = number == 0L
            ? new StringBuilder(instance.converter.ZeroWord(cardinal))
            : instance.ComposeWords(number, cardinal);
        // The prefix and suffix are computed from the whole number, not from any single group.
        builder.Insert(0, instance.converter.GetPrefix(number, cardinal));
        builder.Append(instance.converter.GetSuffix(number, cardinal));
        // Non-short-circuit OR: the first character is upper-cased when either the converter
        // reports IsZeroSpoken or capitalize is requested.
        if (instance.converter.IsZeroSpoken() | capitalize)
            builder[0] = char.ToUpper(builder[0]);
        return builder;
    }

    private StringBuilder ComposeWords(long number, bool cardinal)
    {
        StringBuilder builder = new StringBuilder();
        List<int> groups = RadixConverter.ToDigits(number, 3);
        // Groups are walked from the highest index down to 1, with index 0 handled after the loop.
        // For 1,000,005 the groups are [5, 0, 1]: the millions group emits words, the zero
        // thousands group is skipped, and 5 is appended last.
        for (int index = groups.Count - 1; index > 0; index--)
        {
            int group = groups[index];
            if (group != 0)
            {
                // A group equal to 1 gets no count words unless the converter is feminine, so only
                // its scale word is written.
                if (group != 1 || converter.IsFeminine())
                {
                    // hasPreceding is true when a higher non-skipped position exists above this
                    // group.
                    bool hasPreceding = index < groups.Count - 1;
                    // This matters only for a feminine converter that allows negatives: for
                    // exactly 1000 the count words are dropped and just the scale word remains.
                    if (!converter.IsNegativeAllowed() || number != 1000L)
                        AppendGroup(builder, group, true, hasPreceding, true, cardinal, groups, index);
                }
                // Every non-zero higher group gets a scale word. NeedsSeparator decides whether a
                // space goes before it.
                converter.AppendWithSpace(builder, converter.GetScaleWord(index, cardinal, group, groups), converter.NeedsSeparator(cardinal, group, groups, index));
            }
        }
        // With a zero units group, an ordinal gets its ending appended after the last scale word,
        // e.g. for 2000 the ending follows the thousands scale word.
        if (groups[0] == 0)
        {
            if (!cardinal)
                converter.AppendOrdinalEnding(builder);
        }
        else
        {
            // The units group is marked as preceded whenever any higher group exists, even one
            // that was zero and skipped.
            AppendGroup(builder, groups[0], cardinal, groups.Count > 1, false, cardinal, groups, 0);
        }
        return builder;
    }

    private void AppendGroup(StringBuilder builder, int value, bool groupCardinal, bool hasPreceding, bool scaled, bool cardinal, List<int> groups, int index)
    {
        // The group is split into hundreds and remainder, e.g. 347 gives hundreds 3 and value 47.
        int hundreds = value / 100;
        value -= 100 * hundreds;
        if (hundreds != 0)
            converter.AppendWords(builder, hundreds, groupCardinal, value != 0, hasPreceding, scaled, cardinal, groups, index);
        // Tens words are requested even for a zero remainder. They count as preceded when there
        // are hundreds or a higher group, e.g. the units group 47 of 1,047.
        converter.AppendTensWords(builder, value, hundreds, groupCardinal, hundreds != 0 | hasPreceding, scaled, cardinal, groups, index);
    }

    private static NumberWordConverter GetConverter(LanguageId language)
    {
        CultureInfo culture;
        // Any exception from resolving the culture by id falls back to
        // EmbeddedResources.GetDefaultCulture().
        try
        {
            culture = CultureInfo.GetCultureInfo((int)language);
        }
        catch
        {
            culture = EmbeddedResources.GetDefaultCulture();
        }
        return GetConverter(culture.Name);
    }

    private static NumberWordConverter GetConverter(string cultureName)
    {
        // Names must match exactly and case-sensitively. Any name not listed, including neutral
        // names such as "cs" or "pl", gets the English converter.
        switch (cultureName)
        {
            case "fr":
            case "fr-BE":
            case "fr-CA":
            case "fr-FR":
            case "fr-LU":
            case "fr-MC":
            case "fr-CH":
            case "fy-NL":
                return new FrenchNumberWords();
            case "de":
            case "de-AT":
            case "de-DE":
            case "de-LI":
            case "de-LU":
            case "de-CH":
                return new GermanNumberWords();
            case "pt":
            case "pt-BR":
            case "pt-PT":
                return new PortugueseNumberWords();
            case "es":
            case "es-AR":
            case "es-BO":
            case "es-CL":
            case "es-CO":
            case "es-CR":
            case "es-DO":
            case "es-EC":
            case "es-SV":
            case "es-GT":
            case "es-HN":
            case "es-MX":
            case "es-NI":
            case "es-PA":
            case "es-PY":
            case "es-PE":
            case "es-PR":
            case "es-ES":
            case "es-ES_tradnl":
            case "es-US":
            case "es-UY":
            case "es-VE":
                return new SpanishNumberWords();
            case "nl":
            case "nl-NL":
            case "nl-BE":
                return new DutchNumberWords();
            case "cs-CZ":
                return new CzechNumberWords();
            case "hr-HR":
                return new CroatianNumberWords();
            case "pl-PL":
                return new PolishNumberWords();
            case "ro-RO":
                return new RomanianNumberWords();
            case "eu-ES":
                return new BasqueNumberWords();
            default:
                return new EnglishNumberWords();
        }
    }
}
