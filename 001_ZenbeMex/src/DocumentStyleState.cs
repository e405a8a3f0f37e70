/*
 * Stores the style parts of one shape as set by callers, and most getters return the stored value
 * unchanged. List, Section and Table fall back to a compatibility helper when their field is null.
 * That helper is created on first need from the document and the Color value current at that
 * moment.
 */
using ZenbeMex;

/// <summary>
/// Holds the style and formatting state of a single shape. Unset parts fall back to the document's compatibility options.
/// </summary>
internal sealed class DocumentStyleState : IDocumentStyles, IStyleSource
{
    private ShapeTransform2 mOptions;
    private Diagram mParagraph;
    private FillFormat2 mStyle;
    private ShapeLineFormat mTheme;
    private OverlayOptions mColor;
    private Element2 mTable;
    private SeriesGroup mList;
    private StyleSettings mSection;
    [ZenbeMex.XAttr.xzi]
    private readonly DocumentBase mDocument;
    private ecu mOptionsHelper;
    private StringKeyedDictionary<DocumentEntry> mCustom;
    /// <summary>
    /// Font starts as Undefined rather than the enum's zero value, so an unset font is
    /// distinguishable from a chosen one.
    /// </summary>
    private WeightKind2 mFont = WeightKind2.Undefined;

    /// <summary>
    /// Initialize a new state instance.
    /// </summary>
    internal DocumentStyleState(DocumentBase d)
    {
        mDocument = d;
    }

    public ShapeTransform2 Options()
    {
        return mOptions;
    }

    public void SetOptions(ShapeTransform2 d)
    {
        mOptions = d;
    }

    public Diagram Paragraph()
    {
        return mParagraph;
    }

    public void SetParagraph(Diagram d)
    {
        mParagraph = d;
    }

    public FillFormat2 Style()
    {
        return mStyle;
    }

    public void Apply(FillFormat2 d)
    {
        mStyle = d;
    }

    public ShapeLineFormat Theme()
    {
        return mTheme;
    }

    public void Formatting(ShapeLineFormat d)
    {
        mTheme = d;
    }

    public OverlayOptions Color()
    {
        return mColor;
    }

    public void SetColor(OverlayOptions d)
    {
        mColor = d;
    }

    public WeightKind2 Font()
    {
        return mFont;
    }

    public void SetFont(WeightKind2 d)
    {
        mFont = d;
    }

    public SeriesGroup List()
    {
        if (mList == null)
        {
            // The fallback is not stored, so each call asks the helper again and a later SetList
            // overrides it.
            return GetOptionsHelper().awyo();
        }
        return mList;
    }

    public void SetList(SeriesGroup d)
    {
        mList = d;
    }

    public StyleSettings Section()
    {
        if (mSection == null)
        {
            return GetOptionsHelper().awyp();
        }
        return mSection;
    }

    public void SetSection(StyleSettings d)
    {
        mSection = d;
    }

    public StringKeyedDictionary<DocumentEntry> Custom()
    {
        return mCustom;
    }

    public void SetCustom(StringKeyedDictionary<DocumentEntry> d)
    {
        mCustom = d;
    }

    public Element2 Table()
    {
        // Unlike List and Section, Table caches the helper's value in mTable, so later reads skip
        // the helper. SetTable(null) makes the next read fetch it again.
        if (mTable == null && GetOptionsHelper().awyq() != null)
        {
            mTable = GetOptionsHelper().awyq();
        }

        return mTable;
    }

    public void SetTable(Element2 d)
    {
        mTable = d;
    }

    /// <summary>
    /// Creates the compatibility options helper on first use.
    /// </summary>
    private ecu GetOptionsHelper()
    {
        if (mOptionsHelper == null)
        {
            // The helper keeps the Color passed here. A SetColor call after the helper exists does
            // not reach it, so set Color before reading List, Section or Table.
            mOptionsHelper = new ecu(Color(), mDocument.fcrz());
        }

        return mOptionsHelper;
    }
}
