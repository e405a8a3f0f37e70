/*
 * Sorts integer language identifiers into script and region groups by casting them to LanguageId
 * and matching them against fixed case lists, plus one check of the current culture name. The
 * broader tests build on narrower ones: IsChinese joins the simplified and traditional checks, and
 * IsEastAsian joins the CJK and Korean checks. Any int that matches no listed case, including a
 * number with no LanguageId member, yields false. The two IsLatinLanguage overloads hold very
 * different lists, so the argument's static type decides which answer a caller gets. A small
 * parameter attribute carrying one boolean sits alongside.
 */
using System;
using System.Diagnostics;
using System.Linq;

internal sealed class LanguageTests
{
    /// <summary>
    /// The type holds no state and every member is static, so this constructor does no work and
    /// callers never need an instance to run any of the tests.
    /// </summary>
    public LanguageTests()
    {
    }

    /// <summary>
    /// Narrow Latin test, chosen by overload resolution whenever the argument is typed as int: true
    /// only for the identifiers listed below. Ids such as LanguageId.Italian or LanguageId.Dutch
    /// are absent here and return false, although the LanguageId overload further down returns true
    /// for both. Passing (int)someLanguageId and passing someLanguageId can therefore give
    /// different results.
    /// </summary>
    internal static bool IsLatinLanguage(int d)
    {
        // Casting any int to an enum always succeeds in C#, so no range check is needed or done; a
        // number with no named member simply matches no case label and falls through to the false
        // return.
        LanguageId e = (LanguageId)d;
        switch (e)
        {
            case LanguageId.Catalan:
            case LanguageId.Czech:
            case LanguageId.Danish:
            case LanguageId.German:
            case LanguageId.English:
            case LanguageId.Spanish:
            case LanguageId.Finnish:
            case LanguageId.French:
            case LanguageId.Polish:
            case LanguageId.Portuguese:
            case LanguageId.Albanian:
            case LanguageId.Swedish:
            case LanguageId.Latvian:
            case LanguageId.Lithuanian:
            case LanguageId.Afrikaans:
            case LanguageId.CatalanCatalan:
            case LanguageId.CzechCzechRepublic:
            case LanguageId.DanishDenmark:
            case LanguageId.GermanGermany:
            case LanguageId.EnglishUS:
            case LanguageId.SpanishSpainTraditionalSort:
            case LanguageId.FinnishFinland:
            case LanguageId.FrenchFrance:
            case LanguageId.PolishPoland:
            case LanguageId.PortugueseBrazil:
            case LanguageId.AlbanianAlbania:
            case LanguageId.SwedishSweden:
            case LanguageId.LatvianLatvia:
            case LanguageId.LithuanianLithuania:
            case LanguageId.Xhosa:
            case LanguageId.Zulu:
            case LanguageId.AfrikaansSouthAfrica:
            case LanguageId.LuxembougishLuxemburg:
            case LanguageId.Igbo:
            case LanguageId.Latin:
            case LanguageId.Breton:
            case LanguageId.Alsatian:
            case LanguageId.GermanSwitzerland:
            case LanguageId.EnglishUK:
            case LanguageId.SpanishMexico:
            case LanguageId.FrenchBelgium:
            case LanguageId.PortuguesePortugal:
            case LanguageId.SwedishFinland:
            case LanguageId.GermanAustria:
            case LanguageId.EnglishAustralia:
            case LanguageId.SpanishSpainModernSort:
            case LanguageId.FrenchCanada:
            case LanguageId.GermanLuxembourg:
            case LanguageId.EnglishCanada:
            case LanguageId.SpanishGuatemala:
            case LanguageId.FrenchSwitzerland:
            case LanguageId.GermanLiechtenstein:
            case LanguageId.EnglishNewZealand:
            case LanguageId.SpanishCostaRica:
            case LanguageId.FrenchLuxembourg:
            case LanguageId.BosnianLatin:
            case LanguageId.EnglishIreland:
            case LanguageId.SpanishPanama:
            case LanguageId.FrenchMonaco:
            case LanguageId.EnglishSouthAfrica:
            case LanguageId.SpanishDominicanRepublic:
            case LanguageId.FrenchWestIndies:
            case LanguageId.EnglishJamaica:
            case LanguageId.SpanishVenezuela:
            case LanguageId.FrenchReunion:
            case LanguageId.EnglishCaribbean:
            case LanguageId.SpanishColombia:
            case LanguageId.FrenchCongo:
            case LanguageId.EnglishBelize:
            case LanguageId.SpanishPeru:
            case LanguageId.FrenchSenegal:
            case LanguageId.EnglishTrinidadAndTobago:
            case LanguageId.SpanishArgentina:
            case LanguageId.FrenchCameroon:
            case LanguageId.EnglishZimbabwe:
            case LanguageId.SpanishEcuador:
            case LanguageId.FrenchCoteDIvoire:
            case LanguageId.EnglishPhilippines:
            case LanguageId.SpanishChile:
            case LanguageId.FrenchMali:
            case LanguageId.EnglishIndonesia:
            case LanguageId.SpanishUruguay:
            case LanguageId.FrenchMorocco:
            case LanguageId.EnglishHongKong:
            case LanguageId.SpanishParaguay:
            case LanguageId.FrenchHaiti:
            case LanguageId.EnglishIndia:
            case LanguageId.SpanishBolivia:
            case LanguageId.EnglishMalaysia:
            case LanguageId.SpanishElSalvador:
            case LanguageId.EnglishSingapore:
            case LanguageId.SpanishHonduras:
            case LanguageId.SpanishNicaragua:
            case LanguageId.SpanishPuertoRico:
                {
                    // Every listed case shares this one true result through stacked labels, so
                    // adding a language to the group only means adding another case label above
                    // this block.
                    return true;
                }
        }

        // Reached for every value not listed above, including zero, negative numbers and numbers
        // with no LanguageId member.
        return false;
    }

    /// <summary>
    /// True only when the culture name from CultureLookup is exactly equal to one looked-up string.
    /// C# string == compares ordinally and case-sensitively, so a name that differs only in letter
    /// case, or has extra characters, returns false.
    /// </summary>
    internal static bool IsDefaultCulture()
    {
        string e = CultureLookup.GetCultureName();
        return e == StringTable2.Lookup(-2076873430);
    }

    /// <summary>
    /// Same cast-and-match pattern as the int IsLatinLanguage: the listed neutral and regional
    /// identifiers return true and everything else returns false. Several of these ids, such as
    /// Russian, Croatian and Ukrainian, also appear in the LanguageId overload of IsLatinLanguage,
    /// so one id can pass both tests and callers must not treat the groups as exclusive.
    /// </summary>
    internal static bool IsCyrillicLanguage(int d)
    {
        LanguageId e = (LanguageId)d;
        switch (e)
        {
            case LanguageId.Bulgarian:
            case LanguageId.Russian:
            case LanguageId.Croatian:
            case LanguageId.Ukrainian:
            case LanguageId.Belarusian:
            case LanguageId.Macedonian:
            case LanguageId.Kazakh:
            case LanguageId.Kyrgyz:
            case LanguageId.BulgarianBulgaria:
            case LanguageId.RussianRussia:
            case LanguageId.CroatianCroatia:
            case LanguageId.UkrainianUkraine:
            case LanguageId.BelarusianBelarus:
            case LanguageId.MacedonianFYROM:
            case LanguageId.KazakhKazakhstan:
            case LanguageId.KyrgyzKyrgyzstan:
            case LanguageId.RussianMoldova:
            case LanguageId.SerbianCyrillicSerbiaAndMontenegro:
            case LanguageId.CroatianBozniaAndHerzegovina:
            case LanguageId.SerbianCyrillicBosniaAndHerzegovina:
            case LanguageId.BosnianCyrillic:
            case LanguageId.Serbian:
                {
                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Compares two raw numbers directly instead of enum members, so the result depends only on the
    /// int value: 2052 or 4100 returns true, while any other value, for example 2053 or 0, returns
    /// false.
    /// </summary>
    internal static bool IsSimplifiedChinese(int d)
    {
        return (d == 2052 || d == 4100 ? true : false);
    }

    /// <summary>
    /// Only three named identifiers count as traditional; any other value returns false. IsChinese
    /// calls this only after the simplified check has failed.
    /// </summary>
    internal static bool IsTraditionalChinese(int d)
    {
        LanguageId e = (LanguageId)d;
        switch (e)
        {
            case LanguageId.ChineseTaiwan:
            case LanguageId.ChineseHongKong:
            case LanguageId.ChineseMacao:
                {
                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Accepts both the neutral Japanese id and the Japan-specific one; any other value, including
    /// unnamed numbers, returns false.
    /// </summary>
    internal static bool IsJapanese(int d)
    {
        LanguageId e = (LanguageId)d;
        if (e == LanguageId.Japanese || e == LanguageId.JapaneseJapan)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tries the simplified test first and falls back to the traditional list only when it fails,
    /// so the result is true when either test holds and false for every other value, such as a
    /// Japanese id.
    /// </summary>
    internal static bool IsChinese(int d)
    {
        if (LanguageTests.IsSimplifiedChinese(d))
        {
            return true;
        }

        return LanguageTests.IsTraditionalChinese(d);
    }

    /// <summary>
    /// Groups the listed Japanese and Chinese identifiers in one switch. It calls neither
    /// IsJapanese nor IsChinese, so adding an id to those methods does not change this one; the
    /// list must be edited directly. Korean ids are not listed here and are added by IsEastAsian.
    /// </summary>
    internal static bool IsCjkLanguage(int d)
    {
        LanguageId e = (LanguageId)d;
        switch (e)
        {
            case LanguageId.Japanese:
            case LanguageId.ChineseTaiwan:
            case LanguageId.JapaneseJapan:
            case LanguageId.ChineseChina:
            case LanguageId.ChineseHongKong:
            case LanguageId.ChineseSingapore:
            case LanguageId.ChineseMacao:
                {
                    return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Neutral Korean and Korea-specific ids return true, anything else false; IsEastAsian relies
    /// on this to extend the CJK group.
    /// </summary>
    internal static bool IsKorean(int d)
    {
        LanguageId e = (LanguageId)d;
        if (e == LanguageId.Korean || e == LanguageId.KoreanKorea)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Union of IsCjkLanguage and IsKorean, evaluated in that order and stopping at the first true.
    /// For a Korean id the CJK switch runs first and returns false, then IsKorean returns true, so
    /// the whole call returns true.
    /// </summary>
    internal static bool IsEastAsian(int d)
    {
        if (LanguageTests.IsCjkLanguage(d))
        {
            return true;
        }

        return LanguageTests.IsKorean(d);
    }

    /// <summary>
    /// Asks ByteMask.SameByte about the value with three fixed arguments, 1, 41 and 32, in that
    /// order, and returns true as soon as one reports a match; the result is false only when all
    /// three checks fail.
    /// </summary>
    internal static bool IsComplexScript(int d)
    {
        if (ByteMask.SameByte(d, 1))
        {
            return true;
        }

        if (ByteMask.SameByte(d, 41))
        {
            return true;
        }

        return ByteMask.SameByte(d, 32);
    }

    /// <summary>
    /// Neutral Hebrew and Israel-specific ids return true, anything else false; Hebrew is not part
    /// of IsComplexScript's switch-free test here, which relies only on SameByte.
    /// </summary>
    internal static bool IsHebrew(int d)
    {
        LanguageId e = (LanguageId)d;
        if (e == LanguageId.Hebrew || e == LanguageId.HebrewIsrael)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Broad Latin test, chosen when the argument is typed as LanguageId. Besides the ids in the
    /// int overload, it accepts Arabic, Greek, Chinese, Japanese, Korean, Thai, Cyrillic and Indic
    /// entries and many more. For example, LanguageId.Arabic returns true here but false once cast
    /// to int and passed to the other overload.
    /// </summary>
    internal static bool IsLatinLanguage(LanguageId d)
    {
        switch (d)
        {
            // LanguageNotSet is listed, so an unset language counts as true in this overload.
            case LanguageId.LanguageNotSet:
            case LanguageId.Arabic:
            case LanguageId.Bulgarian:
            case LanguageId.Catalan:
            case LanguageId.ChineseSimplified:
            case LanguageId.Czech:
            case LanguageId.Danish:
            case LanguageId.German:
            case LanguageId.Greek:
            case LanguageId.English:
            case LanguageId.Spanish:
            case LanguageId.Finnish:
            case LanguageId.French:
            case LanguageId.Hebrew:
            case LanguageId.Hungarian:
            case LanguageId.Icelandic:
            case LanguageId.Italian:
            case LanguageId.Japanese:
            case LanguageId.Korean:
            case LanguageId.Dutch:
            case LanguageId.Norwegian:
            case LanguageId.Polish:
            case LanguageId.Portuguese:
            case LanguageId.Romanian:
            case LanguageId.Russian:
            case LanguageId.Croatian:
            case LanguageId.Slovak:
            case LanguageId.Albanian:
            case LanguageId.Swedish:
            case LanguageId.Thai:
            case LanguageId.Turkish:
            case LanguageId.Urdu:
            case LanguageId.Indonesian:
            case LanguageId.Ukrainian:
            case LanguageId.Belarusian:
            case LanguageId.Slovenian:
            case LanguageId.Estonian:
            case LanguageId.Latvian:
            case LanguageId.Lithuanian:
            case LanguageId.Persian:
            case LanguageId.Vietnamese:
            case LanguageId.Armenian:
            case LanguageId.Azeri:
            case LanguageId.Basque:
            case LanguageId.Macedonian:
            case LanguageId.Afrikaans:
            case LanguageId.Georgian:
            case LanguageId.Faeroese:
            case LanguageId.Hindi:
            case LanguageId.Malay:
            case LanguageId.Kazakh:
            case LanguageId.Kyrgyz:
            case LanguageId.Kiswahili:
            case LanguageId.Uzbek:
            case LanguageId.Tatar:
            case LanguageId.Punjabi:
            case LanguageId.Gujarati:
            case LanguageId.Tamil:
            case LanguageId.Telugu:
            case LanguageId.Kannada:
            case LanguageId.Marathi:
            case LanguageId.Sanskrit:
            case LanguageId.Mongolian:
            case LanguageId.Galician:
            case LanguageId.Konkani:
            case LanguageId.Syriac:
            case LanguageId.Divehi:
            // InvariantCulture and NoProof are listed as well, so neutral or proofing-off settings
            // also return true here.
            case LanguageId.InvariantCulture:
            case LanguageId.NoProof:
            case LanguageId.ArabicSaudiArabia:
            case LanguageId.BulgarianBulgaria:
            case LanguageId.CatalanCatalan:
            case LanguageId.ChineseTaiwan:
            case LanguageId.CzechCzechRepublic:
            case LanguageId.DanishDenmark:
            case LanguageId.GermanGermany:
            case LanguageId.GreekGreece:
            case LanguageId.EnglishUS:
            case LanguageId.SpanishSpainTraditionalSort:
            case LanguageId.FinnishFinland:
            case LanguageId.FrenchFrance:
            case LanguageId.HebrewIsrael:
            case LanguageId.HungarianHungary:
            case LanguageId.IcelandicIceland:
            case LanguageId.ItalianItaly:
            case LanguageId.JapaneseJapan:
            case LanguageId.KoreanKorea:
            case LanguageId.DutchNetherlands:
            case LanguageId.NorwegianBokmal:
            case LanguageId.PolishPoland:
            case LanguageId.PortugueseBrazil:
            case LanguageId.RomanshSwitzerland:
            case LanguageId.RomanianRomania:
            case LanguageId.RussianRussia:
            case LanguageId.CroatianCroatia:
            case LanguageId.SlovakSlovakia:
            case LanguageId.AlbanianAlbania:
            case LanguageId.SwedishSweden:
            case LanguageId.ThaiThailand:
            case LanguageId.TurkishTurkey:
            case LanguageId.UrduPakistan:
            case LanguageId.IndonesianIndonesia:
            case LanguageId.UkrainianUkraine:
            case LanguageId.BelarusianBelarus:
            case LanguageId.SlovenianSlovenia:
            case LanguageId.EstonianEstonia:
            case LanguageId.LatvianLatvia:
            case LanguageId.LithuanianLithuania:
            case LanguageId.Tajik:
            case LanguageId.PersianIran:
            case LanguageId.VietnameseVietnam:
            case LanguageId.ArmenianArmenia:
            case LanguageId.AzeriLatin:
            case LanguageId.BasqueBasque:
            case LanguageId.Sorbian:
            case LanguageId.MacedonianFYROM:
            case LanguageId.Sutu:
            case LanguageId.Tsonga:
            case LanguageId.Tswana:
            case LanguageId.Venda:
            case LanguageId.Xhosa:
            case LanguageId.Zulu:
            case LanguageId.AfrikaansSouthAfrica:
            case LanguageId.GeorgianGeorgia:
            case LanguageId.FaeroeseFaroeIslands:
            case LanguageId.HindiIndia:
            case LanguageId.Maltese:
            case LanguageId.SamiNorthernNorway:
            case LanguageId.GaelicScotland:
            case LanguageId.Yiddish:
            case LanguageId.MalayMalaysia:
            case LanguageId.KazakhKazakhstan:
            case LanguageId.KyrgyzKyrgyzstan:
            case LanguageId.KiswahiliKenya:
            case LanguageId.Turkmen:
            case LanguageId.UzbekLatin:
            case LanguageId.TatarRussia:
            case LanguageId.Bengali:
            case LanguageId.PunjabiIndia:
            case LanguageId.GujaratiIndia:
            case LanguageId.Oriya:
            case LanguageId.TamilIndia:
            case LanguageId.TeluguIndia:
            case LanguageId.KannadaIndia:
            case LanguageId.Malayalam:
            case LanguageId.Assamese:
            case LanguageId.MarathiIndia:
            case LanguageId.SanskritIndia:
            case LanguageId.MongolianCyrillic:
            case LanguageId.TibetanChina:
            case LanguageId.Welsh:
            case LanguageId.Khmer:
            case LanguageId.Lao:
            case LanguageId.Burmese:
            case LanguageId.GalicianGalician:
            case LanguageId.KonkaniIndia:
            case LanguageId.Manipuri:
            case LanguageId.SindhiDevanagaric:
            case LanguageId.SyriacSyria:
            case LanguageId.Sinhalese:
            case LanguageId.Cherokee:
            case LanguageId.Inuktitut:
            case LanguageId.Amharic:
            case LanguageId.Tamazight:
            case LanguageId.KashmiriArabic:
            case LanguageId.Nepali:
            case LanguageId.FrisianNetherlands:
            case LanguageId.Pashto:
            case LanguageId.Filipino:
            case LanguageId.DivehiMaldives:
            case LanguageId.Edo:
            case LanguageId.Fulfulde:
            case LanguageId.Hausa:
            case LanguageId.Ibibio:
            case LanguageId.Yoruba:
            case LanguageId.QuechuaBolivia:
            case LanguageId.Sepedi:
            case LanguageId.LuxembougishLuxemburg:
            case LanguageId.Igbo:
            case LanguageId.Kanuri:
            case LanguageId.Oromo:
            case LanguageId.TigrignaEthiopia:
            case LanguageId.Guarani:
            case LanguageId.Hawaiian:
            case LanguageId.Latin:
            case LanguageId.Somali:
            case LanguageId.Yi:
            case LanguageId.Papiamentu:
            case LanguageId.MapudungunChile:
            case LanguageId.MohawkMohawk:
            case LanguageId.Breton:
            case LanguageId.Maori:
            case LanguageId.Alsatian:
            case LanguageId.ArabicIraq:
            case LanguageId.ChineseChina:
            case LanguageId.GermanSwitzerland:
            case LanguageId.EnglishUK:
            case LanguageId.SpanishMexico:
            case LanguageId.FrenchBelgium:
            case LanguageId.ItalianSwitzerland:
            case LanguageId.DutchBelgium:
            case LanguageId.NorwegianNynorsk:
            case LanguageId.PortuguesePortugal:
            case LanguageId.RomanianMoldova:
            case LanguageId.RussianMoldova:
            case LanguageId.SerbianLatinSerbiaAndMontenegro:
            case LanguageId.SwedishFinland:
            case LanguageId.UrduIndian:
            case LanguageId.AzeriCyrillic:
            case LanguageId.SamiNothernSweden:
            case LanguageId.IrishIreland:
            case LanguageId.MalayBruneiDarussalam:
            case LanguageId.UzbekCyrillic:
            case LanguageId.BengaliBangladesh:
            case LanguageId.PunjabiPakistan:
            case LanguageId.MongolianMongolian:
            case LanguageId.TibetanButan:
            case LanguageId.Sindhi:
            case LanguageId.InuktitutLatinCanada:
            case LanguageId.TamazightLatin:
            case LanguageId.Kashmiri:
            case LanguageId.NepaliIndia:
            case LanguageId.QuechuaEcuador:
            case LanguageId.TigrignaEritrea:
            case LanguageId.ArabicEgypt:
            case LanguageId.ChineseHongKong:
            case LanguageId.GermanAustria:
            case LanguageId.EnglishAustralia:
            case LanguageId.SpanishSpainModernSort:
            case LanguageId.FrenchCanada:
            case LanguageId.SerbianCyrillicSerbiaAndMontenegro:
            case LanguageId.SamiNorthernFinland:
            case LanguageId.QuechuaPeru:
            case LanguageId.ArabicLibya:
            case LanguageId.ChineseSingapore:
            case LanguageId.GermanLuxembourg:
            case LanguageId.EnglishCanada:
            case LanguageId.SpanishGuatemala:
            case LanguageId.FrenchSwitzerland:
            case LanguageId.CroatianBozniaAndHerzegovina:
            case LanguageId.SamiLuleNorway:
            case LanguageId.ArabicAlgeria:
            case LanguageId.ChineseMacao:
            case LanguageId.GermanLiechtenstein:
            case LanguageId.EnglishNewZealand:
            case LanguageId.SpanishCostaRica:
            case LanguageId.FrenchLuxembourg:
            case LanguageId.BosnianLatin:
            case LanguageId.SamiLuleSweden:
            case LanguageId.ArabicMorocco:
            case LanguageId.EnglishIreland:
            case LanguageId.SpanishPanama:
            case LanguageId.FrenchMonaco:
            case LanguageId.SerbianLatinBosniaAndHerzegovina:
            case LanguageId.SamiSouthernNorway:
            case LanguageId.ArabicTunisia:
            case LanguageId.EnglishSouthAfrica:
            case LanguageId.SpanishDominicanRepublic:
            case LanguageId.FrenchWestIndies:
            case LanguageId.SerbianCyrillicBosniaAndHerzegovina:
            case LanguageId.SamiSouthernSweden:
            case LanguageId.ArabicOman:
            case LanguageId.EnglishJamaica:
            case LanguageId.SpanishVenezuela:
            case LanguageId.FrenchReunion:
            case LanguageId.BosnianCyrillic:
            case LanguageId.SamiSkoltFinland:
            case LanguageId.ArabicYemen:
            case LanguageId.EnglishCaribbean:
            case LanguageId.SpanishColombia:
            case LanguageId.FrenchCongo:
            case LanguageId.SerbianLatin:
            case LanguageId.SamiInariFinland:
            case LanguageId.ArabicSyria:
            case LanguageId.EnglishBelize:
            case LanguageId.SpanishPeru:
            case LanguageId.FrenchSenegal:
            case LanguageId.ArabicJordan:
            case LanguageId.EnglishTrinidadAndTobago:
            case LanguageId.SpanishArgentina:
            case LanguageId.FrenchCameroon:
            case LanguageId.ArabicLebanon:
            case LanguageId.EnglishZimbabwe:
            case LanguageId.SpanishEcuador:
            case LanguageId.FrenchCoteDIvoire:
            case LanguageId.ArabicKuwait:
            case LanguageId.EnglishPhilippines:
            case LanguageId.SpanishChile:
            case LanguageId.FrenchMali:
            case LanguageId.ArabicUAE:
            case LanguageId.EnglishIndonesia:
            case LanguageId.SpanishUruguay:
            case LanguageId.FrenchMorocco:
            case LanguageId.ArabicBahrain:
            case LanguageId.EnglishHongKong:
            case LanguageId.SpanishParaguay:
            case LanguageId.FrenchHaiti:
            case LanguageId.ArabicQatar:
            case LanguageId.EnglishIndia:
            case LanguageId.SpanishBolivia:
            case LanguageId.EnglishMalaysia:
            case LanguageId.SpanishElSalvador:
            case LanguageId.EnglishSingapore:
            case LanguageId.SpanishHonduras:
            case LanguageId.SpanishNicaragua:
            case LanguageId.SpanishPuertoRico:
            case LanguageId.ChineseTraditional:
            case LanguageId.Serbian:
                {
                    return true;
                }
        }

        // Only ids missing from the long list above reach this line, including any number cast to
        // LanguageId that has no named member.
        return false;
    }
}

/// <summary>
/// Can be applied only to parameters, and with Inherited set to false it is not reported for
/// overriding members when reflection asks for inherited attributes.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute6 : Attribute
{
    /// <summary>
    /// Hidden from debugger variable windows, so the stored value is read through GetFlag rather
    /// than seen on inspection.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool flag;

    /// <summary>
    /// Stores the single boolean given where the attribute is applied, for example
    /// [ParameterFlagAttribute6(true)]; the field is readonly, so it cannot change after
    /// construction.
    /// </summary>
    public ParameterFlagAttribute6(bool d)
    {
        flag = d;
    }

    public bool GetFlag()
    {
        return flag;
    }
}
