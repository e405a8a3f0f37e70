/*
 * Handlers here override hooks of CAD read and write base classes. Some read fields only to
 * advance the stream and write zero placeholders in the same order; others move values between a
 * viewport, polyline or linetype table and the stream. A hatch path builder gathers transformed
 * Bezier curves, point lists and text shapes as pending point arrays or groups. FinalizePaths
 * turns the pending arrays into groups, and BuildHatchResult hands the groups out with a scaled
 * pen and brush, then empties the builder. A code page mapper converts both ways between the
 * numbers 0 to 44 and a code page enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Each read override consumes fields and discards them, and its write counterpart emits zeros of
/// matching kinds in the same order, keeping the written layout identical to what the reads expect.
/// </summary>
internal class ViewportDefaults : CadLeaderHandler
{
    protected override void ReadExtensionData()
    {
        // The value is read only to move past it; WriteExtensionData writes 0 in its place.
        double dimOffset = ReadDoubleField();
    }
    protected override void WriteExtensionData()
    {
        reader.WriteDouble(0);
    }
    protected override void ReadTrailingData3()
    {
        // Layout is a short, a double, two bits, two shorts, then two bits; every value is
        // dropped, and WriteTrailingData3 mirrors this order with zeros and false flags.
        short flag = ReadShort();
        ReadDoubleField();
        ReadBit();
        ReadBit();
        ReadShort();
        ReadShort();
        ReadBit();
        ReadBit();
    }
    protected override void WriteTrailingData3()
    {
        reader.WriteSmallInt(0);
        reader.WriteDouble(0);
        reader.WriteFlag(false);
        reader.WriteFlag(false);
        reader.WriteSmallInt(0);
        reader.WriteSmallInt(0);
        reader.WriteFlag(false);
        reader.WriteFlag(false);
    }
}

/// <summary>
/// Each override runs one setup step and then defers to the base, and Process also commits
/// afterwards, so every setup call must stay ahead of its base call.
/// </summary>
internal sealed class ObjectRecordHandler3 : MeshObjectHandler
{
    public override void ReadBody()
    {
        // Clearing first means the base body read starts from an empty buffer rather than whatever
        // an earlier call left in it.
        ClearBuffer();
        base.ReadBody();
    }
    public override void Process(BitWriter5 stream)
    {
        // The base processing sits between StartNewBuffer and CommitBuffer; moving either call
        // changes what the commit covers.
        StartNewBuffer();
        base.Process(stream);
        CommitBuffer();
    }
    internal override string ReadText()
    {
        return ReadString();
    }
    internal override void WriteText(string value)
    {
        WriteString(value);
    }
    protected override void ReadTail()
    {
        // The owner handle position is sought before the base tail read runs.
        SeekToOwnerHandle();
        base.ReadTail();
    }
    protected override void WriteFields(BitWriter5 stream)
    {
        // The handle base is reset before the base writes the fields.
        ResetHandleBase();
        base.WriteFields(stream);
    }
}

/// <summary>
/// Overrides only the reading side, storing each field straight into the viewport returned by
/// GetViewport.
/// </summary>
internal sealed class VportTableRecord2 : VportTableWriter3
{
    protected override void ReadTrailer()
    {
        // Fields are read in this fixed order: a bit, a byte, two doubles, then a color index.
        // Reordering the assignments changes which stream value lands in which property.
        GetViewport().DefaultLights = ReadBit();
        GetViewport().DefaultLightType = ReadByteValue();
        GetViewport().TableBrightness = ReadDoubleField();
        GetViewport().TableContrast = ReadDoubleField();
        GetViewport().AmbientColor1 = ReadColorIndex();
    }
    protected override void ReadFooter()
    {
        GetViewport().Flags = ReadShort();
        GetViewport().MajorGridLines = ReadShort();
    }
    protected override void ReadTail()
    {
        base.ReadTail();
    }
}

/// <summary>
/// Body reading and processing are overridden with no action, so here the polyline data moves
/// through ReadExtraData and the two linking methods below.
/// </summary>
internal sealed class PolylineEntity : PolylineHandler, IEventRegistrar
{
    public override void ReadBody()
    {
    }

    public override void Process(BitWriter5 dataStream)
    {
    }

    public override void ReadExtraData(EntityCollection codes)
    {
        // The base extra data is read first, and only then is this entity linked to its owner
        // through PolylineEntityWriter.LinkOwnerEntity.
        base.ReadExtraData(codes);
        PolylineEntityWriter.LinkOwnerEntity(this, codes);
    }

    public void Subscribe(CadEntityHandler2 childEntity)
    {
        // Children that are not a PolylineEntityWriter are ignored. For one that is, its nine
        // values are copied into the polyline field by field, pairing each getter with the
        // property on the same line.
        PolylineEntityWriter pline = childEntity as PolylineEntityWriter;
        if ((pline != null))
        {
            polyline.Flag = pline.GetFlag();
            polyline.StartWidth = pline.GetConstantWidth();
            polyline.EndWidth = pline.GetElevation();
            polyline.MeshMVertexCount = pline.GetBugleFlag();
            polyline.MeshNVertexCount = pline.GetWidthFlag();
            polyline.SurfaceMDensity = pline.GetVertexIdFlag();
            polyline.SurfaceNDensity = pline.GetPointFlag();
            polyline.SurfaceType = pline.GetExtrusionFlag();
            polyline.Thickness = pline.GetThickness();
        }
    }

    public void Unsubscribe(CadEntityHandler2 childEntity)
    {
        // Reverses Subscribe: the polyline's values go back to the writer through the setters,
        // with the five count, density and type values cast to byte first. If those are wider
        // integers, the cast in the default unchecked context keeps only the low eight bits, so
        // 300 becomes 44.
        PolylineEntityWriter pline = childEntity as PolylineEntityWriter;
        if ((pline != null))
        {
            pline.SetFlag(polyline.Flag);
            pline.SetConstantWidth(polyline.StartWidth);
            pline.SetElevation(polyline.EndWidth);
            pline.SetBugleFlag((byte)polyline.MeshMVertexCount);
            pline.SetWidthFlag((byte)polyline.MeshNVertexCount);
            pline.SetVertexIdFlag((byte)polyline.SurfaceMDensity);
            pline.SetPointFlag((byte)polyline.SurfaceNDensity);
            pline.SetExtrusionFlag((byte)polyline.SurfaceType);
            pline.SetThickness(polyline.Thickness);
        }
    }
}

/// <summary>
/// Collected geometry passes through two stages. Point arrays wait in pendingPoints until
/// FinalizePaths wraps them as groups, while text shapes go into groups at once; BuildHatchResult
/// finalizes and drains both.
/// </summary>
internal sealed class HatchPathBuilder
{
    public HatchPathBuilder()
    {
    }

    /// <summary>
    /// Point arrays from Bezier and point-sequence faces that are not yet wrapped as groups.
    /// </summary>
    private List<Vector3D2[]> pendingPoints = new List<Vector3D2[]>();

    private List<ItemGroup> groups = new List<ItemGroup>();

    /// <summary>
    /// Keyed by array reference, since arrays use reference equality, so a color is found only with
    /// the very array stored in pendingPoints.
    /// </summary>
    private Dictionary<Vector3D2[], ArgbColor3> pointColors = new Dictionary<Vector3D2[], ArgbColor3>();

    /// <summary>
    /// When true, which is the default, the Z coordinate of every collected point and of a text
    /// origin is negated.
    /// </summary>
    private bool negateNormals = true;

    internal void SetNegateNormals(bool v)
    {
        negateNormals = v;
    }

    public void CollectEntity(NodeBase5 face, Transform2 t, byte numEdges)
    {
        // The three type checks are independent ifs, so a face matching more than one of these
        // types is collected once per match.
        if ((face is BezierSegment))
        {
            BezierSegment quad = ((BezierSegment)(face));

            // The four control points pass through t.ayod and then AdjustPoint, which returns the
            // same instance, so the Z negation below changes those returned objects.
            Vector3D2 v0 = AdjustPoint(t.ayod(quad.GetCurve().GetStartPoint()));
            Vector3D2 v1 = AdjustPoint(t.ayod(quad.GetCurve().GetStartHandle()));
            Vector3D2 v2 = AdjustPoint(t.ayod(quad.GetCurve().GetEndHandle()));
            Vector3D2 v3 = AdjustPoint(t.ayod(quad.GetCurve().GetEndPoint()));

            if (negateNormals)
            {
                v0.SetZ(-v0.GetZ());
                v1.SetZ(-v1.GetZ());
                v3.SetZ(-v3.GetZ());
                v2.SetZ(-v2.GetZ());
            }

            // numEdges sets how many sample points the curve is flattened into.
            pendingPoints.Add(BuildBezierPoints(numEdges, v0, v1, v2, v3));
        }

        if ((face is PointSequence3))
        {
            PointSequence3 mshape = ((PointSequence3)(face));
            System.Collections.Generic.List<Vector3D2> lst = new System.Collections.Generic.List<Vector3D2>();

            foreach (Vector3D2 p in mshape.GetPoints())
            {
                // Each point is transformed and optionally Z-negated; the finished array is then
                // recorded with the sequence's GetKind value as its color.
                Vector3D2 tp = AdjustPoint(t.ayod(p));
                if (negateNormals)
                    tp.SetZ(-tp.GetZ());
                lst.Add(tp);
            }

            Vector3D2[] pts = lst.ToArray();
            pendingPoints.Add(pts);
            pointColors.Add(pts, mshape.GetKind());
        }

        if ((face is TextShape))
        {
            TextShape solidFace = ((TextShape)(face));
            // The text size is the product of the FontScaling.ComputeScale result, the transform's
            // ayou value and the font size; for example, scale 0.5, ayou 2 and size 10 give 10.
            float meshDim = (float)(FontScaling.ComputeScale(solidFace.GetFont().GetFont(), solidFace.GetFont().GetSize()) * t.ayou() * solidFace.GetFont().GetSize());
            // A shape that already has a transform gets t appended through ayoh; otherwise t
            // becomes its transform.
            if ((solidFace.GetCurrent() != null))
            {
                solidFace.GetCurrent().ayoh(t, MatrixOrder.Append);
            }
            else
            {
                solidFace.SetCurrent(t);
            }
            if (negateNormals)
                solidFace.GetOriginPoint().SetZ(-(solidFace.GetOriginPoint().GetZ()));
            System.Collections.Generic.List<ItemGroup> targetGroups = groups;
            // Text groups carry no points and skip pendingPoints, going straight into groups with
            // the shape as context.
            ItemGroup newGroup = new ItemGroup(null, false);
            newGroup.SetContext(solidFace);
            newGroup.SetScale(meshDim);
            targetGroups.Add(newGroup);
        }
    }

    /// <summary>
    /// Returns maxHeight times a divider. The divider starts at a fixed value and, for fonts
    /// outside the single-name list, is replaced by the font's scale over its max level for a given
    /// string, or else over its stride.
    /// </summary>
    internal static float EstimateTextScale(TextLayout5 font, double maxHeight)
    {
        string[] emptyFonts =
        {
            ResourceStrings2.GetString(-923310637),
            ResourceStrings2.GetString(-923310681),
            ResourceStrings2.GetString(-923310678),
            ResourceStrings2.GetString(-923310659),
            ResourceStrings2.GetString(-923310706),
        };

        string[] autocadFonts =
        {
            ResourceStrings2.GetString(-923310703),
            ResourceStrings2.GetString(-923310748),
            ResourceStrings2.GetString(-923310744),
        };

        string[] fixedRatioFonts =
        {
            ResourceStrings2.GetString(-923310726),
        };

        TextFont2 staticFont = new TextFont2(1f, FontStyle3.Regular, font);

        double heightDivider = 1.38504159450531;

        // The name lookups in this method compare case-sensitively, except the last one, which
        // lowercases the primary name first.
        if (System.Array.IndexOf(fixedRatioFonts, font.GetPrimaryName()) < 0)
        {
            short maxLevel = staticFont.GetFont().GetMaxLevel(ResourceStrings2.GetString(-923310775));
            // The max-level ratio is used only when maxLevel is positive and the name is not in
            // the three-name list. Otherwise a nonzero stride is used, and with a zero stride the
            // starting divider stays. Example: scale 2048 and maxLevel 1638 give about 1.25.
            if (maxLevel > 0 && System.Array.IndexOf(autocadFonts, font.GetPrimaryName()) == -1)
            {
                heightDivider = ((double)(staticFont.GetFont().GetScale()) / maxLevel);
            }
            else if (staticFont.GetFont().GetStride() != 0)
            {
                heightDivider = ((double)(staticFont.GetFont().GetScale()) / staticFont.GetFont().GetStride());
            }
        }

        // Names in the five-name list shrink maxHeight by 0.9f, a float, so a height of 10 becomes
        // about 9; with a divider of 1.25 the result is about 11.25 instead of 12.5.
        if (System.Array.IndexOf(emptyFonts, font.GetPrimaryName().ToLower()) >= 0)
            maxHeight *= 0.9f;

        return (float)(maxHeight * heightDivider);
    }

    /// <summary>
    /// Turns each pending array into a group in insertion order, attaching and then removing its
    /// color entry if it has one, and finally empties pendingPoints. With nothing pending it does
    /// nothing.
    /// </summary>
    public void FinalizePaths(bool newPass)
    {
        // Finish pending
        if (pendingPoints.Count > 0)
        {
            foreach (Vector3D2[] va in pendingPoints)
            {
                // The points are copied into a new array for the group, so the color lookup below
                // still keys on the original array va.
                var lal = new System.Collections.Generic.List<Vector3D2>();

                foreach (Vector3D2 ab in va)
                {
                    lal.Add(ab);
                }

                ItemGroup face1 = new ItemGroup(lal.ToArray(), newPass);
                if (pointColors.ContainsKey(va))
                {
                    face1.SetOptions(pointColors[va]);
                    pointColors.Remove(va);
                }

                groups.Add(face1);
            }

            pendingPoints.Clear();
        }
    }

    public EntryBundle BuildHatchResult(Transform2 transformer, ReferencePair vis, bool newPass)
    {
        // Pending arrays are finalized first so they are included in this result.
        FinalizePaths(newPass);

        if (groups.Count > 0)
        {
            double first = transformer.ayou();
            double second = transformer.ayow();
            double third = transformer.ayov();
            double fourth = transformer.ayox();
            // The pen scale is the smaller of the lengths of (ayou, ayow) and (ayox, ayov). For
            // values 2, 0, 0, 3 that gives min(2, 3) = 2, so a thickness of 0.5 becomes 1.
            var mass = (float)System.Math.Min(System.Math.Sqrt(first * first + second * second),
                System.Math.Sqrt(fourth * fourth + third * third));

            // A null left or right side of vis yields a null pen or brush rather than an
            // exception.
            ExtrusionSettings pen = vis.GetLeft() != null ? new ExtrusionSettings(vis.GetLeft().GetThickness() * mass, vis.GetLeft().GetTransform(),
                    vis.GetLeft().GetValues(), vis.GetLeft().GetIsEnabled()) : null;
            PrilatroWrapper brush = vis.GetRight() != null ? new PrilatroWrapper(vis.GetRight().GetValue()) : null;
            EntryBundle path = new EntryBundle(groups.ToArray(), new ReferencePair(pen, brush));
            // Clearing groups lets the builder be reused for the next hatch; with no groups the
            // method returns null instead.
            groups.Clear();
            return path;
        }

        return null;
    }

    private Vector3D2 AdjustPoint(Vector3D2 v)
    {
        Vector3D2 point = v;
        return point;
    }

    /// <summary>
    /// Produces exactly edges points in the XY plane, since Z is not passed on. The ends are v0 and
    /// v3, and interior point i sits at t = i / (edges - 1); with edges 5 the interior t values are
    /// 0.25, 0.5 and 0.75. An edges value of 0 throws IndexOutOfRangeException at ss[0], and with 1
    /// the single slot ends up holding v3.
    /// </summary>
    private Vector3D2[] BuildBezierPoints(byte edges, Vector3D2 v0, Vector3D2 v1, Vector3D2 v2, Vector3D2 v3)
    {
        Vector3D2[] ss = new Vector3D2[edges];
        ss[0] = new Vector3D2(v0.GetX(), v0.GetY());
        ss[ss.Length - 1] = new Vector3D2(v3.GetX(), v3.GetY());
        for (int i = 1; i < edges - 1; i++)
        {
            double t = (double)i / ((double)edges - 1);
            ss[i] = new Vector3D2(CubicBezier(t, v0.GetX(), v1.GetX(), v2.GetX(), v3.GetX()), CubicBezier(t, v0.GetY(), v1.GetY(), v2.GetY(), v3.GetY()));
        }
        return ss;
    }

    /// <summary>
    /// Cubic Bezier in Bernstein form, (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At t
    /// 0.5 the weights are 0.125, 0.375, 0.375 and 0.125, so points 0, 0, 10, 10 give 5.
    /// </summary>
    private double CubicBezier(double t, double p0, double p1, double p2, double p3)
    {
        double t1 = (1 - t);
        double t2 = t * t;
        double t3 = t1 * t1;
        double t4 = t3 * t1;
        double t5 = t2 * t;
        return p0 * t4 + p1 * (3 * t3 * t) + p2 * (3 * t1 * t2) + p3 * t5;
    }
}

/// <summary>
/// Writes the viewport's shade plot mode as a small integer in the fourth write step.
/// </summary>
internal class ShadePlotSetting : ViewportDataWriter
{
    protected override void OnWriteStepFour()
    {
        WriteSmallInt(GetViewport().ShadePlotMode);  // ShadePlotMode
    }
}

internal class LinetypeShapeTable : LineTypeTableWriter2
{
    /// <summary>
    /// InitializeDataList runs before the base close, and SyncContextState runs after it.
    /// </summary>
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }
    /// <summary>
    /// Must run before WriteShapeText, which writes the bytes built here.
    /// </summary>
    public override void PrepareShapeText(ItemCollection12 buf)
    {
        int currIndex = 0;
        char[] lineTypeNameBuffer = new char[256];
        foreach (CadLineTypeTableElement l in GetLineTypeTable().LineTypeElements)
        {
            // Only elements with the text flag and non-null text are packed. Each one sets the
            // hard owner flag and gets its starting character offset as its shape number.
            if ((l.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText && l.Text != null)
            {
                SetHardOwnerPresent(true);
                l.ShapeNumber = (short)currIndex;
                var name = l.Text;
                for (int i = 0; i < name.Length; i++)
                {
                    var c = name[i];
                    lineTypeNameBuffer[currIndex++] = c;
                }
                // Skipping one slot leaves a zero character after each text; for example, "AB"
                // then "C" are stored at offsets 0 and 3, with zeros at 2 and 4. The buffer holds
                // 256 characters, and a larger total throws IndexOutOfRangeException.
                currIndex++;
            }
        }
        // The whole 256-character buffer is encoded, trailing zeros included, giving 512 UTF-16
        // bytes whatever the text length.
        shapeTextBytes = System.Text.Encoding.Unicode.GetBytes(lineTypeNameBuffer);
    }
    public override void WriteString(string value)
    {
        AddStringValue(value);
    }
    /// <summary>
    /// Writes nothing for the shape count.
    /// </summary>
    protected override void WriteShapeCount(short code)
    {
    }
    protected override void WriteShapeText()
    {
        // Bytes are appended only when the hard owner flag is set, which PrepareShapeText does
        // when it finds a text element.
        if (GetHardOwnerPresent())
        {
            GetBuffer().AppendBits(new BitBuffer(shapeTextBytes, true));
        }
    }
    protected override void OnInitialize()
    {
        // OnUpdate runs before the base initialization.
        OnUpdate();
        base.OnInitialize();
    }
}

internal sealed class CadArcFactory : ICadEntityProvider
{
    /// <summary>
    /// A new CadArc is created on every call.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadArc();
    }
}

internal sealed class ReactorRecord : DictionaryWithDefaultWriter
{
    protected override void WriteHeaderFields()
    {
        WriteInt64(0L);
    }
    protected override void WriteCountFields()
    {
        // The zero byte is written only when the document's bffx value equals the resource string;
        // otherwise the count fields add nothing.
        if (GetDocument().bffx() == ResourceStrings2.GetString(-923302588))
        {
            WriteByte(0);
        }
    }
}

/// <summary>
/// The two methods are inverses for numbers 0 to 44: ToCodePageValue(ToCodePage(n)) returns n, so
/// 43 goes to Utf16 and back to 43.
/// </summary>
internal static class CodePageMapper2
{
    public static ZenviNor.CodePages ToCodePage(short code)
    {
        switch (code)
        {
            case 0:
                return ZenviNor.CodePages.Default;
            case 1:
                return ZenviNor.CodePages.UsAscii;
            case 2:
                return ZenviNor.CodePages.WesternEuropeanIso;
            case 3:
                return ZenviNor.CodePages.CentralEuropeanIso;
            case 4:
                return ZenviNor.CodePages.Latin3Iso;
            case 5:
                return ZenviNor.CodePages.BalticIso;
            case 6:
                return ZenviNor.CodePages.CyrillicIso;
            case 7:
                return ZenviNor.CodePages.ArabicIso;
            case 8:
                return ZenviNor.CodePages.GreekIso;
            case 9:
                return ZenviNor.CodePages.HebrewIso;
            case 10:
                return ZenviNor.CodePages.Latin5Iso;
            case 11:
                return ZenviNor.CodePages.OemUs;
            case 12:
                return ZenviNor.CodePages.WesternEuropeanDos;
            case 13:
                return ZenviNor.CodePages.CentralEuropeanDos;
            case 14:
                return ZenviNor.CodePages.CyrillicDos;
            case 15:
                return ZenviNor.CodePages.TurkishDos;
            case 16:
                return ZenviNor.CodePages.PortugeseDos;
            case 17:
                return ZenviNor.CodePages.IcelandicDos;
            case 18:
                return ZenviNor.CodePages.FrenchCanadaDos;
            case 19:
                return ZenviNor.CodePages.ArabicDos;
            case 20:
                return ZenviNor.CodePages.NordicDos;
            case 21:
                return ZenviNor.CodePages.GreekModernDos;
            case 22:
                return ZenviNor.CodePages.JapaneseDos;
            case 23:
                return ZenviNor.CodePages.MacintoshRoman;
            case 24:
                return ZenviNor.CodePages.TradChineseBig5;
            case 25:
                return ZenviNor.CodePages.KoreanKsc5601;
            case 26:
                return ZenviNor.CodePages.KoreanJohab;
            case 27:
                return ZenviNor.CodePages.CyrillicDos866;
            case 28:
                return ZenviNor.CodePages.CentralEurope;
            case 29:
                return ZenviNor.CodePages.Cyrillic;
            case 30:
                return ZenviNor.CodePages.English;
            case 31:
                return ZenviNor.CodePages.SimpChineseOtherGb2312;
            case 32:
                return ZenviNor.CodePages.Greek;
            case 33:
                return ZenviNor.CodePages.Turkish;
            case 34:
                return ZenviNor.CodePages.Hebrew;
            case 35:
                return ZenviNor.CodePages.Arabic;
            case 36:
                return ZenviNor.CodePages.Baltic;
            case 37:
                return ZenviNor.CodePages.Thai;
            case 38:
                return ZenviNor.CodePages.Japanese;
            case 39:
                return ZenviNor.CodePages.SimpChinese;
            case 40:
                return ZenviNor.CodePages.Korean;
            case 41:
                return ZenviNor.CodePages.TradChinese;
            case 42:
                return ZenviNor.CodePages.KoreanJohabWin;
            case 43:
                return ZenviNor.CodePages.Utf16;
            case 44:
                return ZenviNor.CodePages.Vietnam;
        }

        // Any number outside 0 to 44, including negatives, maps to Default, so 99 comes back as 0.
        return ZenviNor.CodePages.Default;
    }

    public static short ToCodePageValue(ZenviNor.CodePages code)
    {
        switch (code)
        {
            case ZenviNor.CodePages.Default:
                return 0;
            case ZenviNor.CodePages.UsAscii:
                return 1;
            case ZenviNor.CodePages.WesternEuropeanIso:
                return 2;
            case ZenviNor.CodePages.CentralEuropeanIso:
                return 3;
            case ZenviNor.CodePages.Latin3Iso:
                return 4;
            case ZenviNor.CodePages.BalticIso:
                return 5;
            case ZenviNor.CodePages.CyrillicIso:
                return 6;
            case ZenviNor.CodePages.ArabicIso:
                return 7;
            case ZenviNor.CodePages.GreekIso:
                return 8;
            case ZenviNor.CodePages.HebrewIso:
                return 9;
            case ZenviNor.CodePages.Latin5Iso:
                return 10;
            case ZenviNor.CodePages.OemUs:
                return 11;
            case ZenviNor.CodePages.WesternEuropeanDos:
                return 12;
            case ZenviNor.CodePages.CentralEuropeanDos:
                return 13;
            case ZenviNor.CodePages.CyrillicDos:
                return 14;
            case ZenviNor.CodePages.TurkishDos:
                return 15;
            case ZenviNor.CodePages.PortugeseDos:
                return 16;
            case ZenviNor.CodePages.IcelandicDos:
                return 17;
            case ZenviNor.CodePages.FrenchCanadaDos:
                return 18;
            case ZenviNor.CodePages.ArabicDos:
                return 19;
            case ZenviNor.CodePages.NordicDos:
                return 20;
            case ZenviNor.CodePages.GreekModernDos:
                return 21;
            case ZenviNor.CodePages.JapaneseDos:
                return 22;
            case ZenviNor.CodePages.MacintoshRoman:
                return 23;
            case ZenviNor.CodePages.TradChineseBig5:
                return 24;
            case ZenviNor.CodePages.KoreanKsc5601:
                return 25;
            case ZenviNor.CodePages.KoreanJohab:
                return 26;
            case ZenviNor.CodePages.CyrillicDos866:
                return 27;
            case ZenviNor.CodePages.CentralEurope:
                return 28;
            case ZenviNor.CodePages.Cyrillic:
                return 29;
            case ZenviNor.CodePages.English:
                return 30;
            case ZenviNor.CodePages.SimpChineseOtherGb2312:
                return 31;
            case ZenviNor.CodePages.Greek:
                return 32;
            case ZenviNor.CodePages.Turkish:
                return 33;
            case ZenviNor.CodePages.Hebrew:
                return 34;
            case ZenviNor.CodePages.Arabic:
                return 35;
            case ZenviNor.CodePages.Baltic:
                return 36;
            case ZenviNor.CodePages.Thai:
                return 37;
            case ZenviNor.CodePages.Japanese:
                return 38;
            case ZenviNor.CodePages.SimpChinese:
                return 39;
            case ZenviNor.CodePages.Korean:
                return 40;
            case ZenviNor.CodePages.TradChinese:
                return 41;
            case ZenviNor.CodePages.KoreanJohabWin:
                return 42;
            case ZenviNor.CodePages.Utf16:
                return 43;
            case ZenviNor.CodePages.Vietnam:
                return 44;
        }

        // An enum value with no case maps to 0, the same number as Default.
        return 0;
    }
}
