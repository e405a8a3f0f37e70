/*
 * Collects shape geometry and protection options keyed by numeric property id through SetOption,
 * then emits them through the element writer in separate passes: the adjust-value style attribute,
 * the path string built from vertices and segments, the formula list, a shape-level element of
 * flags, connection sites and text box rectangles, and the handle list. Each Write method reads
 * only fields that SetOption filled, so the SetOption calls must come before the writes that
 * depend on them. Several writes emit nothing when their fields are still unset. Formula and
 * handle operands are turned into text by small static formatters that map reference ids to fixed
 * names or to prefixed indices.
 */
using System.Text;
using ZenbeMex.Drawing;
internal sealed class ShapeWriter6
{
    private readonly ElementWriter4 writer;

    private readonly PropertyWriter4 propertyWriter;

    private readonly ShapeBase shape;

    /// <summary>
    /// The three flags left false here and the four initialised to true match the defaults that
    /// WriteShape passes to WriteFlagIfDifferent and that HasNonDefaultValues tests, so only a
    /// change from these values produces output.
    /// </summary>
    private bool insetPenOk;

    private bool fillOk = true;

    private bool strokeOk = true;

    private bool shadowOk = true;

    private bool extrusionOk = true;

    private bool gradientShapeOk;

    private bool textPathOk;

    private int limoX;

    private int limoY;

    private string connectType;

    private QuadValue2[] textBoxRects;

    private PointPair[] connectionSites;

    private int[] connectionSiteAngles;

    private PointPair[] vertices;

    private Segment[] segments;

    private FlagState[] formulas;

    private ShapeGeometry3[] handles;

    /// <summary>
    /// Ten slots filled by property ids 327 through 336, already formatted as text so
    /// WriteStyleAttribute can join them directly.
    /// </summary>
    private readonly string[] adjustValues = new string[10];

    internal ShapeWriter6(ShapeBase shape, ElementWriter4 writer)
    {
        this.writer = writer;
        propertyWriter = new PropertyWriter4(writer);
        this.shape = shape;
    }

    /// <summary>
    /// Stores one option by property id, casting value to the type that id carries; a value of the
    /// wrong type throws InvalidCastException, and an id not listed is ignored.
    /// </summary>
    internal void SetOption(int propertyId, object value)
    {
        switch (propertyId)
        {
            case 339:
                limoX = (int)value;
                break;
            case 340:
                limoY = (int)value;
                break;
            case 344:
                // Kept as text so HasCustomConnectType and WriteShape can compare it against a
                // default string.
                connectType = EnumTextCodec.FormatShapeFillKind((JwuKind)value);
                break;
            case 337:
                connectionSites = (PointPair[])value;
                break;
            case 338:
                connectionSiteAngles = (int[])value;
                break;
            case 343:
                textBoxRects = (QuadValue2[])value;
                break;
            case 326:
                segments = (Segment[])value;
                break;
            case 325:
                vertices = (PointPair[])value;
                break;
            case 342:
                formulas = (FlagState[])value;
                break;
            case 341:
                handles = (ShapeGeometry3[])value;
                break;
            case 383:
                fillOk = (bool)value;
                break;
            case 380:
                strokeOk = (bool)value;
                break;
            case 378:
                shadowOk = (bool)value;
                break;
            case 379:
                extrusionOk = (bool)value;
                break;
            case 382:
                gradientShapeOk = (bool)value;
                break;
            case 381:
                textPathOk = (bool)value;
                break;
            case 507:
                insetPenOk = (bool)value;
                break;
            case 327:
            case 328:
            case 329:
            case 330:
            case 331:
            case 332:
            case 333:
            case 334:
            case 335:
            case 336:
                // The slot is the id minus 327, so id 327 fills slot 0 and id 330 fills slot 3.
                adjustValues[propertyId - 327] = FormatHelper.FormatInt((int)value);
                break;
        }
    }

    /// <summary>
    /// Writes all ten adjust values as one comma-separated attribute; round rectangles are skipped
    /// entirely.
    /// </summary>
    internal void WriteStyleAttribute()
    {
        if (shape.ShapeType == ShapeType.RoundRectangle)
        {
            return;
        }
        // Custom shapes get fallback texts in slots 0 and 2 when those adjust values were never
        // set.
        if (shape.ShapeType == ShapeType.CustomShape)
        {
            if (adjustValues[0] == null)
            {
                adjustValues[0] = StringTable.cgza(1247386239);
            }
            if (adjustValues[2] == null)
            {
                adjustValues[2] = StringTable.cgza(1247386223);
            }
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Every slot appends a comma even when empty so later values keep their position: with
        // only slots 0 and 2 set to a and c the builder holds a,,c plus seven more commas, and
        // TrimEnd leaves a,,c. With no slot set the attribute value is empty.
        for (int i = 0; i <= 9; i++)
        {
            if (adjustValues[i] != null)
            {
                stringBuilder.Append(adjustValues[i]);
            }
            stringBuilder.Append(',');
        }
        propertyWriter.WriteObject(StringTable.cgza(1247596982), stringBuilder.ToString().TrimEnd(','));
    }

    /// <summary>
    /// Writes nothing unless both vertices and segments are non-empty.
    /// </summary>
    internal void WritePath()
    {
        if (vertices == null || vertices.Length == 0 || segments == null || segments.Length == 0)
        {
            return;
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Shared vertex cursor across all segments: each segment consumes its GetTotalLength()
        // points in order, so the segment lengths together must not exceed the vertex count, or
        // the check below throws.
        int num = 0;
        for (int i = 0; i < segments.Length; i++)
        {
            Segment segment = segments[i];
            stringBuilder.Append(EnumTextCodec.FormatPositionKind(segment.GetKind()));
            int num2 = segment.GetTotalLength();
            for (int j = 0; j < num2; j++)
            {
                if (num >= vertices.Length)
                {
                    throw new System.InvalidOperationException(StringTable.cgza(1247386212));
                }
                PointPair point = vertices[num];
                stringBuilder.Append(Format(point.Horizontal()));
                stringBuilder.Append(',');
                stringBuilder.Append(Format(point.Vertical()));
                stringBuilder.Append(',');
                num++;
            }
            // Drops the comma after a segment's last coordinate, so a segment of kind code m with
            // points (1,2) and (3,4) gives m1,2,3,4 and the next segment's code follows directly;
            // a segment with no points contributes only its code.
            if (num2 > 0)
            {
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }
        }
        writer.eycp(StringTable.cgza(1247105220), stringBuilder.ToString());
    }

    /// <summary>
    /// A value flagged by atwz is written as a prefix string followed by its raw atxa number; any
    /// other value goes through FormatIntOrEmpty.
    /// </summary>
    private static string Format(FormulaValue value)
    {
        if (value.atwz())
        {
            return StringTable.cgza(1247095507) + value.atxa();
        }
        return FormatHelper.FormatIntOrEmpty(value.atxa());
    }

    /// <summary>
    /// Writes one nested entry per formula, each carrying that formula's text, inside one outer
    /// entry; each named brdo call is paired with a parameterless one. A null array writes nothing,
    /// while an empty array still writes the outer pair.
    /// </summary>
    internal void WriteConnectors()
    {
        if (formulas != null)
        {
            writer.brdo(StringTable.cgza(1247386166));
            for (int i = 0; i < formulas.Length; i++)
            {
                FlagState formula = formulas[i];
                writer.brdo(StringTable.cgza(1247386149));
                writer.brdp(StringTable.cgza(1247386131), Format(formula));
                writer.brdo();
            }
            writer.brdo();
        }
    }

    /// <summary>
    /// Writes the shape-level element only when HasNonDefaultValues finds something to say; inside
    /// it each flag appears only when it differs from its default, then the limo pair, the connect
    /// type, and the sites, angles and text box rectangles in that fixed order.
    /// </summary>
    internal void WriteShape()
    {
        if (!HasNonDefaultValues())
        {
            return;
        }
        writer.brdo(StringTable.cgza(1247386121));
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386116), insetPenOk, false);
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386102), fillOk, true);
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386081), strokeOk, true);
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386066), shadowOk, true);
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386051), extrusionOk, true);
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386039), gradientShapeOk, false);
        propertyWriter.WriteFlagIfDifferent(StringTable.cgza(1247386009), textPathOk, false);
        // The limo pair is written when either coordinate is non-zero, with both values filled
        // into one format string.
        if (limoX != 0 || limoY != 0)
        {
            writer.eycp(StringTable.cgza(1247385992), string.Format(StringTable.cgza(1247200563), limoX, limoY));
        }
        // When connection sites exist but no connect type was set, a fixed connect type text is
        // written; otherwise connectType, which may be null, goes to eycm together with the same
        // default text that HasCustomConnectType compares against.
        if (connectionSites != null && connectionSites.Length != 0 && connectType == null)
        {
            writer.eycp(StringTable.cgza(1247385989), StringTable.cgza(1246927456));
        }
        else
        {
            writer.eycm(StringTable.cgza(1247385989), connectType, StringTable.cgza(1247103498));
        }
        WriteConnectionSites();
        WriteConnectionAngles();
        WriteTextBoxRects();
        writer.brdo();
    }

    /// <summary>
    /// Returns true as soon as any option differs from its default; text box rectangles are tested
    /// last. A TextBox shape with child nodes but no textBoxRects does not by itself make this
    /// true, even though WriteTextBoxRects could write rectangles for it.
    /// </summary>
    private bool HasNonDefaultValues()
    {
        if (!insetPenOk && fillOk && strokeOk && shadowOk && extrusionOk && !gradientShapeOk && !textPathOk && limoX == 0 && limoY == 0 && !HasCustomConnectType() && !HasConnectionSites() && !HasConnectionSiteAngles())
        {
            return HasTextBoxRects();
        }
        return true;
    }

    /// <summary>
    /// A connect type counts as custom only when it was set and differs from the default text.
    /// </summary>
    private bool HasCustomConnectType()
    {
        if (connectType != null)
        {
            return connectType != StringTable.cgza(1247103498);
        }
        return false;
    }

    private bool HasConnectionSites()
    {
        if (connectionSites != null)
        {
            return connectionSites.Length != 0;
        }
        return false;
    }

    private bool HasConnectionSiteAngles()
    {
        if (connectionSiteAngles != null)
        {
            return connectionSiteAngles.Length != 0;
        }
        return false;
    }

    /// <summary>
    /// Unlike the site and angle checks, an empty rectangle array still counts as present.
    /// </summary>
    private bool HasTextBoxRects()
    {
        return textBoxRects != null;
    }

    private void WriteConnectionSites()
    {
        if (connectionSites != null && connectionSites.Length != 0)
        {
            writer.eycp(StringTable.cgza(1247385961), ValueFormatter.FormatPairs(connectionSites, ',', ';'));
        }
    }

    /// <summary>
    /// Each angle is rounded and followed by a comma; the length check guarantees a trailing comma
    /// exists for Remove to drop.
    /// </summary>
    private void WriteConnectionAngles()
    {
        if (connectionSiteAngles != null && connectionSiteAngles.Length != 0)
        {
            StringBuilder stringBuilder = new StringBuilder(32);
            for (int i = 0; i < connectionSiteAngles.Length; i++)
            {
                int value = connectionSiteAngles[i];
                stringBuilder.Append(ValueFormatter.FormatRoundedInt(value));
                stringBuilder.Append(',');
            }
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
            writer.eycp(StringTable.cgza(1247385949), stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Explicit rectangles take precedence; otherwise a TextBox shape with child nodes gets
    /// rectangles from fepr on the shape cast to Shape, and any other shape writes no attribute.
    /// </summary>
    private void WriteTextBoxRects()
    {
        if (textBoxRects != null)
        {
            string value = Format(textBoxRects);
            writer.eycp(StringTable.cgza(1247385927), value);
        }
        else if (shape.HasChildNodes && shape.ShapeType == ShapeType.TextBox)
        {
            string value2 = Format(((Shape)shape).fepr());
            writer.eycp(StringTable.cgza(1247385927), value2);
        }
    }

    /// <summary>
    /// Four signed values per rectangle separated by commas, rectangles separated by semicolons
    /// with none at the end: two rectangles give a,b,c,d;e,f,g,h, and an empty array gives an empty
    /// string.
    /// </summary>
    private static string Format(QuadValue2[] rects)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < rects.Length; i++)
        {
            QuadValue2 rect = rects[i];
            stringBuilder.Append(ValueFormatter.FormatSignedValue(rect.FirstValue));
            stringBuilder.Append(',');
            stringBuilder.Append(ValueFormatter.FormatSignedValue(rect.SecondValue));
            stringBuilder.Append(',');
            stringBuilder.Append(ValueFormatter.FormatSignedValue(rect.ThirdValue));
            stringBuilder.Append(',');
            stringBuilder.Append(ValueFormatter.FormatSignedValue(rect.FourthValue));
            if (i < rects.Length - 1)
            {
                stringBuilder.Append(';');
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes one entry per handle inside an outer entry, nothing at all when there are no handles.
    /// Each handle's position comes from cwth and cwti wrapped as flagged FormulaValues; the other
    /// attributes depend on the handle's boolean members, with cwtd and cwtc both using cwtj and
    /// cwtk, and cwta and cwtb both using cwtl and cwtm.
    /// </summary>
    internal void WriteGuides()
    {
        if (handles == null || handles.Length == 0)
        {
            return;
        }
        writer.brdo(StringTable.cgza(1247385909));
        for (int i = 0; i < handles.Length; i++)
        {
            ShapeGeometry3 handle = handles[i];
            writer.brdo(StringTable.cgza(1247385893));
            this.WriteHandleAttribute(StringTable.cgza(1247103616), new FormulaValue(handle.cwth.ejqm(), true), new FormulaValue(handle.cwti.ejqm(), true));
            if (handle.cwte)
            {
                writer.brdp(StringTable.cgza(1247392120), string.Empty);
            }
            if (handle.cwtd)
            {
                this.WriteHandleAttribute(StringTable.cgza(1247385875), handle.cwtj, handle.cwtk);
            }
            if (handle.cwtc)
            {
                this.WriteHandleAttribute(StringTable.cgza(1247797686), handle.cwtj, handle.cwtk);
            }
            if (handle.cwta)
            {
                this.WriteHandleAttribute(StringTable.cgza(1247385871), handle.cwtl, handle.cwtm);
            }
            if (handle.cwtb)
            {
                // A pair is skipped when it is exactly int.MinValue to int.MaxValue; changing
                // either end writes it.
                if (handle.cwtl.atxa() != int.MinValue || handle.cwtm.atxa() != int.MaxValue)
                {
                    this.WriteHandleAttribute(StringTable.cgza(1247385853), handle.cwtl, handle.cwtm);
                }
                if (handle.cwtn.atxa() != int.MinValue || handle.cwto.atxa() != int.MaxValue)
                {
                    this.WriteHandleAttribute(StringTable.cgza(1247385832), handle.cwtn, handle.cwto);
                }
            }
            writer.brdo();
        }
        writer.brdo();
    }

    /// <summary>
    /// Formats both values as handle positions and writes them as one attribute joined by the same
    /// pair format used for the limo coordinates.
    /// </summary>
    private void WriteHandleAttribute(string name, FormulaValue first, FormulaValue second)
    {
        writer.brdp(name, JoinPair(FormatHandlePosition(first), FormatHandlePosition(second)));
    }

    private static string JoinPair(string first, string second)
    {
        return string.Format(StringTable.cgza(1247200563), first, second);
    }

    /// <summary>
    /// For flagged values 0, 1 and 2 map to fixed names, 256 and above become one prefix plus value
    /// minus 256 (258 gives index 2), and other values become a second prefix plus value minus 3 (5
    /// gives index 2). Unflagged values are written as plain decimal text.
    /// </summary>
    private static string FormatHandlePosition(FormulaValue value)
    {
        if (value.atwz())
        {
            switch (value.atxa())
            {
                case 0:
                    return StringTable.cgza(1247385819);
                case 1:
                    return StringTable.cgza(1247385813);
                case 2:
                    return StringTable.cgza(1247037715);
                default:
                    if (value.atxa() >= 256)
                    {
                        return StringTable.cgza(1247086518) + (value.atxa() - 256);
                    }
                    return StringTable.cgza(1247095507) + (value.atxa() - 3);
            }
        }
        return value.atxa().ToString();
    }

    /// <summary>
    /// A Sum whose EndIndex and Depth are both zero is written as a fixed keyword and one operand.
    /// Otherwise the target's text is followed by one operand for Abs and Sqrt, two for the listed
    /// binary operations and three for every other target; the first, second and third operands
    /// take their reference flag from the 32, 64 and 128 bit checks respectively.
    /// </summary>
    private static string Format(FlagState formula)
    {
        if (formula.Target == TokenKind3.Sum && formula.EndIndex == 0 && formula.Depth == 0)
        {
            return JoinWithSpaces(new string[2]
            {
                StringTable.cgza(1247260259),
                FormatOperand(formula.StartIndex, formula.IsBit32Set())
            });
        }
        string item = EnumTextCodec.FormatChartKind(formula.Target);
        switch (formula.Target)
        {
            case TokenKind3.Abs:
            case TokenKind3.Sqrt:
                return JoinWithSpaces(new string[2]
                {
                    item,
                    FormatOperand(formula.StartIndex, formula.IsBit32Set())
                });
            case TokenKind3.Mid:
            case TokenKind3.Min:
            case TokenKind3.Max:
            case TokenKind3.ATan2:
            case TokenKind3.Sin:
            case TokenKind3.Cos:
                return JoinWithSpaces(new string[3]
                {
                    item,
                    FormatOperand(formula.StartIndex, formula.IsBit32Set()),
                    FormatOperand(formula.EndIndex, formula.IsBit64Set())
                });
            default:
                return JoinWithSpaces(new string[4]
                {
                    item,
                    FormatOperand(formula.StartIndex, formula.IsBit32Set()),
                    FormatOperand(formula.EndIndex, formula.IsBit64Set()),
                    FormatOperand(formula.Depth, formula.IsBit128Set())
                });
        }
    }

    /// <summary>
    /// Joins parts with single spaces and no leading or trailing space; parts needs at least one
    /// element because parts[0] is read unconditionally.
    /// </summary>
    private static string JoinWithSpaces(string[] parts)
    {
        StringBuilder stringBuilder = new StringBuilder(32);
        stringBuilder.Append(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(parts[i]);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Reference operands map listed ids to fixed names; remaining ids of 1024 and above become a
    /// prefix plus operand minus 1024 (1027 gives index 3), ids 327 through 334 become another
    /// prefix plus operand minus 327 (329 gives index 2), and any other reference id throws.
    /// </summary>
    private static string FormatOperand(int operand, bool isReference)
    {
        if (isReference)
        {
            switch (operand)
            {
                case 320:
                    return StringTable.cgza(1247385787);
                case 321:
                    return StringTable.cgza(1247385781);
                case 322:
                    return StringTable.cgza(1247139337);
                case 323:
                    return StringTable.cgza(1247139313);
                case 339:
                    return StringTable.cgza(1247288391);
                case 340:
                    return StringTable.cgza(1247288371);
                case 508:
                    return StringTable.cgza(1247385767);
                case 1271:
                    return StringTable.cgza(1247385751);
                case 1272:
                    return StringTable.cgza(1247385722);
                case 1273:
                    return StringTable.cgza(1247385705);
                case 1276:
                    return StringTable.cgza(1247385695);
                case 1277:
                    return StringTable.cgza(1247385672);
                case 1278:
                    return StringTable.cgza(1247385656);
                case 1279:
                    return StringTable.cgza(1247385640);
            }
            // Tested after the switch, so ids such as 1271 to 1279 take their named forms instead
            // of the indexed one.
            if (operand >= 1024)
            {
                return StringTable.cgza(1247095507) + (operand - 1024);
            }
            if (operand >= 327 && operand <= 334)
            {
                return StringTable.cgza(1247086518) + (operand - 327);
            }
            throw new System.InvalidOperationException(StringTable.cgza(1247385631));
        }
        // Non-reference operands are written as plain numbers through FormatInt.
        return FormatHelper.FormatInt(operand);
    }
}
