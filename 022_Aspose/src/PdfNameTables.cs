/*
 * Maps page-box, page-mode, page-layout and form-control enum values to PDF name strings. The
 * static constructor builds four Hashtables once, filling each from a flat array of alternating
 * keys and values. Each GetPdfName overload looks up its value in the matching table through
 * DictionaryHelper.GetValueOrNull and casts the result to string.
 */
using System.Collections;

///<Summary>Provides translate methods.</Summary>
internal sealed class PdfNameTables
{
    /// <summary>
    /// Keys are boxed enum values, and a boxed enum equals only a value of the same enum type. Each
    /// enum therefore has its own table and overload.
    /// </summary>
    private static Hashtable pageBoxes;

    private static Hashtable pageModes;

    private static Hashtable pageLayouts;

    private static Hashtable controlKinds;

    /// <summary>
    /// The private constructor prevents instances; every member is static.
    /// </summary>
    private PdfNameTables()
    {
    }

    static PdfNameTables()
    {
        // The tables are created before any Fill call, because each Fill writes into its table's
        // field.
        pageBoxes = new Hashtable();
        pageModes = new Hashtable();
        pageLayouts = new Hashtable();
        controlKinds = new Hashtable();
        FillPageBoxes();
        FillPageModes();
        FillPageLayouts();
        FillControlKinds();
    }

    /// <summary>
    /// Overload resolution on the argument's enum type picks the table, so the same numeric value
    /// in different enums is looked up separately.
    /// </summary>
    internal static string GetPdfName(PageBoxKind value)
    {
        return (string)DictionaryHelper.GetValueOrNull(pageBoxes, value);
    }

    internal static string GetPdfName(PageModeKind value)
    {
        return (string)DictionaryHelper.GetValueOrNull(pageModes, value);
    }

    internal static string GetPdfName(PageLayoutKind value)
    {
        return (string)DictionaryHelper.GetValueOrNull(pageLayouts, value);
    }

    internal static string GetPdfName(ControlKind value)
    {
        return (string)DictionaryHelper.GetValueOrNull(controlKinds, value);
    }

    private static void FillPageBoxes()
    {
        // The array alternates key and value: element 0 is a key and element 1 its name, and so
        // on, so the count must stay even. Line breaks inside the initializer do not mark pairs;
        // CropBox, for example, shares a line with MediaBox's name.
        DictionaryHelper.AddPairs(new object[]
        {
            PageBoxKind.MediaBox,
            StringTable.DecodeString(2109724469), PageBoxKind.CropBox,
            StringTable.DecodeString(2109724453),
            PageBoxKind.BleedBox, StringTable.DecodeString(2109724500),
            PageBoxKind.ArtBox,
            StringTable.DecodeString(2109724484),
            PageBoxKind.TrimBox,
            StringTable.DecodeString(2109724534)
        }, pageBoxes, null);
    }

    private static void FillPageModes()
    {
        // Five modes with five names; the order of pairs has no effect on lookups.
        DictionaryHelper.AddPairs(new object[]
        {
            PageModeKind.FullScreen, StringTable.DecodeString(2109724513), PageModeKind.UseNone, StringTable.DecodeString(2109724311),
            PageModeKind.UseOC, StringTable.DecodeString(2109724294), PageModeKind.UseOutlines, StringTable.DecodeString(2109723484), PageModeKind.UseThumbs, StringTable.DecodeString(2109724339)
        }, pageModes, null);
    }

    private static void FillPageLayouts()
    {
        // Six layouts are paired here, in the same key-then-name pattern.
        DictionaryHelper.AddPairs(new object[]
        {
            PageLayoutKind.OneColumn,
            StringTable.DecodeString(2109724320),
            PageLayoutKind.SinglePage, StringTable.DecodeString(2109724369), PageLayoutKind.TwoColumnLeft, StringTable.DecodeString(2109724359), PageLayoutKind.TwoColumnRight,
            StringTable.DecodeString(2109724408), PageLayoutKind.TwoPageLeft, StringTable.DecodeString(2109724178), PageLayoutKind.TwoPageRight, StringTable.DecodeString(2109724161)
        }, pageLayouts, null);
    }

    private static void FillControlKinds()
    {
        // Four control kinds are paired here, again as key followed by name.
        DictionaryHelper.AddPairs(new object[]
        {
            ControlKind.Btn,
            StringTable.DecodeString(2109724213),
            ControlKind.Ch, StringTable.DecodeString(2109724192), ControlKind.Sig,
            StringTable.DecodeString(2109724206), ControlKind.Tx, StringTable.DecodeString(2109724245)
        }, controlKinds, null);
    }
}
