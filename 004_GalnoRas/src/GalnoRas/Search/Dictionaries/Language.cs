using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Language.
    /// </summary>
    internal enum Language
    {
        /// <summary>
        /// Undefined language.
        /// </summary>
        Undefined,
        /// <summary>
        /// Albanian language.
        /// </summary>
        Albanian,
        /// <summary>
        /// Arabic language.
        /// </summary>
        Arabic,
        /// <summary>
        /// Armenian language.
        /// </summary>
        Armenian,
        /// <summary>
        /// Assamese language.
        /// </summary>
        Assamese,
        /// <summary>
        /// Azeri language.
        /// </summary>
        Azeri,
        /// <summary>
        /// Bashkir language.
        /// </summary>
        Bashkir,
        /// <summary>
        /// Belarusian language.
        /// </summary>
        Belarusian,
        /// <summary>
        /// Bengali language.
        /// </summary>
        Bengali,
        /// <summary>
        /// Bosnian language.
        /// </summary>
        Bosnian,
        /// <summary>
        /// Bulgarian language.
        /// </summary>
        Bulgarian,
        /// <summary>
        /// Chinese language.
        /// </summary>
        Chinese,
        /// <summary>
        /// Croatian language.
        /// </summary>
        Croatian,
        /// <summary>
        /// Czech language.
        /// </summary>
        Czech,
        /// <summary>
        /// Danish language.
        /// </summary>
        Danish,
        /// <summary>
        /// Divehi language.
        /// </summary>
        Divehi,
        /// <summary>
        /// Dutch language.
        /// </summary>
        Dutch,
        /// <summary>
        /// English language.
        /// </summary>
        English,
        /// <summary>
        /// Estonian language.
        /// </summary>
        Estonian,
        /// <summary>
        /// Faroese language.
        /// </summary>
        Faroese,
        /// <summary>
        /// Finnish language.
        /// </summary>
        Finnish,
        /// <summary>
        /// French language.
        /// </summary>
        French,
        /// <summary>
        /// Georgian language.
        /// </summary>
        Georgian,
        /// <summary>
        /// German language.
        /// </summary>
        German,
        /// <summary>
        /// Greek language.
        /// </summary>
        Greek,
        /// <summary>
        /// Greenlandic language.
        /// </summary>
        Greenlandic,
        /// <summary>
        /// Gujarati language.
        /// </summary>
        Gujarati,
        /// <summary>
        /// Hausa language.
        /// </summary>
        Hausa,
        /// <summary>
        /// Hebrew language.
        /// </summary>
        Hebrew,
        /// <summary>
        /// Hindi language.
        /// </summary>
        Hindi,
        /// <summary>
        /// Hungarian language.
        /// </summary>
        Hungarian,
        /// <summary>
        /// Icelandic language.
        /// </summary>
        Icelandic,
        /// <summary>
        /// Igbo language.
        /// </summary>
        Igbo,
        /// <summary>
        /// Inuktitut language.
        /// </summary>
        Inuktitut,
        /// <summary>
        /// Italian language.
        /// </summary>
        Italian,
        /// <summary>
        /// Japanese language.
        /// </summary>
        Japanese,
        /// <summary>
        /// Kannada language.
        /// </summary>
        Kannada,
        /// <summary>
        /// Kazakh language.
        /// </summary>
        Kazakh,
        /// <summary>
        /// Khmer language.
        /// </summary>
        Khmer,
        /// <summary>
        /// Korean language.
        /// </summary>
        Korean,
        /// <summary>
        /// Kyrgyz language.
        /// </summary>
        Kyrgyz,
        /// <summary>
        /// Lao language.
        /// </summary>
        Lao,
        /// <summary>
        /// Latvian language.
        /// </summary>
        Latvian,
        /// <summary>
        /// Lithuanian language.
        /// </summary>
        Lithuanian,
        /// <summary>
        /// Luxembourgish language.
        /// </summary>
        Luxembourgish,
        /// <summary>
        /// Macedonian language.
        /// </summary>
        Macedonian,
        /// <summary>
        /// Malayalam language.
        /// </summary>
        Malayalam,
        /// <summary>
        /// Maltese language.
        /// </summary>
        Maltese,
        /// <summary>
        /// Maori language.
        /// </summary>
        Maori,
        /// <summary>
        /// Marathi language.
        /// </summary>
        Marathi,
        /// <summary>
        /// Mongolian language.
        /// </summary>
        Mongolian,
        /// <summary>
        /// Nepali language.
        /// </summary>
        Nepali,
        /// <summary>
        /// Norwegian language.
        /// </summary>
        Norwegian,
        /// <summary>
        /// Oriya language.
        /// </summary>
        Oriya,
        /// <summary>
        /// Pashto language.
        /// </summary>
        Pashto,
        /// <summary>
        /// Persian language.
        /// </summary>
        Persian,
        /// <summary>
        /// Polish language.
        /// </summary>
        Polish,
        /// <summary>
        /// Portuguese language.
        /// </summary>
        Portuguese,
        /// <summary>
        /// Punjabi language.
        /// </summary>
        Punjabi,
        /// <summary>
        /// Romanian language.
        /// </summary>
        Romanian,
        /// <summary>
        /// Russian language.
        /// </summary>
        Russian,
        /// <summary>
        /// Sami language.
        /// </summary>
        Sami,
        /// <summary>
        /// Serbian language.
        /// </summary>
        Serbian,
        /// <summary>
        /// SesothoSaLeboa language.
        /// </summary>
        SesothoSaLeboa,
        /// <summary>
        /// Setswana language.
        /// </summary>
        Setswana,
        /// <summary>
        /// Sinhala language.
        /// </summary>
        Sinhala,
        /// <summary>
        /// Slovak language.
        /// </summary>
        Slovak,
        /// <summary>
        /// Slovenian language.
        /// </summary>
        Slovenian,
        /// <summary>
        /// Spanish language.
        /// </summary>
        Spanish,
        /// <summary>
        /// Swedish language.
        /// </summary>
        Swedish,
        /// <summary>
        /// Syriac language.
        /// </summary>
        Syriac,
        /// <summary>
        /// Tajik language.
        /// </summary>
        Tajik,
        /// <summary>
        /// Tamil language.
        /// </summary>
        Tamil,
        /// <summary>
        /// Tatar language.
        /// </summary>
        Tatar,
        /// <summary>
        /// Telugu language.
        /// </summary>
        Telugu,
        /// <summary>
        /// Thai language.
        /// </summary>
        Thai,
        /// <summary>
        /// Tibetan language.
        /// </summary>
        Tibetan,
        /// <summary>
        /// Turkish language.
        /// </summary>
        Turkish,
        /// <summary>
        /// Turkmen language.
        /// </summary>
        Turkmen,
        /// <summary>
        /// Ukrainian language.
        /// </summary>
        Ukrainian,
        /// <summary>
        /// UpperSorbian language.
        /// </summary>
        UpperSorbian,
        /// <summary>
        /// Urdu language.
        /// </summary>
        Urdu,
        /// <summary>
        /// Uyghur language.
        /// </summary>
        Uyghur,
        /// <summary>
        /// Uzbek language.
        /// </summary>
        Uzbek,
        /// <summary>
        /// Vietnamese language.
        /// </summary>
        Vietnamese,
        /// <summary>
        /// Welsh language.
        /// </summary>
        Welsh,
        /// <summary>
        /// Wolof language.
        /// </summary>
        Wolof,
        /// <summary>
        /// Yakut language.
        /// </summary>
        Yakut,
        /// <summary>
        /// Yoruba language.
        /// </summary>
        Yoruba
    }
}
