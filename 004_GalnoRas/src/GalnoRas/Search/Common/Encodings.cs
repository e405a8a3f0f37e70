using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Provides a collection of encoding names.
    /// </summary>
    [ComVisible(false)]
    public static class Encodings
    {
        /// <summary>IBM037 encoding.</summary>
        public const string IBM037 = "IBM037";
        /// <summary>IBM437 encoding.</summary>
        public const string IBM437 = "IBM437";
        /// <summary>IBM500 encoding.</summary>
        public const string IBM500 = "IBM500";
        /// <summary>ASMO-708 encoding.</summary>
        public const string ASMO_708 = "ASMO-708";
        /// <summary>DOS-720 encoding.</summary>
        public const string DOS_720 = "DOS-720";
        /// <summary>ibm737 encoding.</summary>
        public const string ibm737 = "ibm737";
        /// <summary>ibm775 encoding.</summary>
        public const string ibm775 = "ibm775";
        /// <summary>ibm850 encoding.</summary>
        public const string ibm850 = "ibm850";
        /// <summary>ibm852 encoding.</summary>
        public const string ibm852 = "ibm852";
        /// <summary>IBM855 encoding.</summary>
        public const string IBM855 = "IBM855";
        /// <summary>ibm857 encoding.</summary>
        public const string ibm857 = "ibm857";
        /// <summary>IBM00858 encoding.</summary>
        public const string IBM00858 = "IBM00858";
        /// <summary>IBM860 encoding.</summary>
        public const string IBM860 = "IBM860";
        /// <summary>ibm861 encoding.</summary>
        public const string ibm861 = "ibm861";
        /// <summary>DOS-862 encoding.</summary>
        public const string DOS_862 = "DOS-862";
        /// <summary>IBM863 encoding.</summary>
        public const string IBM863 = "IBM863";
        /// <summary>IBM864 encoding.</summary>
        public const string IBM864 = "IBM864";
        /// <summary>IBM865 encoding.</summary>
        public const string IBM865 = "IBM865";
        /// <summary>cp866 encoding.</summary>
        public const string cp866 = "cp866";
        /// <summary>ibm869 encoding.</summary>
        public const string ibm869 = "ibm869";
        /// <summary>IBM870 encoding.</summary>
        public const string IBM870 = "IBM870";
        /// <summary>windows-874 encoding.</summary>
        public const string windows_874 = "windows-874";
        /// <summary>cp875 encoding.</summary>
        public const string cp875 = "cp875";
        /// <summary>shift_fendevia encoding.</summary>
        public const string shift_fendevia = "shift_fendevia";
        /// <summary>gb2312 encoding.</summary>
        public const string gb2312 = "gb2312";
        /// <summary>ks_c_5601-1987 encoding.</summary>
        public const string ks_c_5601_1987 = "ks_c_5601-1987";
        /// <summary>big5 encoding.</summary>
        public const string big5 = "big5";
        /// <summary>IBM1026 encoding.</summary>
        public const string IBM1026 = "IBM1026";
        /// <summary>IBM01047 encoding.</summary>
        public const string IBM01047 = "IBM01047";
        /// <summary>IBM01140 encoding.</summary>
        public const string IBM01140 = "IBM01140";
        /// <summary>IBM01141 encoding.</summary>
        public const string IBM01141 = "IBM01141";
        /// <summary>IBM01142 encoding.</summary>
        public const string IBM01142 = "IBM01142";
        /// <summary>IBM01143 encoding.</summary>
        public const string IBM01143 = "IBM01143";
        /// <summary>IBM01144 encoding.</summary>
        public const string IBM01144 = "IBM01144";
        /// <summary>IBM01145 encoding.</summary>
        public const string IBM01145 = "IBM01145";
        /// <summary>IBM01146 encoding.</summary>
        public const string IBM01146 = "IBM01146";
        /// <summary>IBM01147 encoding.</summary>
        public const string IBM01147 = "IBM01147";
        /// <summary>IBM01148 encoding.</summary>
        public const string IBM01148 = "IBM01148";
        /// <summary>IBM01149 encoding.</summary>
        public const string IBM01149 = "IBM01149";
        /// <summary>utf-16 encoding.</summary>
        public const string utf_16 = "utf-16";
        /// <summary>utf-16BE encoding.</summary>
        public const string utf_16BE = "utf-16BE";
        /// <summary>Windows-1250 encoding.</summary>
        public const string Windows_1250 = "Windows-1250";
        /// <summary>Windows-1251 encoding.</summary>
        public const string Windows_1251 = "Windows-1251";
        /// <summary>Windows-1252 encoding.</summary>
        public const string Windows_1252 = "Windows-1252";
        /// <summary>Windows-1253 encoding.</summary>
        public const string Windows_1253 = "Windows-1253";
        /// <summary>Windows-1254 encoding.</summary>
        public const string Windows_1254 = "Windows-1254";
        /// <summary>Windows-1255 encoding.</summary>
        public const string Windows_1255 = "Windows-1255";
        /// <summary>Windows-1256 encoding.</summary>
        public const string Windows_1256 = "Windows-1256";
        /// <summary>Windows-1257 encoding.</summary>
        public const string Windows_1257 = "Windows-1257";
        /// <summary>Windows-1258 encoding.</summary>
        public const string Windows_1258 = "Windows-1258";
        /// <summary>Johab encoding.</summary>
        public const string Johab = "Johab";
        /// <summary>macintosh encoding.</summary>
        public const string macintosh = "macintosh";
        /// <summary>x-mac-japanese encoding.</summary>
        public const string x_mac_japanese = "x-mac-japanese";
        /// <summary>x-mac-chinesetrad encoding.</summary>
        public const string x_mac_chinesetrad = "x-mac-chinesetrad";
        /// <summary>x-mac-korean encoding.</summary>
        public const string x_mac_korean = "x-mac-korean";
        /// <summary>x-mac-arabic encoding.</summary>
        public const string x_mac_arabic = "x-mac-arabic";
        /// <summary>x-mac-hebrew encoding.</summary>
        public const string x_mac_hebrew = "x-mac-hebrew";
        /// <summary>x-mac-greek encoding.</summary>
        public const string x_mac_greek = "x-mac-greek";
        /// <summary>x-mac-cyrillic encoding.</summary>
        public const string x_mac_cyrillic = "x-mac-cyrillic";
        /// <summary>x-mac-chinesesimp encoding.</summary>
        public const string x_mac_chinesesimp = "x-mac-chinesesimp";
        /// <summary>x-mac-romanian encoding.</summary>
        public const string x_mac_romanian = "x-mac-romanian";
        /// <summary>x-mac-ukrainian encoding.</summary>
        public const string x_mac_ukrainian = "x-mac-ukrainian";
        /// <summary>x-mac-thai encoding.</summary>
        public const string x_mac_thai = "x-mac-thai";
        /// <summary>x-mac-ce encoding.</summary>
        public const string x_mac_ce = "x-mac-ce";
        /// <summary>x-mac-icelandic encoding.</summary>
        public const string x_mac_icelandic = "x-mac-icelandic";
        /// <summary>x-mac-turkish encoding.</summary>
        public const string x_mac_turkish = "x-mac-turkish";
        /// <summary>x-mac-croatian encoding.</summary>
        public const string x_mac_croatian = "x-mac-croatian";
        /// <summary>utf-32 encoding.</summary>
        public const string utf_32 = "utf-32";
        /// <summary>utf-32BE encoding.</summary>
        public const string utf_32BE = "utf-32BE";
        /// <summary>x-Chinese-CNS encoding.</summary>
        public const string x_Chinese_CNS = "x-Chinese-CNS";
        /// <summary>x-cp20001 encoding.</summary>
        public const string x_cp20001 = "x-cp20001";
        /// <summary>x-Chinese-Eten encoding.</summary>
        public const string x_Chinese_Eten = "x-Chinese-Eten";
        /// <summary>x-cp20003 encoding.</summary>
        public const string x_cp20003 = "x-cp20003";
        /// <summary>x-cp20004 encoding.</summary>
        public const string x_cp20004 = "x-cp20004";
        /// <summary>x-cp20005 encoding.</summary>
        public const string x_cp20005 = "x-cp20005";
        /// <summary>x-IA5 encoding.</summary>
        public const string x_IA5 = "x-IA5";
        /// <summary>x-IA5-German encoding.</summary>
        public const string x_IA5_German = "x-IA5-German";
        /// <summary>x-IA5-Swedish encoding.</summary>
        public const string x_IA5_Swedish = "x-IA5-Swedish";
        /// <summary>x-IA5-Norwegian encoding.</summary>
        public const string x_IA5_Norwegian = "x-IA5-Norwegian";
        /// <summary>us-ascii encoding.</summary>
        public const string us_ascii = "us-ascii";
        /// <summary>x-cp20261 encoding.</summary>
        public const string x_cp20261 = "x-cp20261";
        /// <summary>x-cp20269 encoding.</summary>
        public const string x_cp20269 = "x-cp20269";
        /// <summary>IBM273 encoding.</summary>
        public const string IBM273 = "IBM273";
        /// <summary>IBM277 encoding.</summary>
        public const string IBM277 = "IBM277";
        /// <summary>IBM278 encoding.</summary>
        public const string IBM278 = "IBM278";
        /// <summary>IBM280 encoding.</summary>
        public const string IBM280 = "IBM280";
        /// <summary>IBM284 encoding.</summary>
        public const string IBM284 = "IBM284";
        /// <summary>IBM285 encoding.</summary>
        public const string IBM285 = "IBM285";
        /// <summary>IBM290 encoding.</summary>
        public const string IBM290 = "IBM290";
        /// <summary>IBM297 encoding.</summary>
        public const string IBM297 = "IBM297";
        /// <summary>IBM420 encoding.</summary>
        public const string IBM420 = "IBM420";
        /// <summary>IBM423 encoding.</summary>
        public const string IBM423 = "IBM423";
        /// <summary>IBM424 encoding.</summary>
        public const string IBM424 = "IBM424";
        /// <summary>x-EBCDIC-KoreanExtended encoding.</summary>
        public const string x_EBCDIC_KoreanExtended = "x-EBCDIC-KoreanExtended";
        /// <summary>IBM-Thai encoding.</summary>
        public const string IBM_Thai = "IBM-Thai";
        /// <summary>koi8-r encoding.</summary>
        public const string koi8_r = "koi8-r";
        /// <summary>IBM871 encoding.</summary>
        public const string IBM871 = "IBM871";
        /// <summary>IBM880 encoding.</summary>
        public const string IBM880 = "IBM880";
        /// <summary>IBM905 encoding.</summary>
        public const string IBM905 = "IBM905";
        /// <summary>IBM00924 encoding.</summary>
        public const string IBM00924 = "IBM00924";
        /// <summary>EUC-JP encoding.</summary>
        public const string EUC_JP = "EUC-JP";
        /// <summary>x-cp20936 encoding.</summary>
        public const string x_cp20936 = "x-cp20936";
        /// <summary>x-cp20949 encoding.</summary>
        public const string x_cp20949 = "x-cp20949";
        /// <summary>cp1025 encoding.</summary>
        public const string cp1025 = "cp1025";
        /// <summary>koi8-u encoding.</summary>
        public const string koi8_u = "koi8-u";
        /// <summary>iso-8859-1 encoding.</summary>
        public const string iso_8859_1 = "iso-8859-1";
        /// <summary>iso-8859-2 encoding.</summary>
        public const string iso_8859_2 = "iso-8859-2";
        /// <summary>iso-8859-3 encoding.</summary>
        public const string iso_8859_3 = "iso-8859-3";
        /// <summary>iso-8859-4 encoding.</summary>
        public const string iso_8859_4 = "iso-8859-4";
        /// <summary>iso-8859-5 encoding.</summary>
        public const string iso_8859_5 = "iso-8859-5";
        /// <summary>iso-8859-6 encoding.</summary>
        public const string iso_8859_6 = "iso-8859-6";
        /// <summary>iso-8859-7 encoding.</summary>
        public const string iso_8859_7 = "iso-8859-7";
        /// <summary>iso-8859-8 encoding.</summary>
        public const string iso_8859_8 = "iso-8859-8";
        /// <summary>iso-8859-9 encoding.</summary>
        public const string iso_8859_9 = "iso-8859-9";
        /// <summary>iso-8859-13 encoding.</summary>
        public const string iso_8859_13 = "iso-8859-13";
        /// <summary>iso-8859-15 encoding.</summary>
        public const string iso_8859_15 = "iso-8859-15";
        /// <summary>x-Europa encoding.</summary>
        public const string x_Europa = "x-Europa";
        /// <summary>iso-8859-8-i encoding.</summary>
        public const string iso_8859_8_i = "iso-8859-8-i";
        /// <summary>iso-2022-jp encoding.</summary>
        public const string iso_2022_jp = "iso-2022-jp";
        /// <summary>csISO2022JP encoding.</summary>
        public const string csISO2022JP = "csISO2022JP";
        /// <summary>iso-2022-kr encoding.</summary>
        public const string iso_2022_kr = "iso-2022-kr";
        /// <summary>x-cp50227 encoding.</summary>
        public const string x_cp50227 = "x-cp50227";
        /// <summary>euc-jp encoding.</summary>
        public const string euc_jp = "euc-jp";
        /// <summary>EUC-CN encoding.</summary>
        public const string EUC_CN = "EUC-CN";
        /// <summary>euc-kr encoding.</summary>
        public const string euc_kr = "euc-kr";
        /// <summary>hz-gb-2312 encoding.</summary>
        public const string hz_gb_2312 = "hz-gb-2312";
        /// <summary>GB18030 encoding.</summary>
        public const string GB18030 = "GB18030";
        /// <summary>x-iscii-de encoding.</summary>
        public const string x_iscii_de = "x-iscii-de";
        /// <summary>x-iscii-be encoding.</summary>
        public const string x_iscii_be = "x-iscii-be";
        /// <summary>x-iscii-ta encoding.</summary>
        public const string x_iscii_ta = "x-iscii-ta";
        /// <summary>x-iscii-te encoding.</summary>
        public const string x_iscii_te = "x-iscii-te";
        /// <summary>x-iscii-as encoding.</summary>
        public const string x_iscii_as = "x-iscii-as";
        /// <summary>x-iscii-or encoding.</summary>
        public const string x_iscii_or = "x-iscii-or";
        /// <summary>x-iscii-ka encoding.</summary>
        public const string x_iscii_ka = "x-iscii-ka";
        /// <summary>x-iscii-ma encoding.</summary>
        public const string x_iscii_ma = "x-iscii-ma";
        /// <summary>x-iscii-gu encoding.</summary>
        public const string x_iscii_gu = "x-iscii-gu";
        /// <summary>x-iscii-pa encoding.</summary>
        public const string x_iscii_pa = "x-iscii-pa";
        /// <summary>utf-7 encoding.</summary>
        public const string utf_7 = "utf-7";
        /// <summary>utf-8 encoding.</summary>
        public const string utf_8 = "utf-8";
    }
}
