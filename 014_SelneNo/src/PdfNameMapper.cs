/*
 * Provides static lookups from four enum types to strings from StringTable: page box types, page
 * modes, page layouts and field kinds. The static constructor creates the four Hashtables and only
 * then fills them, since each Set method passes its table to CollectionHelper.AddPairs. After that
 * the tables are only read, through CollectionHelper.GetValueOrNull, with the result cast to
 * string.
 */
using System.Collections;

internal sealed class PdfNameMapper
{
    /// <summary>
    /// Keys are boxed PageBoxType values; Hashtable compares boxed enums by type and value, so any
    /// PageBoxType with the same value finds its entry.
    /// </summary>
    private static readonly Hashtable PdfBoundaryBoxMap;

    private static readonly Hashtable PdfPageModeMap;

    private static readonly Hashtable PdfPageLayoutMap;

    private static readonly Hashtable PdfExchangeFormValueMap;

    /// <summary>
    /// Private, so the class cannot be instantiated; every member is static.
    /// </summary>
    private PdfNameMapper()
    {
    }

    static PdfNameMapper()
    {
        // The Set calls below add to these tables, so the tables are created first.
        PdfBoundaryBoxMap = new Hashtable();
        PdfPageModeMap = new Hashtable();
        PdfPageLayoutMap = new Hashtable();
        PdfExchangeFormValueMap = new Hashtable();
        SetPdfPageBoundariesMap();
        SetPdfPageModeMap();
        SetPdfPageLayoutMap();
        SetPdfExchangeFormValueMap();
    }

    internal static string BoxToName(PageBoxType key)
    {
        // The cast to string holds because every value added below is a StringTable.GetString
        // result.
        return (string)CollectionHelper.GetValueOrNull(PdfBoundaryBoxMap, key);
    }

    internal static string ModeToName(PageModeType key)
    {
        return (string)CollectionHelper.GetValueOrNull(PdfPageModeMap, key);
    }

    internal static string LayoutToName(PageLayout2 key)
    {
        return (string)CollectionHelper.GetValueOrNull(PdfPageLayoutMap, key);
    }

    internal static string FieldKindToName(FieldKind key)
    {
        return (string)CollectionHelper.GetValueOrNull(PdfExchangeFormValueMap, key);
    }

    private static void SetPdfPageBoundariesMap()
    {
        // The array alternates key and value: each even position holds a PageBoxType member and
        // the next odd position its string; five pairs are added.
        CollectionHelper.AddPairs(
            new object[]
                {
                    PageBoxType.MediaBox,
                    StringTable.GetString(1522556444),
                    PageBoxType.CropBox,
                    StringTable.GetString(1522556428),
                    PageBoxType.BleedBox,
                    StringTable.GetString(1522556669),
                    PageBoxType.ArtBox,
                    StringTable.GetString(1522556653),
                    PageBoxType.TrimBox,
                    StringTable.GetString(1522556627)
                },
            PdfBoundaryBoxMap,
            null);
    }

    private static void SetPdfPageModeMap()
    {
        // Same key and value layout as above, with five PageModeType pairs.
        CollectionHelper.AddPairs(
            new object[]
                {
                    PageModeType.FullScreen,
                    StringTable.GetString(1522556608),
                    PageModeType.UseNone,
                    StringTable.GetString(1522556594),
                    PageModeType.UseOC,
                    StringTable.GetString(1522556579),
                    PageModeType.UseOutlines,
                    StringTable.GetString(1522541094),
                    PageModeType.UseThumbs,
                    StringTable.GetString(1522556566)
                },
            PdfPageModeMap,
            null);
    }

    private static void SetPdfPageLayoutMap()
    {
        // Six PageLayout2 pairs, in the same alternating layout.
        CollectionHelper.AddPairs(
            new object[]
                {
                    PageLayout2.OneColumn,
                    StringTable.GetString(1522556545),
                    PageLayout2.SinglePage,
                    StringTable.GetString(1522555248),
                    PageLayout2.TwoColumnLeft,
                    StringTable.GetString(1522555234),
                    PageLayout2.TwoColumnRight,
                    StringTable.GetString(1522555225),
                    PageLayout2.TwoPageLeft,
                    StringTable.GetString(1522555191),
                    PageLayout2.TwoPageRight,
                    StringTable.GetString(1522555168)
                },
            PdfPageLayoutMap,
            null);
    }

    private static void SetPdfExchangeFormValueMap()
    {
        // Four FieldKind pairs, Btn, Ch, Sig and Tx, each followed by its string.
        CollectionHelper.AddPairs(
            new object[]
                {
                    FieldKind.Btn,
                    StringTable.GetString(1522555164),
                    FieldKind.Ch,
                    StringTable.GetString(1522555137),
                    FieldKind.Sig,
                    StringTable.GetString(1522555147),
                    FieldKind.Tx,
                    StringTable.GetString(1522555388)
                },
            PdfExchangeFormValueMap,
            null);
    }
}
