/*
 * Flattens path geometry into parallel point lists and builds style entries and a three-part style
 * reference. ExportableStyledNode takes the base style set and adds a suffixed copy of up to four
 * keyed entries. StyleReference4 holds a resource key, an optional name and a scope token, which
 * it serializes in that order. PathGeometryBuilder is passed to PathData.Accept, which calls it
 * back for each figure and segment, and it records each vertex with a kind and a marker.
 */
using System.Drawing;

internal abstract class ExportableStyledNode : ResourceBase
{
    protected ExportableStyledNode(string drawChar, string fontName, string fontFamily,
        string fontFile, string altFontIdxStr)
        : base(drawChar, fontName, fontFamily, fontFile, altFontIdxStr)
    {
    }

    internal override PropertyBag5 BuildStyleSet(ArgumentList3 fontSettings, bool adjust, bool allowDirectMapping)
    {
        // A null base result means no style set, so it is returned unchanged rather than wrapped.
        PropertyBag5 fontInfo = base.BuildStyleSet(fontSettings, adjust, allowDirectMapping);

        if (fontInfo == null)
            return null;

        RuleSink sink = new(fontInfo);
        // The four keys are copied in this fixed order; any key with no entry in fontInfo is
        // skipped by AddNamedCopy.
        AddNamedCopy(sink, fontInfo, GetFirstKey());
        AddNamedCopy(sink, fontInfo, GetSecondKey());
        AddNamedCopy(sink, fontInfo, GetThirdKey());
        AddNamedCopy(sink, fontInfo, GetFourthKey());

        return sink.Build();
    }

    private static void AddNamedCopy(RuleSink sink, PropertyBag5 fontInfo, string key)
    {
        PropertyItem2 value = fontInfo[key];
        // Missing keys give null here and add nothing; a present key yields a new attribute named
        // key plus a looked-up suffix, holding the same value.
        if (value != null)
            sink.Add(new NamedAttribute(key + StringTable2.Lookup(-2076441661), value.GetValue(), false));
    }
}

internal sealed partial class StyleReference4 : NodeBase2
{
    private readonly ResourceKey2 resourceKey;

    private readonly NameHandle nameHandle;

    private readonly ScopeToken scopeToken;

    public StyleReference4(ResourceKey2 font, string id, ScopeToken numberStyle)
    {
        resourceKey = font;
        // A null id leaves nameHandle null, so GetName then returns null instead of throwing.
        nameHandle = id == null ? null : new NameHandle(id, true);
        scopeToken = numberStyle;
    }

    public static readonly ResourceKey2 DefaultResource = KnownOids.BranchG.CreateChild(StringTable2.Lookup(-2076898735));

    public static StyleReference4 FromObject(object obj)
    {
        if (obj == null)
            return null;

        // An existing StyleReference4 is returned as the same instance; anything else is parsed
        // through ArgumentList.Read.
        StyleReference4 other = obj as StyleReference4;
        if (other != null)
            return other;

        return new StyleReference4(ArgumentList.Read(obj));
    }

    public static StyleReference4 FromSource(SourceStream reader, bool read)
    {
        return new StyleReference4(ArgumentList.Read(reader, read));
    }

    public static StyleReference4 FromSourceStrict(SourceStream reader, bool read)
    {
        return new StyleReference4(ArgumentList.ReadStrict(reader, read));
    }

    public ResourceKey2 GetResourceId()
    {
        return resourceKey;
    }

    public ScopeToken GetScopeToken()
    {
        return scopeToken;
    }

    public string GetName()
    {
        return nameHandle?.GetText();
    }

    public NameHandle GetNameHandle()
    {
        return nameHandle;
    }

    public override AsnObject Serialize()
    {
        // The items go in resourceKey, nameHandle, scopeToken order.
        ItemList5 crcArr = new(3);
        crcArr.Add(resourceKey);
        crcArr.Add(nameHandle);
        crcArr.Add(scopeToken);

        return new ValueCollection2(crcArr);
    }
}

internal sealed class PathGeometryBuilder : IAcceptanceRule
{
    private bool startPending;
    private readonly System.Collections.Generic.List<PointF> points = new();
    private readonly System.Collections.Generic.List<PathPointKind> pointKinds = new();
    private readonly System.Collections.Generic.List<PathPointMarkers> markers = new();

    public PathGeometryBuilder()
    {
    }

    public void AppendTo(PathData path)
    {
        path.Accept(this);
    }

    bool IAcceptanceRule.CanAccept(PathFigure gpr)
    {
        // Flags the next added point as the figure's Start, whatever kind its segment asks for.
        startPending = true;
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure gpr)
    {
        // startPending still true means the figure added no points, so nothing is marked; this
        // keeps the previous figure's last point, or an empty list, untouched.
        bool needToPop = startPending;
        if (gpr.IsClosed() && !needToPop)
        {
            // Example: a closed figure from a three-point shape gives kinds Start, Line, Line and
            // markers None, None, CloseSubpath.
            markers[markers.Count - 1] = PathPointMarkers.CloseSubpath;
        }

        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 shape)
    {
        for (int i = 0; i < shape.GetPoints().GetCount(); i++)
            AddPoint(shape.GetPoints()[i], PathPointKind.Line);

        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        // The start point is added as Line, becoming Start only if it opens the figure; the two
        // controls and the end point are Bezier.
        AddPoint(segment.GetStartPoint(), PathPointKind.Line);
        AddPoint(segment.GetControlPoint1(), PathPointKind.Bezier);
        AddPoint(segment.GetControlPoint2(), PathPointKind.Bezier);
        AddPoint(segment.GetEndPoint(), PathPointKind.Bezier);

        return true;
    }

    private void AddPoint(PointF pt, PathPointKind ptTypeIn)
    {
        PathPointKind ptType = ptTypeIn;
        if (startPending)
        {
            ptType = PathPointKind.Start;
            startPending = false;
        }

        // Every call appends one entry to each of the three lists, so an index refers to the same
        // vertex in all of them.
        points.Add(pt);
        PointKinds().Add(ptType);
        SegmentTypes().Add(PathPointMarkers.None);
    }

    /// <summary>
    /// This is the list of all vertices contained by the shape.
    /// </summary>
    public System.Collections.Generic.IList<PointF> Points()
    {
        return points;
    }

    /// <summary>
    /// This is the list of <see cref="PathPointKind"/> enumerations for each matching vertex.
    /// </summary>
    public System.Collections.Generic.IList<PathPointKind> PointKinds()
    {
        return pointKinds;
    }

    /// <summary>
    /// This is the list of <see cref="PathPointMarkers"/> values for each matching vertex.
    /// </summary>
    public System.Collections.Generic.IList<PathPointMarkers> SegmentTypes()
    {
        return markers;
    }
}
