namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Specifies language.
    /// </summary>
    /// <remarks>
    /// Language code should be selected according the language of the text contained in the document or image.
    /// This value is used by OCR to recognize text in PDF documents or images.
    /// </remarks>
    public enum Language
    {
        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        ExtLatin = 0,

        /// <summary>
        /// Eastern Europe Latin.
        /// </summary>
        Latin = 1,

        /// <summary>
        /// Eastern Europe Cyrillic.
        /// </summary>
        Cyrillic = 2,

        /// <summary>
        /// English.
        /// </summary>
        Eng = 3,

        /// <summary>
        /// German.
        /// </summary>
        Deu = 4,

        /// <summary>
        /// Portuguese.
        /// </summary>
        Por = 5,

        /// <summary>
        /// Spanish.
        /// </summary>
        Spa = 6,

        /// <summary>
        /// French.
        /// </summary>
        Fra = 7,

        /// <summary>
        /// Italian.
        /// </summary>
        Ita = 8,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ces = 9,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Dan = 10,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nld = 11,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Est = 12,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Fin = 13,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Lav = 14,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Lit = 15,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nor = 16,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Pol = 17,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ron = 18,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hbs = 19,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Slk = 20,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Slv = 21,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Swe = 22,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Chinese = 23,

        /// <summary>
        /// Main language list.
        /// Country Language Code.
        /// Legacy names naming for compatibility.
        /// </summary>
        Bel = 24,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bul = 25,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kaz = 26,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Rus = 27,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Srp = 28,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ukr = 29,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hin = 30,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Cmn = 31,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ind = 32,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Wuu = 33,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Vie = 34,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mar = 35,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tur = 36,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Yue = 37,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nan = 38,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mly = 39,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hau = 40,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hsn = 41,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Sun = 42,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Swh = 43,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hak = 44,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bho = 45,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mai = 46,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tgl = 47,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Yor = 48,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Gax = 49,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ceb = 50,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Awa = 51,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Azb = 52,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Gan = 53,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kmr = 54,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bos = 55,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hrv = 56,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bhr = 57,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nep = 58,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ccx = 59,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tuk = 60,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Som = 61,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Rwr = 62,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mag = 63,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bgc = 64,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hun = 65,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hne = 66,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nya = 67,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kin = 68,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mnp = 69,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Zul = 70,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Dhd = 71,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ilo = 72,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Cdo = 73,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Qxa = 74,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hil = 75,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Hmn = 76,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Sna = 77,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Knn = 78,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Xho = 79,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bew = 80,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bjj = 81,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Aln = 82,

        /// <summary>
        /// Catalan.
        /// </summary>
        Cat = 83,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Afr = 84,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Min = 85,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Sot = 86,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tormenex = 87,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Wtm = 88,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Vmw = 89,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Knc = 90,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tsn = 91,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kon = 92,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Luo = 93,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Suk = 94,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tso = 95,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Bem = 96,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kln = 97,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Plm = 98,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Umb = 99,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nso = 100,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        War = 101,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Rjb = 102,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Gbm = 103,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Lmn = 104,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nds = 105,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Glk = 106,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mui = 107,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Cpx = 108,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Pam = 109,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Pcc = 110,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kfy = 111,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Glg = 112,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Nbl = 113,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Yao = 114,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Sas = 115,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ssw = 116,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Guz = 117,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mer = 118,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Wbr = 119,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Wal = 120,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Doc = 121,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Pag = 122,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Diq = 123,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mak = 124,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tum = 125,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Srr = 126,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Lnc = 127,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Che = 128,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Toi = 129,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mtq = 130,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Quc = 131,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mup = 132,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mtr = 133,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kbd = 134,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ruf = 135,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Ara = 136,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Pes = 137,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Urd = 138,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Uig = 139,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kor = 140,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Jpn = 141,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tam = 142,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Tel = 143,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Kan = 144,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        European = 145,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Indic = 146,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Devanagari = 147,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Mon = 148,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        PersoArabic = 149,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Islamic = 150,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Multilanguage = 151,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Auto = 152,

        /// <summary>
        /// Leave it for legacy reason.
        /// </summary>
        Universal = 153
    }
}
