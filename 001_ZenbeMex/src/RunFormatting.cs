/*
 * Holds a run's text formatting, from font names and metrics, sizes and colors to underline,
 * borders, effects, script fonts and locale, starting from static defaults, and compares two
 * instances value by value. Most defaults come from RunFormat.GetDefaultValue by numeric key, some
 * converted to layout units or a scale through PointConverter. Equals returns true at once for the
 * same reference, otherwise requires the base EqualsCore to pass before casting and comparing each
 * property in turn, stopping at the first mismatch. The per-instance stamp is part of that
 * comparison.
 */
using System;
using System.Drawing;

//----------------------------------------------------------------------

//----------------------------------------------------------------------

///<Summary>
/// Implements core text style attributes.
/// </Summary>
/// <internal/>
internal sealed partial class RunFormatting : CellFormatBase
{
    private FontMetrics fontMetrics;
    private string eastAsianFontName;
    private FontMetrics complexFontMetrics;
    /// <summary>
    /// The start and end offsets are not part of Equals, so two formats over different ranges can
    /// still compare equal.
    /// </summary>
    private int startOffset;
    private int endOffset;
    private TextEffect effect;
    /// <summary>
    /// Set once by the constructor from its argument.
    /// </summary>
    private readonly FontLibrary fontLibrary;
    private string fontName = DefaultFontName;
    /// <summary>
    /// Starts empty instead of taking a default name, unlike fontName.
    /// </summary>
    private string complexFontName = string.Empty;
    private int size = DefaultSize;
    private int complexSize = DefaultComplexSize;
    private int spacing = DefaultSpacing;
    private FontStyle style = DefaultStyle;
    private FontStyle complexStyle = DefaultComplexStyle;
    private ColorValue color = DefaultColor;
    /// <summary>
    /// No default key is read for the highlight; it starts as ColorValue.Empty.
    /// </summary>
    private ColorValue highlightColor = ColorValue.Empty;
    private CapsKind caps = DefaultCaps;
    private VerticalPositionKind verticalPosition = DefaultVerticalPosition;
    private StrikeKind strike = DefaultStrike;
    private ShadowKind shadow = DefaultShadow;
    private int position = DefaultPosition;
    private ZenbeMex.Underline underline = DefaultUnderline;
    private ColorValue underlineColor = DefaultUnderlineColor;
    private ColorValue shadingColor = DefaultShadingColor;
    private int kerning = DefaultKerning;
    private int scaling = DefaultScaling;
    private LigatureKind ligatures = DefaultLigatures;
    private BordersFormat border = DefaultBorder;
    private TextDirectionKind direction = DefaultDirection;
    private FontFeatureSet features = DefaultFeatures;
    private ZenbeMex.NumSpacing numSpacing = DefaultNumSpacing;
    private ScriptKind script = DefaultScript;
    private FieldFlags fieldFlags = DefaultFieldFlags;
    private ZenbeMex.EmphasisMark emphasisMark = DefaultEmphasisMark;
    /// <summary>
    /// Three font slots allocated per instance, each null until assigned, and not compared in
    /// Equals.
    /// </summary>
    private readonly ZenbeMex.Font[] scriptFonts = new ZenbeMex.Font[3];
    private LocaleId locale = DefaultLocale;
    /// <summary>
    /// Each instance takes a value from NewStamp at construction; because Equals compares it, two
    /// formats with identical properties are equal only if their stamps match too.
    /// </summary>
    private int stamp = NewStamp();

    //----------------------------------------------------------------------

    internal RunFormatting(FormatSource source, FontLibrary fontLibrary)
        : base(source)
    {
        this.fontLibrary = fontLibrary;
    }

    /// <summary>
    /// Static defaults are computed once when the type is initialised, so later changes to
    /// RunFormat's defaults do not reach them.
    /// </summary>
    private static readonly string DefaultFontName = RunFormat.GetDefaultFontName();
    /// <summary>
    /// Sizes are converted from the stored default into layout units; the complex-script size below
    /// is converted the same way.
    /// </summary>
    private static readonly int DefaultSize = PointConverter.ToLayoutUnits((int)RunFormat.GetDefaultValue(190));
    private static readonly int DefaultComplexSize = PointConverter.ToLayoutUnits((int)RunFormat.GetDefaultValue(350));
    /// <summary>
    /// Spacing is used as stored, without unit conversion.
    /// </summary>
    private static readonly int DefaultSpacing = (int)RunFormat.GetDefaultValue(220);
    private static readonly FontStyle DefaultStyle = FontStyle.Regular;
    private static readonly FontStyle DefaultComplexStyle = FontStyle.Regular;
    private static readonly ColorValue DefaultColor = (ColorValue)RunFormat.GetDefaultValue(160);
    private static readonly CapsKind DefaultCaps = CapsKind.None;
    private static readonly VerticalPositionKind DefaultVerticalPosition = VerticalPositionKind.Baseline;
    private static readonly StrikeKind DefaultStrike = StrikeKind.None;
    private static readonly ShadowKind DefaultShadow = ShadowKind.None;
    private static readonly bool DefaultIsHidden = RunFormat.GetDefaultValue(268) == (object)ExportFlag.Enabled;
    /// <summary>
    /// The sign is flipped after conversion, so the field holds the negative of the converted
    /// default position.
    /// </summary>
    private static readonly int DefaultPosition = -PointConverter.ToLayoutUnits((int)RunFormat.GetDefaultValue(200));
    private static readonly ZenbeMex.Underline DefaultUnderline = (ZenbeMex.Underline)RunFormat.GetDefaultValue(140);
    private static readonly ColorValue DefaultUnderlineColor = (ColorValue)RunFormat.GetDefaultValue(450);
    private static readonly ColorValue DefaultShadingColor = (ColorValue)RunFormat.GetDefaultValue(20);
    /// <summary>
    /// This one BordersFormat object is the starting border of every instance, shared by reference.
    /// </summary>
    private static readonly BordersFormat DefaultBorder = new BordersFormat(null, true);
    private static readonly TextDirectionKind DefaultDirection = TextDirectionKind.Default;
    private static readonly int DefaultKerning = (int)RunFormat.GetDefaultValue(290);
    /// <summary>
    /// Scaling goes through ToScale rather than ToLayoutUnits.
    /// </summary>
    private static readonly int DefaultScaling = PointConverter.ToScale((int)RunFormat.GetDefaultValue(150));
    private static readonly bool DefaultIsSnapped = RunFormat.GetDefaultValue(330) == (object)ExportFlag.Enabled;
    private static readonly LigatureKind DefaultLigatures = (LigatureKind)RunFormat.GetDefaultValue(45);
    private static readonly ZenbeMex.EmphasisMark DefaultEmphasisMark = (ZenbeMex.EmphasisMark)RunFormat.GetDefaultValue(770);
    private static readonly LocaleId DefaultLocale = LocaleId.Empty;
    private static readonly FontFeatureSet DefaultFeatures = FontFeatureSet.None;
    private static readonly ScriptKind DefaultScript = ScriptKind.Default;
    private static readonly ZenbeMex.NumSpacing DefaultNumSpacing = ZenbeMex.NumSpacing.Default;
    private static readonly FieldFlags DefaultFieldFlags = FieldFlags.Default;

    //----------------------------------------------------------------------

    public override bool Equals(object obj)
    {
        bool ret;

        // The same reference short-circuits the whole property comparison.
        if (RunFormatting.ReferenceEquals(this, obj))
        {
            ret = true;
        }
        else
        {
            // The cast below runs only when EqualsCore returns true, so an object that passes
            // EqualsCore but is not a RunFormatting would throw InvalidCastException.
            ret = this.EqualsCore(obj);

            if (ret)
            {
                RunFormatting other = (RunFormatting)obj;

                // Font names compare ordinally, so "Arial" and "arial" differ; colors and locale
                // use their AreEqual helpers, and effect and direction use object.Equals, which
                // treats two nulls as equal.
                ret =
                    String.Equals(this.GetFontName(), other.GetFontName(), StringComparison.Ordinal)
                    && String.Equals(this.GetComplexFontName(), other.GetComplexFontName(), StringComparison.Ordinal)
                    && String.Equals(this.GetEastAsianFontName(), other.GetEastAsianFontName(), StringComparison.Ordinal)
                    && ColorValue.AreEqual(this.GetColor(), other.GetColor())
                    && ColorValue.AreEqual(this.GetHighlightColor(), other.GetHighlightColor())
                    && this.GetSize() == other.GetSize()
                    && this.GetComplexSize() == other.GetComplexSize()
                    && this.GetSpacing() == other.GetSpacing()
                    && this.GetPosition() == other.GetPosition()
                    && this.stamp == other.stamp
                    && (this.GetBorder()).Equals(other.GetBorder())
                    && this.GetUnderline() == other.GetUnderline()
                    && ColorValue.AreEqual(this.GetUnderlineColor(), other.GetUnderlineColor())
                    && ColorValue.AreEqual(this.GetShadingColor(), other.GetShadingColor())
                    && (this.GetStyle()).Equals(other.GetStyle())
                    && (this.GetComplexStyle()).Equals(other.GetComplexStyle())
                    && this.GetKerning() == other.GetKerning()
                    && (this.GetFeatures()).Equals((object)other.GetFeatures())
                    && object.Equals(this.GetEffect(), other.GetEffect())
                    && (this.GetCaps()).Equals(other.GetCaps())
                    && (this.GetVerticalPosition()).Equals(other.GetVerticalPosition())
                    && this.GetStrike() == other.GetStrike()
                    && this.GetShadow() == other.GetShadow()
                    && this.GetScaling() == other.GetScaling()
                    && this.GetNumSpacing() == other.GetNumSpacing()
                    && this.GetScript() == other.GetScript()
                    && this.GetEmphasisMark() == other.GetEmphasisMark()
                    && this.GetFieldFlags() == other.GetFieldFlags()
                    && this.GetLigatures() == other.GetLigatures()
                    && object.Equals(this.GetDirection(), other.GetDirection())
                    && LocaleId.AreEqual(this.GetLocale(), other.GetLocale())
                    && this.IsHidden() == other.IsHidden();
            }
        }
        return ret;
    }
}
//----------------------------------------------------------------------

internal sealed partial class PropertyBag : StateOwnerBase
{
    /// <summary>
    /// A fresh bag gets its own Hashtable; the restore constructor stores the dictionary returned
    /// by GetRoot without copying it here.
    /// </summary>
    private readonly System.Collections.IDictionary elements;
    private readonly BagHandle handle;
    private readonly bool fullXml;


    //----------------------------------------------------------------------

    /// <summary>
    /// Constructor.
    /// </summary>
    internal PropertyBag(bool fullXml)
        : base()
    {
        this.elements = new System.Collections.Hashtable();
        // The one-argument handle constructor gives the handle its own new Hashtable, separate
        // from elements.
        this.handle = new BagHandle(this);
        this.fullXml = fullXml;
    }

    //----------------------------------------------------------------------

    /// <summary>
    /// Restore constructor.
    /// </summary>
    internal PropertyBag(object savedDataObject)
        : base()
    {
        // The as cast yields null for a null or non-SavedState argument, and the next line then
        // throws NullReferenceException.
        SavedState savedData = savedDataObject as SavedState;

        this.elements = savedData.GetRoot();
        // A restored handle is built over the saved XML tree dictionary rather than a new one.
        this.handle = new BagHandle(this, savedData.GetXmlTree());
        this.fullXml = savedData.IsFullXml();
    }

    //----------------------------------------------------------------------

    private sealed class BagHandle : IndexedTreeBase
    {
        private readonly StateOwnerBase parent;
        private readonly System.Collections.IDictionary elementsCollection;


        //----------------------------------------------------------------------

        internal BagHandle(StateOwnerBase parent)
            : this(parent, new System.Collections.Hashtable())
        {
        }

        //----------------------------------------------------------------------

        internal BagHandle(StateOwnerBase parent, System.Collections.IDictionary elementsCollection)
            : base()
        {
            this.parent = parent;
            this.elementsCollection = elementsCollection;
        }

    }

    //----------------------------------------------------------------------

    // Keeps restoring information.
    private sealed partial class SavedState
    {
        private readonly System.Collections.IDictionary root;
        private readonly System.Collections.IDictionary xmlTree;
        private readonly bool fullXml;

        internal SavedState(bool fullXml, System.Collections.IDictionary root, System.Collections.IDictionary xmlTree)
        {
            this.root = root;
            // The XML tree is copied into a new Hashtable, while root is kept by reference, so
            // later changes to the caller's XML tree do not reach the saved state but changes to
            // root do; a null xmlTree throws ArgumentNullException.
            this.xmlTree = new System.Collections.Hashtable(xmlTree);

            this.fullXml = fullXml;
        }
    }
}
