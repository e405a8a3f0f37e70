/*
 * Builds positioned drawable shapes from a visited glyph tree, and reads text-box formatting
 * attributes from a document reader into font properties. PositionedShapeCollector is driven by
 * visitor callbacks in nested order: Enter(CategorizedNodeList) allocates per-glyph arrays; each
 * Glyph2 gathers contours; each Contour gathers transformed, offset vertex points;
 * Leave(CategorizedNodeList) runs every shape through the layout with the combined transform and
 * the shared bounds. FormattingReader loops over the current element's attributes and dispatches
 * on each local name. Most values go straight into FontProperties, but some paired values are held
 * in locals and combined only after the loop. StringKey, PolylineGeometry and the small classes
 * supply keys, polyline geometry and named items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

/// <summary>
/// Callbacks must come in tree order: the list's Enter before any glyph, a glyph's Enter before its
/// contours, and a contour's Enter before its vertices, because each Enter creates the buffer the
/// inner callbacks fill.
/// </summary>
internal sealed class PositionedShapeCollector : NodeVisitor4
{
    /// <summary>
    /// Stays null until the first Leave(CategorizedNodeList), so GetShapes returns null before
    /// that.
    /// </summary>
    private List<Drawable> shapes;
    /// <summary>
    /// Parallel to glyphs: slot i holds the shape built from the i-th visited glyph, and both are
    /// filled at the same index.
    /// </summary>
    private DrawingShape[] drawingShapes;
    private Glyph2[] glyphs;
    /// <summary>
    /// Union of the bounds of flagged glyphs only; Empty means no flagged glyph has been seen yet.
    /// </summary>
    private RectangleF bounds = System.Drawing.RectangleF.Empty;
    private PointList2 points;
    private List<PathFigure> figures;
    private readonly AffineMatrix2 transform;
    /// <summary>
    /// Rebuilt on every Enter(CategorizedNodeList) from parentTransform (when present) and then
    /// transform, and handed to the layout.
    /// </summary>
    private AffineMatrix2 combinedTransform;
    private readonly AffineMatrix2 parentTransform;
    private readonly IShapeLayout layout;
    /// <summary>
    /// The offsets are added after the vertex transform, so they are not scaled or rotated by it.
    /// </summary>
    private readonly float offsetX;
    private readonly float offsetY;
    /// <summary>
    /// Next free slot in the arrays; it advances once per Leave(Glyph2).
    /// </summary>
    private int index;
    private readonly BoundsCalculator boundsCalculator;

    internal PositionedShapeCollector(AffineMatrix2 transform, AffineMatrix2 parentTransform, float offsetX, float offsetY, IShapeLayout layout)
    {
        this.transform = transform;
        this.parentTransform = parentTransform;
        this.layout = layout;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        boundsCalculator = new BoundsCalculator();
    }

    public override void Enter(CategorizedNodeList list)
    {
        // Arrays are sized from list.GetCount(), so more Glyph2 visits than that count would raise
        // IndexOutOfRangeException in Leave(Glyph2).
        drawingShapes = new DrawingShape[list.GetCount()];
        combinedTransform = new AffineMatrix2();
        glyphs = new Glyph2[list.GetCount()];
        bounds = System.Drawing.RectangleF.Empty;
        // The parent is multiplied in before the collector's own transform. With no parent, only
        // transform goes into the fresh matrix.
        if (parentTransform != null)
            combinedTransform.Multiply(parentTransform);
        combinedTransform.Multiply(transform);
        index = 0;
    }

    public override void Leave(CategorizedNodeList list)
    {
        // Layout runs only here, after every glyph is visited, because bounds must already include
        // all flagged glyphs. Slots never filled stay null and are still passed to Layout.
        for (int i = 0; i < drawingShapes.Length; i++)
        {
            drawingShapes[i] = layout.Layout(drawingShapes[i], glyphs[i], combinedTransform, bounds);
        }
        shapes = new List<Drawable>(drawingShapes.Length);
        shapes.AddRange(drawingShapes);
        // The arrays are released once their results are copied into shapes.
        drawingShapes = null;
    }

    public override void Enter(Glyph2 path)
    {
        // Each glyph starts a fresh figure list, which Leave(Glyph2) copies into its shape's path.
        figures = new List<PathFigure>();
    }

    public override void Leave(Glyph2 path)
    {
        DrawingShape shape = new DrawingShape();
        shape.GetPath().GetFigures().AddRange(figures);
        drawingShapes[index] = shape;
        glyphs[index] = path;
        // Only glyphs whose style passes FlagChecker add to the shared bounds.
        if (FlagChecker.IsSet(path.GetStyle()))
        {
            RectangleF rectangleF = boundsCalculator.GetBounds(shape);
            // The Empty check keeps the origin out of the union: Union(Empty, (5,5,10,10)) would
            // give (0,0,15,15), whereas the first flagged rectangle is taken as it stands. A later
            // (20,0,5,5) then yields (5,0,20,15).
            bounds = bounds == System.Drawing.RectangleF.Empty ? rectangleF : System.Drawing.RectangleF.Union(bounds, rectangleF);
        }
        index++;
    }

    public override void Enter(Contour contour)
    {
        points = new PointList2();
    }

    public override void Leave(Contour contour)
    {
        // The figure's closed flag comes from the contour; points is cleared afterwards, so
        // vertices are only valid between a contour's Enter and Leave.
        figures.Add(PathFigure.Create(points, false, contour.IsClosed()));
        points = null;
    }

    public override void Enter(ChangeSet vertex)
    {
        // Vertices use transform, not combinedTransform, plus the offsets. A vertex mapped to
        // (3,4) with offsets (10,20) is stored as (13,24).
        ChangeSet transformed = transform.TransformPoint(vertex);
        points.Add(new PointF((float)transformed.GetX() + offsetX, (float)transformed.GetY() + offsetY));
    }

    internal List<Drawable> GetShapes()
    {
        return shapes;
    }
}

internal sealed class DefaultNamedItem : NamedItemBase2
{
    /// <summary>
    /// The base name comes from a string-table entry.
    /// </summary>
    internal DefaultNamedItem() : base(StringTable2.Lookup(-2076441875))
    {
    }
}

/// <summary>
/// Points are available only after LoadPoints has read them from the source; GetFlags, IsSet and
/// GetPoints all read that array.
/// </summary>
internal sealed class PolylineGeometry : ResolvableBase
{
    private PointF[] points;

    public PolylineGeometry()
    {
    }

    protected override void LoadPoints()
    {
        SetPoints(GetSource().ReadPoints());
    }

    public override PathData GetFlags()
    {
        return GeometryFactory.FromPolyline(GetPoints(), true);
    }

    /// <summary>
    /// True when the polyline has zero or one point.
    /// </summary>
    public override bool IsSet()
    {
        return GetPoints().Length <= 1;
    }

    public PointF[] GetPoints()
    {
        return points;
    }

    private void SetPoints(PointF[] value)
    {
        points = value;
    }
}

/// <summary>
/// Equality needs the base KeyBase comparison to hold and the names to match ordinally
/// (case-sensitive). The hash combines kind and name, so keys that differ only in tag share a hash
/// code.
/// </summary>
internal sealed class StringKey : KeyBase, IEquatable<StringKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    public StringKey(string name) : this(name, ChunkTag.None)
    {
    }

    public StringKey(string name, ChunkTag tag) : base(KeyKind.Name, tag)
    {
        // A null name throws ArgumentNullException at construction, so GetName never returns null.
        this.name = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2077860122));
    }

    public string GetName()
    {
        return name;
    }

    public override bool Equals(KeyBase other)
    {
        // A KeyBase that is not a StringKey becomes null through the cast, so the result is false.
        return Equals(other as StringKey);
    }

    public bool Equals(StringKey other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        return base.Equals(other) && string.Equals(GetName(), other.GetName());
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as StringKey);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.Combine(GetKind(), GetName());
    }
}

internal sealed class ColorValue : GridBase
{
    public ColorValue(int row, int column, byte value) : base(row, column, value)
    {
    }
}

internal static partial class FormattingReader
{
    /// <summary>
    /// String-table keys of attribute names that ReadFormatting reports as major formatting loss,
    /// rather than with the generic unknown-attribute warning.
    /// </summary>
    private static readonly int[] UnsupportedAttributeKeys =
    {
        -2076309955, -2076575624, -2076575645, -2076298277, -2076575557, -2076575576,
        -2076575496, -2076574949, -2076574970, -2076574909, -2076574867, -2076574833,
        -2076574807, -2076575209, -2076575188, -2076309670, -2076575105, -2076575135,
        -2076298309, -2076575064, -2076574451, -2076574384, -2076574296, -2076298377,
        -2076574250, -2076574212, -2076574694, -2076574676, -2076574648, -2076574604,
        -2076574576, -2076574538, -2076574488, -2076573929, -2076573890, -2076573915,
        -2076574508, -2076984789, -2076573876, -2076573836, -2076573804, -2076573771
    };

    /// <summary>
    /// Does nothing when no property was read. Otherwise, any existing layout's entries are copied
    /// into the new properties through CopyEntriesTo, and the result replaces the layout.
    /// </summary>
    internal static void ApplyFormatting(DocumentContext9 context, TextBoxSettings settings)
    {
        FontProperties properties = ReadFormatting(context, settings);
        if (properties.Count() > 0)
        {
            if (settings.GetLayout() != null)
                settings.GetLayout().CopyEntriesTo(properties);
            settings.SetLayout(properties);
        }
    }

    internal static FontProperties ReadFormatting(DocumentContext9 context, TextBoxSettings settings)
    {
        FontProperties properties = new FontProperties();
        PathDataStream reader = context.GetReader();
        // The size attribute is read before the loop, because ReadScaledValue needs baseSize
        // whatever the attribute order. A value ending in the checked suffix falls back to the
        // same default as a missing attribute.
        string sizeText = reader.GetAttribute(StringTable2.Lookup(-2076936242), StringTable2.Lookup(-2076575739));
        if (sizeText.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
        {
            sizeText = StringTable2.Lookup(-2076575739);
        }
        int baseSize = MathUtils.ParseUnitValue(sizeText);
        // These pairs and the four composite parts are buffered, because each pair is combined
        // only after every attribute has been read.
        string value380 = string.Empty;
        string extra380 = string.Empty;
        string value390 = string.Empty;
        string extra390 = string.Empty;
        string value340 = string.Empty;
        string extra340 = string.Empty;
        string compositeSecond = string.Empty;
        string compositeFirst = string.Empty;
        string compositeThird = string.Empty;
        string compositeFourth = string.Empty;
        // Created lazily by ReadInversion or ReadRotation and shared between them, so both flags
        // land in one state.
        LayoutState6 layoutState = null;
        reader.MoveToElement();
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            // Attributes handled by TryReadCommonAttribute skip all the name checks below.
            if (TryReadCommonAttribute(context, settings, properties, value))
            {
                continue;
            }
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076575694))
            {
                ReadAutoHyphenation(context.GetDocument().GetSettingsState(), settings, value);
            }
            else if (name == StringTable2.Lookup(-2076432218))
            {
                ReadEmphasis(context, value, properties, settings);
            }
            else if (name == StringTable2.Lookup(-2076904382))
            {
                properties.SetValue(160, FormatHelper3.ParseColor(value));
            }
            else if (name == StringTable2.Lookup(-2076575594))
            {
                if (value == StringTable2.Lookup(-2076897078))
                {
                    properties.SetValue(90, BoolValueWrapper.True);
                }
            }
            else if (name == StringTable2.Lookup(-2076575523))
            {
                ReadPairFlags(value, properties);
            }
            else if (name == StringTable2.Lookup(-2076574943))
            {
                ReadStyleFlags(context, value, properties);
            }
            else if (name == StringTable2.Lookup(-2076574773))
            {
                ReadScaledValue(value, properties, baseSize);
            }
            else if (name == StringTable2.Lookup(-2076356730))
            {
                value380 = value;
            }
            else if (name == StringTable2.Lookup(-2076309742))
            {
                extra380 = value;
            }
            else if (name == StringTable2.Lookup(-2076575710))
            {
                value390 = value;
            }
            else if (name == StringTable2.Lookup(-2076574721))
            {
                extra390 = value;
            }
            else if (name == StringTable2.Lookup(-2076575173))
            {
                value340 = value;
            }
            else if (name == StringTable2.Lookup(-2076575147))
            {
                extra340 = value;
            }
            else if (name == StringTable2.Lookup(-2076939467))
            {
                // The shading parsed from the value is merged with whatever is already stored
                // under 370.
                properties.SetValue(370, FormatHelper3.ApplyShadingColor(value, (ZenbeMex.Shading)properties[370]));
            }
            else if (name == StringTable2.Lookup(-2076940039))
            {
                // One literal maps to 0; any other value is parsed as an integer.
                int number = value == StringTable2.Lookup(-2076939930) ? 0 : MathUtils.ParseInteger(value);
                properties.SetValue(150, number);
            }
            else if (name == StringTable2.Lookup(-2076440638))
            {
                // Key 130 is set true or false only for these two literals; other values leave it
                // unset.
                if (value == StringTable2.Lookup(-2076936680))
                {
                    properties.SetValue(130, BoolValueWrapper.True);
                }
                else if (value == StringTable2.Lookup(-2076897078))
                {
                    properties.SetValue(130, BoolValueWrapper.False);
                }
            }
            else if (name == StringTable2.Lookup(-2076574749))
            {
                if (value == StringTable2.Lookup(-2076897078))
                {
                    properties.SetValue(310, ZenbeMex.TextEffect.BlinkingBackground);
                }
            }
            else if (name == StringTable2.Lookup(-2076575093))
            {
                // The suffix is removed everywhere in the value before it is parsed as a double.
                properties.SetValue(290, NumberFormatter3.ParseDouble(value.Replace(StringTable2.Lookup(-2076896335), string.Empty)));
            }
            else if (name == StringTable2.Lookup(-2076575046))
            {
                // Any value except the checked literal turns key 100 on.
                if (value != StringTable2.Lookup(-2076936680))
                {
                    properties.SetValue(100, BoolValueWrapper.True);
                }
            }
            else if (name == StringTable2.Lookup(-2076575010))
            {
                // Validation can only warn; the value is kept either way.
                compositeSecond = ValidateValue(context, value);
            }
            else if (name == StringTable2.Lookup(-2076574981))
            {
                compositeFirst = value;
            }
            else if (name == StringTable2.Lookup(-2076574422))
            {
                compositeFourth = value;
            }
            else if (name == StringTable2.Lookup(-2076574338))
            {
                compositeThird = value;
            }
            else if (name == StringTable2.Lookup(-2076575008))
            {
                // Skips key 450 for one literal and parses every other value as a color.
                if (value != StringTable2.Lookup(-2076573750))
                {
                    properties.SetValue(450, FormatHelper3.ParseColor(value));
                }
            }
            else if (name == StringTable2.Lookup(-2076574364))
            {
                layoutState = ReadInversion(context, layoutState);
            }
            else if (name == StringTable2.Lookup(-2076574334))
            {
                layoutState = ReadRotation(context, settings, value, layoutState);
            }
            else if (name == StringTable2.Lookup(-2076574720))
            {
                settings.SetLocked(value == StringTable2.Lookup(-2076897078));
            }
            else if (name == StringTable2.Lookup(-2076575659))
            {
                if (value == StringTable2.Lookup(-2076897078))
                {
                    properties.SetValue(220, 3);
                }
            }
            else if (IsUnsupportedAttribute(name))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076285371));
            }
            else
            {
                context.Warn(StringTable2.Lookup(-2076285371), reader.GetLocalName());
            }
        }
        // Key 780 is written only if inversion or rotation created a state.
        if (layoutState != null)
        {
            properties.SetValue(780, layoutState);
        }
        // Each pair is combined here, so a second value read before its first still pairs
        // correctly.
        SetCombinedValue(properties, 380, value380, extra380);
        SetCombinedValue(properties, 390, value390, extra390);
        SetCombinedValue(properties, 340, value340, extra340);
        SetComposite(properties, compositeFirst, compositeSecond, compositeThird, compositeFourth);
        return properties;
    }

    /// <summary>
    /// A linear scan that looks up each key on every call; a null name is never a match.
    /// </summary>
    private static bool IsUnsupportedAttribute(string name)
    {
        if (name == null)
            return false;
        foreach (int key in UnsupportedAttributeKeys)
        {
            if (name == StringTable2.Lookup(key))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Warns unless the value is one of two literals, and always returns it unchanged.
    /// </summary>
    private static string ValidateValue(DocumentContext9 context, string value)
    {
        if (value != StringTable2.Lookup(-2076720487) && value != StringTable2.Lookup(-2076997564))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076285371), StringTable2.Lookup(-2076575010), value);
        }
        return value;
    }

    /// <summary>
    /// Nothing is stored without a valid first value, and a second value alone is ignored. With
    /// both, they are formatted into one string before packing; otherwise first is packed alone.
    /// </summary>
    private static void SetCombinedValue(FontProperties properties, int key, string first, string second)
    {
        if (!StringHelper.IsValid(first))
        {
            return;
        }
        int num;
        if (StringHelper.IsValid(second))
        {
            string value = string.Format(StringTable2.Lookup(-2076911707), first, second);
            num = ValueConverter2.ToPackedValue(value);
        }
        else
        {
            num = ValueConverter2.ToPackedValue(first);
        }
        properties.SetValue(key, num);
    }

    private static void SetComposite(FontProperties properties, string first, string second, string third, string fourth)
    {
        // Key 140 is set when the first part is valid, or when the third or second part equals its
        // checked literal, even if the first part is empty.
        if (StringHelper.IsValid(first) || third == StringTable2.Lookup(-2076294436) || second == StringTable2.Lookup(-2076997564))
        {
            properties.SetValue(140, ValueConverter2.CreateComposite(first, second, third, fourth));
        }
    }

    private static LayoutState6 ReadRotation(DocumentContext9 context, TextBoxSettings settings, string value, LayoutState6 state)
    {
        // C# % keeps the sign, so 450 gives 90 (rotated), 200 gives 200 (not rotated) and -200
        // stays -200 (rotated).
        if (IsRotatedAngle(NumberFormatter3.ParseAngle(value) % 360))
        {
            if (state == null)
            {
                state = CreateLayoutState(context);
            }
            state.SetRotated(true);
        }
        // Orientation is set from the raw value only when no layout state exists. An earlier
        // inversion therefore suppresses it even for an angle that is not rotated.
        if (state == null)
        {
            settings.SetOrientation(ValueConverter2.ToTextOrientation(context.GetReader().GetValue()));
        }
        return state;
    }

    /// <summary>
    /// The negative range is the positive one shifted by 360: -315..-180 matches 45..180, so either
    /// sign of the same angle gives the same answer.
    /// </summary>
    private static bool IsRotatedAngle(int angle)
    {
        if (angle >= 45 && angle < 180)
        {
            return true;
        }
        if (angle >= -315 && angle < -180)
        {
            return true;
        }
        return false;
    }

    private static LayoutState6 ReadInversion(DocumentContext9 context, LayoutState6 state)
    {
        // Reads the value from the reader directly, not from the value ReadFormatting already
        // holds.
        if (context.GetReader().GetValue() == StringTable2.Lookup(-2076940181))
        {
            if (state == null)
            {
                state = CreateLayoutState(context);
            }
            state.SetInverted(true);
        }
        return state;
    }

    /// <summary>
    /// Key 200 is always set. A value with a valid URI prefix also stores a link under 210.
    /// </summary>
    private static void ReadScaledValue(string value, FontProperties properties, int baseSize)
    {
        if (StringHelper.IsValid(FormatHelper3.GetUriPrefix(value)))
        {
            properties.SetValue(210, ValueConverter2.ToLink(value));
        }
        properties.SetValue(200, FormatHelper3.ParseScaledValue(value, baseSize));
    }

    private static void ReadStyleFlags(DocumentContext9 context, string value, FontProperties properties)
    {
        // The outcome depends on attribute order. For the first literal, key 80 is set true only
        // if neither 80 nor 300 was set earlier, for example by ReadPairFlags. The second literal
        // clears both keys, and any other value only warns.
        if (!(value == StringTable2.Lookup(-2076799836)))
        {
            if (!(value == StringTable2.Lookup(-2076936680)))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076285371), StringTable2.Lookup(-2076573995), context.GetReader().GetValue());
            }
            else
            {
                properties.SetValue(80, BoolValueWrapper.False);
                properties.SetValue(300, BoolValueWrapper.False);
            }
        }
        else if (!properties.ContainsAnyKey(new int[2]
        {
            80,
            300
        }))
        {
            properties.SetValue(80, BoolValueWrapper.True);
        }
    }

    /// <summary>
    /// Each literal sets 80 and 300 to opposite values; other values change nothing.
    /// </summary>
    private static void ReadPairFlags(string value, FontProperties properties)
    {
        if (value == StringTable2.Lookup(-2076907319))
        {
            properties.SetValue(80, BoolValueWrapper.False);
            properties.SetValue(300, BoolValueWrapper.True);
        }
        else if (value == StringTable2.Lookup(-2076997559))
        {
            properties.SetValue(80, BoolValueWrapper.True);
            properties.SetValue(300, BoolValueWrapper.False);
        }
    }

    private static void ReadEmphasis(DocumentContext9 context, string value, FontProperties properties, TextBoxSettings settings)
    {
        // One literal sets key 120 true and two others warn. A further literal sets it false only
        // when an ancestor style defines 120, so there is something to override. All other values
        // are ignored.
        if (!(value == StringTable2.Lookup(-2076830917)))
        {
            if (value == StringTable2.Lookup(-2076830933) || value == StringTable2.Lookup(-2076430726))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076285371), StringTable2.Lookup(-2076573975), context.GetReader().GetValue());
            }
            else if (value == StringTable2.Lookup(-2076936680))
            {
                if (HasInheritedValue(context, settings))
                {
                    properties.SetValue(120, BoolValueWrapper.False);
                }
            }
        }
        else
        {
            properties.SetValue(120, BoolValueWrapper.True);
        }
    }

    /// <summary>
    /// Walks the base-style chain through the context's styles. It stops with false at an empty
    /// base name or a base that is not found as TextBoxSettings, and with true at the first base
    /// whose layout contains key 120.
    /// </summary>
    private static bool HasInheritedValue(DocumentContext9 context, TextBoxSettings settings)
    {
        TextBoxSettings current = settings;
        while (current != null)
        {
            if (string.IsNullOrEmpty(current.GetBaseName()))
            {
                return false;
            }
            TextBoxSettings baseSettings = context.GetStyles().Find(current.GetBaseName(), current.GetName()) as TextBoxSettings;
            if (baseSettings == null)
            {
                return false;
            }
            if (baseSettings.GetLayout() != null && baseSettings.GetLayout().ContainsKey(120))
            {
                return true;
            }
            current = baseSettings;
        }
        return false;
    }

    private static void ReadAutoHyphenation(DocumentSettingsState state, TextBoxSettings settings, string value)
    {
        bool autoHyphenation = value == StringTable2.Lookup(-2076897078);
        // Only the specially named settings with no owner updates the document-wide hyphenation
        // option.
        if (settings.GetName() == StringTable2.Lookup(-2076890679) && settings.GetOwner() == null)
        {
            state.HyphenationOptions.AutoHyphenation = autoHyphenation;
        }
        // Anchor key 1410 stores the inverse of the flag and is written only if not already set,
        // so an existing value is kept.
        if (settings.GetAnchor().GetValue(1410) == null)
        {
            settings.GetAnchor().SetValue(1410, !autoHyphenation);
        }
    }

    private static LayoutState6 CreateLayoutState(DocumentContext9 context)
    {
        LayoutState6 state = new LayoutState6();
        // Reads and then advances the context counter, so each layout state created through this
        // method gets the next index.
        state.SetIndex(context.GetNextLayoutIndex());
        context.SetNextLayoutIndex(context.GetNextLayoutIndex() + 1);
        return state;
    }
}
