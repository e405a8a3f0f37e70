/*
 * Maps page box types, page modes, page layouts and field kinds to name strings through four
 * static Hashtables. The static constructor fills them once, and only the Fill methods write to
 * them. Each lookup method casts whatever DictionaryHelpers.LookupOrNull returns from its table to
 * string.
 */
using System.Collections;

internal sealed class PdfEnumNames
{
    private static Hashtable boxTypeNames;
    private static Hashtable pageModeNames;
    private static Hashtable pageLayoutNames;
    private static Hashtable fieldTypeNames;

    static PdfEnumNames()
    {
        // The Fill calls below write into these tables, so the tables are created first.
        boxTypeNames = new Hashtable();
        pageModeNames = new Hashtable();
        pageLayoutNames = new Hashtable();
        fieldTypeNames = new Hashtable();
        FillBoxTypeNames();
        FillPageModeNames();
        FillPageLayoutNames();
        FillFieldTypeNames();
    }

    internal static string BoxTypeName(PageBoxType boxType)
    {
        // Enum keys are boxed, and Hashtable compares boxed enums by value, so any PageBoxType
        // equal to a listed member finds its name.
        return (string)DictionaryHelpers.LookupOrNull(boxTypeNames, boxType);
    }

    internal static string PageModeName(PageMode pageMode)
    {
        return (string)DictionaryHelpers.LookupOrNull(pageModeNames, pageMode);
    }

    internal static string PageLayoutName(PageLayout pageLayout)
    {
        return (string)DictionaryHelpers.LookupOrNull(pageLayoutNames, pageLayout);
    }

    internal static string FieldTypeName(FieldKind fieldKind)
    {
        return (string)DictionaryHelpers.LookupOrNull(fieldTypeNames, fieldKind);
    }

    private static void FillBoxTypeNames()
    {
        // The array alternates key and name, so its length is twice the pair count: 10 here for
        // five box types. Adding a pair means raising the length by two, or the sized initializer
        // will not compile.
        DictionaryHelpers.FillPairs(new object[10]
        {
            PageBoxType.MediaBox, StringDecoder.DecodeString(312835540), PageBoxType.CropBox, StringDecoder.DecodeString(312835556), PageBoxType.BleedBox, StringDecoder.DecodeString(312835575), PageBoxType.ArtBox, StringDecoder.DecodeString(312835463),
            PageBoxType.TrimBox, StringDecoder.DecodeString(312835481)
        }, boxTypeNames, null);
    }

    private static void FillPageModeNames()
    {
        DictionaryHelpers.FillPairs(new object[10]
        {
            PageMode.FullScreen, StringDecoder.DecodeString(312835496), PageMode.UseNone, StringDecoder.DecodeString(312835510), PageMode.UseOC, StringDecoder.DecodeString(312835401), PageMode.UseOutlines, StringDecoder.DecodeString(312834506),
            PageMode.UseThumbs, StringDecoder.DecodeString(312835418)
        }, pageModeNames, null);
    }

    private static void FillPageLayoutNames()
    {
        // Twelve slots hold six layout/name pairs.
        DictionaryHelpers.FillPairs(new object[12]
        {
            PageLayout.OneColumn, StringDecoder.DecodeString(312835435), PageLayout.SinglePage, StringDecoder.DecodeString(312835448), PageLayout.TwoColumnLeft, StringDecoder.DecodeString(312835334), PageLayout.TwoColumnRight, StringDecoder.DecodeString(312835347),
            PageLayout.TwoPageLeft, StringDecoder.DecodeString(312835389), PageLayout.TwoPageRight, StringDecoder.DecodeString(312835272)
        }, pageLayoutNames, null);
    }

    private static void FillFieldTypeNames()
    {
        // Eight slots hold the four field kinds with their names.
        DictionaryHelpers.FillPairs(new object[8]
        {
            FieldKind.Btn, StringDecoder.DecodeString(312835284), FieldKind.Ch, StringDecoder.DecodeString(312835307), FieldKind.Sig, StringDecoder.DecodeString(312835297), FieldKind.Tx, StringDecoder.DecodeString(312835316)
        }, fieldTypeNames, null);
    }
}
