/*
 * Maps each listed Aspose.Cells PaperSizeType to a fixed pair of numbers held as a Point2D and
 * answers lookups through GetPageSize. The table is built once, when the type is first used, and
 * the shown code never changes it afterwards. A type with no entry gets a zero pair instead of an
 * exception. No listed entry is zero, so callers can tell the two cases apart.
 */
using System.Collections.Generic;
using Aspose.Cells;

/// <summary>
/// Entries named ...Rotated hold their base pair with the two numbers swapped; for example A4 is
/// (595.276, 841.8898) and A4Rotated is (841.8898, 595.276). Entries named ...Transverse keep the
/// base order unchanged, so A3Transverse repeats A3's (841.8898, 1190.55). The larger number may
/// come first or second. Most Rotated entries, and also Ledger, FanfoldUS, 15x11, 12x11,
/// EnvelopeB6, JapaneseDoublePostcard and BusinessCard, list it first. EnvelopeInvite has two equal
/// numbers, so no order within a pair can be assumed.
/// </summary>
internal static class PaperSizeTable
{
    /// <summary>
    /// Each key may appear only once: the collection initializer calls Dictionary.Add, which throws
    /// on a repeated key, and that would fail the type's initialization. Different keys may share a
    /// pair, though. Letter, LetterSmall, Note and LetterTransverse are all (612, 792); A4Small and
    /// A4Transverse match A4; Tabloid matches 11x17; ISOB4 matches EnvelopeB4; PRC32K matches
    /// PRC32KBig; and PRCEnvelope9 and PRCEnvelope10 match EnvelopeC4 and EnvelopeC3.
    /// </summary>
    private static IDictionary<PaperSizeType, Point2D> pageSizes = new Dictionary<PaperSizeType, Point2D>
        {
            { PaperSizeType.PaperLetter, new Point2D(612.0, 792.0) },
            { PaperSizeType.PaperLetterSmall, new Point2D(612.0, 792.0) },
            { PaperSizeType.PaperTabloid, new Point2D(792.0, 1224.0) },
            { PaperSizeType.PaperLedger, new Point2D(1224.0, 792.0) },
            { PaperSizeType.PaperLegal, new Point2D(612.0, 1008.0) },
            { PaperSizeType.PaperStatement, new Point2D(396.0, 612.0) },
            { PaperSizeType.PaperExecutive, new Point2D(522.0, 756.0) },
            { PaperSizeType.PaperA3, new Point2D(841.8898, 1190.55) },
            { PaperSizeType.PaperA4, new Point2D(595.276, 841.8898) },
            { PaperSizeType.PaperA4Small, new Point2D(595.276, 841.8898) },
            { PaperSizeType.PaperA5, new Point2D(419.5276, 595.276) },
            { PaperSizeType.PaperB4, new Point2D(728.5039, 1031.811) },
            { PaperSizeType.PaperB5, new Point2D(515.9055, 728.5039) },
            { PaperSizeType.PaperFolio, new Point2D(612.0, 936.0) },
            { PaperSizeType.PaperQuarto, new Point2D(609.4488, 779.5276) },
            { PaperSizeType.Paper10x14, new Point2D(720.0, 1008.0) },
            { PaperSizeType.Paper11x17, new Point2D(792.0, 1224.0) },
            { PaperSizeType.PaperNote, new Point2D(612.0, 792.0) },
            { PaperSizeType.PaperEnvelope9, new Point2D(279.0, 639.0) },
            { PaperSizeType.PaperEnvelope10, new Point2D(297.0, 684.0) },
            { PaperSizeType.PaperEnvelope11, new Point2D(324.0, 747.0) },
            { PaperSizeType.PaperEnvelope12, new Point2D(342.0, 792.0) },
            { PaperSizeType.PaperEnvelope14, new Point2D(360.0, 828.0) },
            { PaperSizeType.PaperCSheet, new Point2D(1224.0, 1584.0) },
            { PaperSizeType.PaperDSheet, new Point2D(1584.0, 2448.0) },
            { PaperSizeType.PaperESheet, new Point2D(2448.0, 3168.0) },
            { PaperSizeType.PaperEnvelopeDL, new Point2D(311.811, 623.622) },
            { PaperSizeType.PaperEnvelopeC5, new Point2D(459.2126, 649.1339) },
            { PaperSizeType.PaperEnvelopeC3, new Point2D(918.4252, 1298.268) },
            { PaperSizeType.PaperEnvelopeC4, new Point2D(649.1339, 918.4252) },
            { PaperSizeType.PaperEnvelopeC6, new Point2D(323.1496, 459.2126) },
            { PaperSizeType.PaperEnvelopeC65, new Point2D(323.1496, 649.1339) },
            { PaperSizeType.PaperEnvelopeB4, new Point2D(708.661, 1000.63) },
            { PaperSizeType.PaperEnvelopeB5, new Point2D(498.8976, 708.661) },
            { PaperSizeType.PaperEnvelopeB6, new Point2D(498.8976, 354.3307) },
            { PaperSizeType.PaperEnvelopeItaly, new Point2D(311.811, 651.969) },
            { PaperSizeType.PaperEnvelopeMonarch, new Point2D(279.0, 540.0) },
            { PaperSizeType.PaperEnvelopePersonal, new Point2D(261.0, 468.0) },
            { PaperSizeType.PaperFanfoldUS, new Point2D(1071.0, 792.0) },
            { PaperSizeType.PaperFanfoldStdGerman, new Point2D(612.0, 864.0) },
            { PaperSizeType.PaperFanfoldLegalGerman, new Point2D(612.0, 936.0) },
            { PaperSizeType.PaperISOB4, new Point2D(708.661, 1000.63) },
            { PaperSizeType.PaperJapanesePostcard, new Point2D(283.465, 419.5276) },
            { PaperSizeType.Paper9x11, new Point2D(648.0, 792.0) },
            { PaperSizeType.Paper10x11, new Point2D(720.0, 792.0) },
            { PaperSizeType.Paper15x11, new Point2D(1080.0, 792.0) },
            { PaperSizeType.PaperEnvelopeInvite, new Point2D(623.622, 623.622) },
            { PaperSizeType.PaperLetterExtra, new Point2D(684.0, 864.0) },
            { PaperSizeType.PaperLegalExtra, new Point2D(684.0, 1080.0) },
            { PaperSizeType.PaperTabloidExtra, new Point2D(841.68, 1296.0) },
            { PaperSizeType.PaperA4Extra, new Point2D(667.44, 913.68) },
            { PaperSizeType.PaperLetterTransverse, new Point2D(612.0, 792.0) },
            { PaperSizeType.PaperA4Transverse, new Point2D(595.276, 841.8898) },
            { PaperSizeType.PaperLetterExtraTransverse, new Point2D(684.0, 864.0) },
            { PaperSizeType.PaperSuperA, new Point2D(643.4646, 1009.134) },
            { PaperSizeType.PaperSuperB, new Point2D(864.5669, 1380.472) },
            { PaperSizeType.PaperLetterPlus, new Point2D(612.0, 913.68) },
            { PaperSizeType.PaperA4Plus, new Point2D(595.276, 935.433) },
            { PaperSizeType.PaperA5Transverse, new Point2D(419.5276, 595.276) },
            { PaperSizeType.PaperJISB5Transverse, new Point2D(515.9055, 728.5039) },
            { PaperSizeType.PaperA3Extra, new Point2D(912.7559, 1261.417) },
            { PaperSizeType.PaperA5Extra, new Point2D(493.2283, 666.1417) },
            { PaperSizeType.PaperISOB5Extra, new Point2D(569.7638, 782.3622) },
            { PaperSizeType.PaperA2, new Point2D(1190.55, 1683.78) },
            { PaperSizeType.PaperA3Transverse, new Point2D(841.8898, 1190.55) },
            { PaperSizeType.PaperA3ExtraTransverse, new Point2D(912.7559, 1261.417) },
            { PaperSizeType.PaperJapaneseDoublePostcard, new Point2D(566.929, 419.5276) },
            { PaperSizeType.PaperA6, new Point2D(297.6378, 419.5276) },
            { PaperSizeType.PaperJapaneseEnvelopeKaku2, new Point2D(680.315, 941.1024) },
            { PaperSizeType.PaperJapaneseEnvelopeKaku3, new Point2D(612.2835, 785.1969) },
            { PaperSizeType.PaperJapaneseEnvelopeChou3, new Point2D(340.157, 666.1417) },
            { PaperSizeType.PaperJapaneseEnvelopeChou4, new Point2D(255.118, 581.1024) },
            { PaperSizeType.PaperLetterRotated, new Point2D(792.0, 612.0) },
            { PaperSizeType.PaperA3Rotated, new Point2D(1190.55, 841.8898) },
            { PaperSizeType.PaperA4Rotated, new Point2D(841.8898, 595.276) },
            { PaperSizeType.PaperA5Rotated, new Point2D(595.276, 419.5276) },
            { PaperSizeType.PaperJISB4Rotated, new Point2D(1031.811, 728.5039) },
            { PaperSizeType.PaperJISB5Rotated, new Point2D(728.5039, 515.9055) },
            { PaperSizeType.PaperJapanesePostcardRotated, new Point2D(419.5276, 283.465) },
            { PaperSizeType.PaperJapaneseDoublePostcardRotated, new Point2D(419.5276, 566.929) },
            { PaperSizeType.PaperA6Rotated, new Point2D(419.5276, 297.6378) },
            { PaperSizeType.PaperJapaneseEnvelopeKaku2Rotated, new Point2D(941.1024, 680.315) },
            { PaperSizeType.PaperJapaneseEnvelopeKaku3Rotated, new Point2D(785.1969, 612.2835) },
            { PaperSizeType.PaperJapaneseEnvelopeChou3Rotated, new Point2D(666.1417, 340.157) },
            { PaperSizeType.PaperJapaneseEnvelopeChou4Rotated, new Point2D(581.1024, 255.118) },
            { PaperSizeType.PaperJISB6, new Point2D(362.8346, 515.9055) },
            { PaperSizeType.PaperJISB6Rotated, new Point2D(515.9055, 362.8346) },
            { PaperSizeType.Paper12x11, new Point2D(864.0, 792.0) },
            { PaperSizeType.PaperJapaneseEnvelopeYou4, new Point2D(297.6378, 666.1417) },
            { PaperSizeType.PaperJapaneseEnvelopeYou4Rotated, new Point2D(666.1417, 297.6378) },
            { PaperSizeType.PaperPRC16K, new Point2D(413.8583, 609.4488) },
            { PaperSizeType.PaperPRC32K, new Point2D(274.961, 428.0315) },
            { PaperSizeType.PaperPRC32KBig, new Point2D(274.961, 428.0315) },
            { PaperSizeType.PaperPRCEnvelope1, new Point2D(289.1339, 467.7165) },
            { PaperSizeType.PaperPRCEnvelope2, new Point2D(289.1339, 498.8976) },
            { PaperSizeType.PaperPRCEnvelope3, new Point2D(354.3307, 498.8976) },
            { PaperSizeType.PaperPRCEnvelope4, new Point2D(311.811, 589.6063) },
            { PaperSizeType.PaperPRCEnvelope5, new Point2D(311.811, 623.622) },
            { PaperSizeType.PaperPRCEnvelope6, new Point2D(340.157, 651.969) },
            { PaperSizeType.PaperPRCEnvelope7, new Point2D(453.543, 651.969) },
            { PaperSizeType.PaperPRCEnvelope8, new Point2D(340.157, 875.9055) },
            { PaperSizeType.PaperPRCEnvelope9, new Point2D(649.1339, 918.4252) },
            { PaperSizeType.PaperPRCEnvelope10, new Point2D(918.4252, 1298.268) },
            { PaperSizeType.PaperPRC16KRotated, new Point2D(609.4488, 413.8583) },
            { PaperSizeType.PaperPRC32KRotated, new Point2D(428.0315, 274.961) },
            { PaperSizeType.PaperPRC32KBigRotated, new Point2D(428.0315, 274.961) },
            { PaperSizeType.PaperPRCEnvelope1Rotated, new Point2D(467.7165, 289.1339) },
            { PaperSizeType.PaperPRCEnvelope2Rotated, new Point2D(498.8976, 289.1339) },
            { PaperSizeType.PaperPRCEnvelope3Rotated, new Point2D(498.8976, 354.3307) },
            { PaperSizeType.PaperPRCEnvelope4Rotated, new Point2D(589.6063, 311.811) },
            { PaperSizeType.PaperPRCEnvelope5Rotated, new Point2D(623.622, 311.811) },
            { PaperSizeType.PaperPRCEnvelope6Rotated, new Point2D(651.969, 340.157) },
            { PaperSizeType.PaperPRCEnvelope7Rotated, new Point2D(651.969, 453.543) },
            { PaperSizeType.PaperPRCEnvelope8Rotated, new Point2D(875.9055, 340.157) },
            { PaperSizeType.PaperPRCEnvelope9Rotated, new Point2D(918.4252, 649.1339) },
            { PaperSizeType.PaperPRCEnvelope10Rotated, new Point2D(1298.268, 918.4252) },
            { PaperSizeType.PaperB3, new Point2D(1000.8, 1418.4) },
            { PaperSizeType.PaperBusinessCard, new Point2D(255.118, 155.906) }
        };

    /// <summary>
    /// Returns the stored pair for a listed type, e.g. PaperA5 gives (419.5276, 595.276) and
    /// PaperA5Rotated gives (595.276, 419.5276). Any value not in the table, including an undefined
    /// number cast to the enum, gives (0, 0).
    /// </summary>
    internal static Point2D GetPageSize(PaperSizeType paperSizeType)
    {
        // Both the existence check and the read go through this one local reference to the shared
        // table.
        IDictionary<PaperSizeType, Point2D> dictionary = pageSizes;
        // Checked before indexing because the dictionary indexer throws KeyNotFoundException for a
        // missing key.
        if (!dictionary.ContainsKey(paperSizeType))
        {
            // A new zero pair is built on each miss rather than stored, so the table itself holds
            // only the listed types.
            return new Point2D(0.0, 0.0);
        }
        // A hit costs two hash lookups, first ContainsKey and then the indexer.
        return dictionary[paperSizeType];
    }
}
