internal sealed partial class ShapeXmlWriter2 {
    private readonly MarkupWriter writer;
    private readonly FlagState[] flagStates;
    private int[] adjustValues;
    private readonly OdtWriter odtWriter;
    /// <summary>
    /// Output goes to the owner's content writer. flagStates stays null, so FormatFormulaValue
    /// counts zero states.
    /// </summary>
    internal ShapeXmlWriter2(OdtWriter owner) {
        odtWriter = owner;
        writer = odtWriter.GetContentWriter();
        flagStates = null;
    }
    /// <summary>
    /// The scale must be set first: every ScaleByFactor call below reads odtWriter.GetScale(), so
    /// coordinates, the view box and the modifiers all follow this shape's coordinate width and
    /// height. The start and end tags use the same string-table name.
    /// </summary>
    internal void WriteShape(ZenbeMex.Drawing.Shape shape) {
        odtWriter.SetScale(WordValueConverter.GetScaleFactor(shape.GetCoordWidth(), shape.GetCoordHeight()));
        MarkupWriter markup = writer;
        markup.WriteStartElement(StringTable.Get(1247749138));
        // Round rectangles get a fixed path from one adjust value and no handles. Every other type
        // loads adjustValues before the geometry and the handles, because both index into it.
        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.RoundRectangle) {
            WriteRoundRectangle(shape);
        } else {
            adjustValues = AdjustValueReader.Read(shape);
            this.WriteEnhancedGeometry(shape);
            WriteHandles(shape);
        }
        markup.WriteEndElement(StringTable.Get(1247749138));
    }
    /// <summary>
    /// Attributes come out in call order. WriteModifiers and WriteViewBox always write theirs,
    /// while the option, flip, extrusion and glue-point helpers skip absent or off values, and
    /// WriteEnhancedPath skips shapes without path points.
    /// </summary>
    private void WriteEnhancedGeometry(ZenbeMex.Drawing.Shape shape) {
        writer.WriteAttribute(StringTable.Get(1247329010), StringTable.Get(1247328994));
        WriteBooleanOption(shape);
        this.WriteModifiers(shape);
        this.WriteViewBox(shape);
        this.WriteEnhancedPath(shape);
        WriteTextAreas(shape);
        // Called once per axis: Both writes both attributes, Horizontal or Vertical writes only
        // its own, and any other value writes neither.
        this.WriteFlip(shape.FlipOrientation, ZenbeMex.Drawing.FlipOrientation.Horizontal, StringTable.Get(1247328982));
        this.WriteFlip(shape.FlipOrientation, ZenbeMex.Drawing.FlipOrientation.Vertical, StringTable.Get(1247328945));
        this.WriteExtrusion(shape.GetShapeAttributes());
        this.WriteGluePointType(shape);
        // Glue point positions and directions come from separate attributes, 337 and 338, and are
        // written independently.
        this.WriteGluePoints(shape.GetAttribute(337));
        this.WriteGluePointDirections(shape.GetAttribute(338));
    }
    /// <summary>
    /// A present key 344 must hold a JwuKind; its code text comes from DocumentCodeTables.
    /// </summary>
    private void WriteGluePointType(ZenbeMex.Drawing.Shape shape) {
        object value = shape.GetShapeAttributes().GetValue(344);
        if (value == null) {
            return;
        }
        string code = DocumentCodeTables.JwuToCode((JwuKind)value);
        writer.WriteAttribute(StringTable.Get(1247328926), code);
    }
    /// <summary>
    /// Written only when key 241 is present and true; false and absent both write nothing.
    /// </summary>
    private void WriteBooleanOption(ZenbeMex.Drawing.Shape shape) {
        object value = shape.GetShapeAttributes().GetValue(241);
        if (value != null && (bool)value) {
            writer.WriteAttribute(StringTable.Get(1247328891), StringTable.Get(1247031850));
        }
    }
    private void WriteFlip(ZenbeMex.Drawing.FlipOrientation orientation, ZenbeMex.Drawing.FlipOrientation direction, string name) {
        if (orientation == direction || orientation == ZenbeMex.Drawing.FlipOrientation.Both) {
            writer.WriteAttribute(name, StringTable.Get(1247031850));
        }
    }
    /// <summary>
    /// Each pair is folded into the text through a format string, then spaces are trimmed from both
    /// ends. FormatCoordinate resolves indexed values through adjustValues and scales both axes, so
    /// glue points share the path's scale.
    /// </summary>
    private void WriteGluePoints(object value) {
        if (value == null) {
            return;
        }
        string text = string.Empty;
        foreach (PointPair point in (PointPair[])value) {
            string horizontal = this.FormatCoordinate(point.Horizontal());
            string vertical = this.FormatCoordinate(point.Vertical());
            text = string.Format(StringTable.Get(1247211027), text, horizontal, vertical);
        }
        writer.WriteAttribute(StringTable.Get(1247328878), text.Trim(new char[]{' '}));
    }
    /// <summary>
    /// Each angle is formatted by FormatRotation and folded into the text; the ends are trimmed of
    /// the characters of another string-table entry.
    /// </summary>
    private void WriteGluePointDirections(object value) {
        if (value == null) {
            return;
        }
        string text = string.Empty;
        foreach (int angle in (int[])value) {
            text = string.Format(StringTable.Get(1247143554), text, WordValueConverter.FormatRotation(angle));
        }
        text = text.Trim(StringTable.Get(1247083913).ToCharArray());
        writer.WriteAttribute(StringTable.Get(1247328855), text);
    }
    /// <summary>
    /// Runs only when key 700 is present and true. All extrusion keys are read in one pass first.
    /// Several attributes then receive string.Empty at their default value rather than being
    /// skipped, e.g. a render mode other than Wireframe.
    /// </summary>
    private void WriteExtrusion(ShapeAttributes attributes) {
        object enabled = attributes.GetValue(700);
        if (enabled == null || !(bool)enabled) {
            return;
        }
        ExtrusionSettings settings = ReadExtrusionSettings(attributes);
        writer.WriteAttribute(StringTable.Get(1247328814), StringTable.Get(1247031850));
        WriteRotationCenter(settings);
        WriteLights(settings);
        WriteOrigin(settings);
        // Viewpoint coordinates go through the owner's FormatIntLength, unlike the light and
        // origin values, which use FormatRotation.
        this.WriteTriple(StringTable.Get(1247328785), odtWriter.FormatIntLength(settings.ViewpointX), odtWriter.FormatIntLength(settings.ViewpointY), odtWriter.FormatIntLength(settings.ViewpointZ));
        writer.WriteAttribute(StringTable.Get(1247746226), settings.RenderMode == ChannelKind2.Wireframe ? StringTable.Get(1247746270) : string.Empty);
        writer.WriteAttribute(StringTable.Get(1247328754), settings.IsParallel ? string.Empty : StringTable.Get(1247604502));
        this.WriteRotationAngles(settings);
        this.WritePair(StringTable.Get(1247328740), FormatHelper.FormatInt(settings.SkewAmount), WordValueConverter.FormatRotation(settings.SkewAngle));
        this.WriteDepth(settings);
        writer.WriteAttribute(StringTable.Get(1247328706), settings.UseExtrusionColor ? StringTable.Get(1247031850) : string.Empty);
        // Specular 0 and diffuse 1 pass empty text; other values are formatted as percentages.
        writer.WriteAttribute(StringTable.Get(1247328687), settings.Specular == 0 ? string.Empty : WordValueConverter.FormatPercentage(settings.Specular));
        writer.WriteAttribute(StringTable.Get(1247328654), settings.Diffuse == 1 ? string.Empty : WordValueConverter.FormatPercentage(settings.Diffuse));
        writer.WriteAttribute(StringTable.Get(1247328623), settings.IsMetallic ? StringTable.Get(1247031850) : string.Empty);
        // Ambient intensity is always written, even at zero.
        writer.WriteAttribute(StringTable.Get(1247328596), WordValueConverter.FormatPercentage(settings.AmbientIntensity));
        this.WriteShininess(settings);
    }
    /// <summary>
    /// Shininess 5 writes nothing; otherwise ten times the value fills a format string, e.g. 3
    /// gives 30.
    /// </summary>
    private void WriteShininess(ExtrusionSettings settings) {
        if (settings.Shininess == 5) {
            return;
        }
        writer.WriteAttribute(StringTable.Get(1247328564), string.Format(StringTable.Get(1247208789), FormatHelper.FormatInt(settings.Shininess * 10)));
    }
    /// <summary>
    /// Skipped only for backward 457200 with forward 0. Backward goes through FormatIntLength.
    /// Forward becomes a fixed string when it exceeds backward, e.g. backward 100 and forward 200;
    /// otherwise it is converted by EmuToPoints and printed to nine decimal places.
    /// </summary>
    private void WriteDepth(ExtrusionSettings settings) {
        if (settings.BackwardDepth == 457200 && settings.ForwardDepth == 0) {
            return;
        }
        this.WritePair(StringTable.Get(1247328533), odtWriter.FormatIntLength(settings.BackwardDepth), settings.ForwardDepth > settings.BackwardDepth ? StringTable.Get(1247328498) : FormatHelper.FormatDoubleNinePlaces(UnitConverter4.EmuToPoints(settings.ForwardDepth)));
    }
    /// <summary>
    /// Skipped only when both angles are 0; one nonzero angle writes the pair, zero included.
    /// </summary>
    private void WriteRotationAngles(ExtrusionSettings settings) {
        if (settings.XRotationAngle == 0 && settings.YRotationAngle == 0) {
            return;
        }
        this.WritePair(StringTable.Get(1247328488), WordValueConverter.FormatRotation(settings.XRotationAngle), WordValueConverter.FormatRotation(settings.YRotationAngle));
    }
    /// <summary>
    /// Only the pair 32768, -32768 is skipped; any other combination writes both values.
    /// </summary>
    private void WriteOrigin(ExtrusionSettings settings) {
        if (IsDefaultOrigin(settings)) {
            return;
        }
        this.WritePair(StringTable.Get(1247328460), WordValueConverter.FormatRotation(settings.OriginX), WordValueConverter.FormatRotation(settings.OriginY));
    }
    private static bool IsDefaultOrigin(ExtrusionSettings settings) {
        return settings.OriginX == 32768 && settings.OriginY == -32768;
    }
    /// <summary>
    /// All seven light attributes are always written. The face flag passes empty text when true,
    /// each harsh flag switches between two string entries, and intensities and positions go
    /// through FormatRotation.
    /// </summary>
    private void WriteLights(ExtrusionSettings settings) {
        writer.WriteAttribute(StringTable.Get(1247328424), settings.IsLightFace ? string.Empty : StringTable.Get(1247031870));
        writer.WriteAttribute(StringTable.Get(1247328392), settings.IsKeyHarsh ? StringTable.Get(1247031850) : StringTable.Get(1247031870));
        writer.WriteAttribute(StringTable.Get(1247328353), WordValueConverter.FormatRotation(settings.KeyIntensity));
        this.WriteTriple(StringTable.Get(1247328314), WordValueConverter.FormatRotation(settings.KeyX), WordValueConverter.FormatRotation(settings.KeyY), WordValueConverter.FormatRotation(settings.KeyZ));
        writer.WriteAttribute(StringTable.Get(1247328279), settings.IsFillHarsh ? StringTable.Get(1247031850) : StringTable.Get(1247031870));
        writer.WriteAttribute(StringTable.Get(1247330287), WordValueConverter.FormatRotation(settings.FillIntensity));
        this.WriteTriple(StringTable.Get(1247330247), WordValueConverter.FormatRotation(settings.FillX), WordValueConverter.FormatRotation(settings.FillY), WordValueConverter.FormatRotation(settings.FillZ));
    }
    /// <summary>
    /// Formats two values into one attribute with the same string-table format that
    /// FormatHandlePosition and WriteModifiers use; WriteTriple does the same for three values.
    /// </summary>
    private void WritePair(string name, string first, string second) {
        writer.WriteAttribute(name, string.Format(StringTable.Get(1247081418), first, second));
    }
    private void WriteTriple(string name, string first, string second, string third) {
        writer.WriteAttribute(name, string.Format(StringTable.Get(1247330195), first, second, third));
    }
    private void WriteRotationCenter(ExtrusionSettings settings) {
        if (!HasRotationCenter(settings)) {
            return;
        }
        this.WriteTriple(StringTable.Get(1247330183), WordValueConverter.FormatRotation(settings.RotationCenterX), WordValueConverter.FormatRotation(settings.RotationCenterY), WordValueConverter.FormatRotation(settings.RotationCenterZ));
    }
    /// <summary>
    /// True only when the center isn't automatic and some coordinate is nonzero, e.g. (0, 0, 5)
    /// with auto off is written and (0, 0, 0) is not.
    /// </summary>
    private static bool HasRotationCenter(ExtrusionSettings settings) {
        return !settings.IsRotationCenterAuto && (settings.RotationCenterX != 0 || settings.RotationCenterY != 0 || settings.RotationCenterZ != 0);
    }
    /// <summary>
    /// One pass over all attributes by position. Null values are skipped, and the three TrySet
    /// helpers claim their keys before the switch, so a key they handle never reaches it. If a key
    /// repeats, the later value wins. Unknown keys leave ExtrusionSettings' defaults in place, and
    /// a boxed value of the wrong type throws InvalidCastException at its cast.
    /// </summary>
    private static ExtrusionSettings ReadExtrusionSettings(ShapeAttributes attributes) {
        ExtrusionSettings settings = new ExtrusionSettings();
        for (int i = 0; i < attributes.GetCount(); i++) {
            int key = attributes.GetKeyAt(i);
            object value = attributes.GetValueAt(i);
            if (value == null || TrySetRotationCenter(settings, key, value) || TrySetFirstLight(settings, key, value) || TrySetSecondLight(settings, key, value)) {
                continue;
            }
            switch (key) {
            case 713:
                settings.RenderMode = (ChannelKind2)value;
                break;
            case 640:
                settings.Specular = (int)value;
                break;
            case 765:
                settings.IsParallel = (bool)value;
                break;
            case 718:
                settings.OriginX = (int)value;
                break;
            case 719:
                settings.OriginY = (int)value;
                break;
            case 715:
                settings.ViewpointX = (int)value;
                break;
            case 716:
                settings.ViewpointY = (int)value;
                break;
            case 717:
                settings.ViewpointZ = (int)value;
                break;
            case 641:
                settings.Diffuse = (int)value;
                break;
            case 705:
                settings.XRotationAngle = (int)value;
                break;
            case 704:
                settings.YRotationAngle = (int)value;
                break;
            case 701:
                settings.IsMetallic = (bool)value;
                break;
            // Any non-null value turns UseExtrusionColor on; the value itself is never read.
            case 647:
                settings.UseExtrusionColor = true;
                break;
            case 722:
                settings.AmbientIntensity = (int)value;
                break;
            case 645:
                settings.BackwardDepth = (int)value;
                break;
            case 644:
                settings.ForwardDepth = (int)value;
                break;
            case 642:
                settings.Shininess = (int)value;
                break;
            case 721:
                settings.SkewAmount = (int)value;
                break;
            case 720:
                settings.SkewAngle = (int)value;
                break;
            }
        }
        return settings;
    }
    /// <summary>
    /// Handles the fill light keys: returns true once the value is stored, and false for any other
    /// key, leaving settings unchanged.
    /// </summary>
    private static bool TrySetSecondLight(ExtrusionSettings settings, int key, object value) {
        switch (key) {
        case 730:
            settings.FillIntensity = (int)value;
            return true;
        case 727:
            settings.FillX = (int)value;
            return true;
        case 728:
            settings.FillY = (int)value;
            return true;
        case 729:
            settings.FillZ = (int)value;
            return true;
        case 767:
            settings.IsFillHarsh = (bool)value;
            return true;
        default:
            return false;
        }
    }
    /// <summary>
    /// Same pattern for the face flag and the key light keys.
    /// </summary>
    private static bool TrySetFirstLight(ExtrusionSettings settings, int key, object value) {
        switch (key) {
        case 703:
            settings.IsLightFace = (bool)value;
            return true;
        case 766:
            settings.IsKeyHarsh = (bool)value;
            return true;
        case 726:
            settings.KeyIntensity = (int)value;
            return true;
        case 723:
            settings.KeyX = (int)value;
            return true;
        case 724:
            settings.KeyY = (int)value;
            return true;
        case 725:
            settings.KeyZ = (int)value;
            return true;
        default:
            return false;
        }
    }
    /// <summary>
    /// Same pattern for the rotation center keys, including the automatic flag.
    /// </summary>
    private static bool TrySetRotationCenter(ExtrusionSettings settings, int key, object value) {
        switch (key) {
        case 710:
            settings.RotationCenterX = (int)value;
            return true;
        case 711:
            settings.RotationCenterY = (int)value;
            return true;
        case 712:
            settings.RotationCenterZ = (int)value;
            return true;
        case 764:
            settings.IsRotationCenterAuto = (bool)value;
            return true;
        default:
            return false;
        }
    }
    /// <summary>
    /// Writes one element per handle, or nothing when the shape has no handles. Mirror and switch
    /// flags appear only when true. Range limits appear only when HasRange is set, and each limit
    /// only when it isn't int.MinValue for a minimum or int.MaxValue for a maximum, e.g. X min at
    /// int.MinValue with X max 500 writes only the X max.
    /// </summary>
    private void WriteHandles(ZenbeMex.Drawing.Shape shape) {
        ShapeGeometry3[] handles = shape.GetHandles();
        if (handles == null) {
            return;
        }
        MarkupWriter markup = writer;
        for (int i = 0; i < handles.Length; i++) {
            ShapeGeometry3 handle = handles[i];
            markup.WriteStartElement(StringTable.Get(1247749772));
            string position = this.FormatHandlePosition(shape, handle.PositionX, handle.PositionY);
            writer.WriteAttribute(StringTable.Get(1247749746), position);
            if (handle.IsMirroredVertically) {
                writer.WriteBoolAttribute(StringTable.Get(1247330138), handle.IsMirroredVertically);
            }
            if (handle.IsMirroredHorizontally) {
                writer.WriteBoolAttribute(StringTable.Get(1247330110), handle.IsMirroredHorizontally);
            }
            if (handle.IsSwitched) {
                writer.WriteBoolAttribute(StringTable.Get(1247330076), handle.IsSwitched);
            }
            if (handle.HasRange) {
                if (handle.RangeXMin.GetValue() != int.MinValue) {
                    this.WriteHandleRange(StringTable.Get(1247330041), shape, handle.RangeXMin, true);
                }
                if (handle.RangeXMax.GetValue() != int.MaxValue) {
                    this.WriteHandleRange(StringTable.Get(1247330015), shape, handle.RangeXMax, true);
                }
                if (handle.RangeYMin.GetValue() != int.MinValue) {
                    this.WriteHandleRange(StringTable.Get(1247329981), shape, handle.RangeYMin, false);
                }
                if (handle.RangeYMax.GetValue() != int.MaxValue) {
                    this.WriteHandleRange(StringTable.Get(1247329939), shape, handle.RangeYMax, false);
                }
            }
            markup.WriteEndElement(StringTable.Get(1247749772));
        }
    }
    private void WriteHandleRange(string name, ZenbeMex.Drawing.Shape shape, FormulaValue value, bool isHorizontal) {
        writer.WriteAttribute(name, this.FormatFormulaValue(shape, value, isHorizontal));
    }
    private string FormatHandlePosition(ZenbeMex.Drawing.Shape shape, ValueIndex x, ValueIndex y) {
        string horizontal = this.FormatIndexValue(shape, x, true);
        string vertical = this.FormatIndexValue(shape, y, false);
        return string.Format(StringTable.Get(1247081418), horizontal, vertical);
    }
    /// <summary>
    /// Non-indexed values print as is. Indexed 0 and 1 give axis-specific string entries, and 2
    /// gives the integer midpoint, e.g. left 0 and width 21600 give 10800. From 256 up, 256 is
    /// subtracted and the result goes into a format string, so 260 prints with 4. Any other number
    /// returns null when the shape has no formulas. Otherwise number - 3 picks an adjust value when
    /// it is below the state count plus the formula count, and in all other cases the number prints
    /// unchanged.
    /// </summary>
    private string FormatFormulaValue(ZenbeMex.Drawing.Shape shape, FormulaValue value, bool isHorizontal) {
        int number = value.GetValue();
        if (!value.IsIndexed()) {
            return FormatHelper.FormatInt(number);
        }
        switch (number) {
        case 0:
            if (!isHorizontal) {
                return StringTable.Get(1247104922);
            }
            return StringTable.Get(1247104941);
        case 1:
            if (!isHorizontal) {
                return StringTable.Get(1247259707);
            }
            return StringTable.Get(1247259727);
        case 2:
            return FormatHelper.FormatInt(isHorizontal ? shape.GetCoordLeft() + shape.GetCoordWidth() / 2 : shape.GetCoordTop() + shape.GetCoordHeight() / 2);
        default:
            if (number >= 256) {
                return string.Format(StringTable.Get(1247329905), FormatHelper.FormatInt(number - 256));
            }
            int stateCount = flagStates == null ? 0 : flagStates.Length;
            if (shape.GetFormulas() == null) {
                return null;
            }
            return FormatHelper.FormatInt(number - 3 < stateCount + shape.GetFormulas().Length ? adjustValues[number - 3] : number);
        }
    }
    /// <summary>
    /// Matches FormatFormulaValue by kind: Center is the same midpoint, and Origin and Extent use
    /// the strings of indexes 0 and 1. Equation uses the same format with the offset directly,
    /// Adjustment reads adjustValues at the offset, and any other kind prints the offset.
    /// </summary>
    private string FormatIndexValue(ZenbeMex.Drawing.Shape shape, ValueIndex index, bool isHorizontal) {
        switch (index.GetKind()) {
        case ValueKind3.Center:
            return FormatHelper.FormatInt(isHorizontal ? shape.GetCoordLeft() + shape.GetCoordWidth() / 2 : shape.GetCoordTop() + shape.GetCoordHeight() / 2);
        case ValueKind3.Origin:
            if (!isHorizontal) {
                return StringTable.Get(1247104922);
            }
            return StringTable.Get(1247104941);
        case ValueKind3.Extent:
            if (!isHorizontal) {
                return StringTable.Get(1247259707);
            }
            return StringTable.Get(1247259727);
        case ValueKind3.Equation:
            return string.Format(StringTable.Get(1247329905), FormatHelper.FormatInt(index.GetOffset()));
        case ValueKind3.Adjustment:
            return FormatHelper.FormatInt(adjustValues[index.GetOffset()]);
        default:
            return FormatHelper.FormatInt(index.GetOffset());
        }
    }
    /// <summary>
    /// Scans the ten keys 327 to 336. A missing value falls back to the defaults ShapeImageCache
    /// gives for this shape type, and values still missing are left out rather than written as
    /// zero. Each found value is scaled by the current scale and appended, and the attribute is
    /// written even when empty.
    /// </summary>
    private void WriteModifiers(ZenbeMex.Drawing.Shape shape) {
        string text = string.Empty;
        for (int i = 0; i < 10; i++) {
            object value = shape.GetShapeAttributes().GetValue(327 + i);
            if (value == null) {
                ShapeAttributes defaults = ShapeImageCache.GetShapeImage(shape.ShapeType);
                if (defaults != null) {
                    value = defaults.GetValue(327 + i);
                }
            }
            if (value != null) {
                int scaled = WordValueConverter.ScaleByFactor((int)value, odtWriter.GetScale());
                text = string.Format(StringTable.Get(1247081418), text, FormatHelper.FormatInt(scaled));
            }
        }
        writer.WriteAttribute(StringTable.Get(1247329850), text.Trim());
    }
    /// <summary>
    /// Starts at 0, 0 with the coordinate width and height scaled, so it relies on WriteShape
    /// having set the scale.
    /// </summary>
    private void WriteViewBox(ZenbeMex.Drawing.ShapeBase shape) {
        writer.WriteAttribute(StringTable.Get(1247329837), string.Format(StringTable.Get(1247329902), new object[]{0, 0, WordValueConverter.ScaleByFactor(shape.GetCoordWidth(), odtWriter.GetScale()), WordValueConverter.ScaleByFactor(shape.GetCoordHeight(), odtWriter.GetScale())}));
    }
    /// <summary>
    /// Segments consume points in order. A segment whose kind isn't None and whose command text
    /// isn't empty takes GetTotalLength points from where the last one stopped, e.g. lengths 1 then
    /// 3 take point 0, then points 1 to 3. Skipped segments consume no points. A command is written
    /// only when it changes, and switching between the two commands in AreEquivalentCommands counts
    /// as no change.
    /// </summary>
    private void WriteEnhancedPath(ZenbeMex.Drawing.Shape shape) {
        PointPair[] points = shape.GetPathPoints();
        if (points == null) {
            return;
        }
        Segment[] segments = shape.GetPathSegments();
        string path = string.Empty;
        string previousCommand = string.Empty;
        int pointIndex = 0;
        for (int i = 0; i < segments.Length; i++) {
            Segment segment = segments[i];
            ColorIndex2 kind = segment.GetKind();
            if (kind != ColorIndex2.None) {
                string command = DocumentCodeTables.RuToCode(kind);
                if (StringHelper.HasText(command)) {
                    int length = segment.GetTotalLength();
                    if (previousCommand != command && !AreEquivalentCommands(command, previousCommand)) {
                        path = string.Format(StringTable.Get(1247081418), path, command);
                    }
                    for (int j = pointIndex; j < pointIndex + length; j++) {
                        PointPair point = points[j];
                        bool isAngle = IsAnglePoint(kind, j, pointIndex);
                        path = string.Format(StringTable.Get(1247211027), path, this.FormatCoordinate(point.Horizontal(), isAngle), this.FormatCoordinate(point.Vertical(), isAngle));
                    }
                    pointIndex += length;
                    previousCommand = command;
                }
            }
        }
        writer.WriteAttribute(StringTable.Get(1247329811), path.Trim());
    }
    /// <summary>
    /// For the two angle-ellipse kinds, every third point of the segment is an angle, e.g. with
    /// start 4 these are points 6, 9 and so on.
    /// </summary>
    private static bool IsAnglePoint(ColorIndex2 kind, int index, int start) {
        return (kind == ColorIndex2.AngleEllipse || kind == ColorIndex2.AngleEllipseTo) && (index - start + 1) % 3 == 0;
    }
    private static bool AreEquivalentCommands(string command, string previous) {
        return (command == StringTable.Get(1247031785) || command == StringTable.Get(1247024385)) && (previous == StringTable.Get(1247031785) || previous == StringTable.Get(1247024385));
    }
    /// <summary>
    /// Indexed values read adjustValues first. Angles are divided by 65536 with truncation toward
    /// zero, e.g. 5898240 gives 90 and 98304 gives 1; other values are scaled by the current scale
    /// instead.
    /// </summary>
    private string FormatCoordinate(FormulaValue value, bool isAngle) {
        int number = value.IsIndexed() ? adjustValues[value.GetValue()] : value.GetValue();
        if (isAngle) {
            number /= 65536;
        } else {
            number = WordValueConverter.ScaleByFactor(number, odtWriter.GetScale());
        }
        return FormatHelper.FormatInt(number);
    }
    private string FormatCoordinate(FormulaValue value) {
        return this.FormatCoordinate(value, false);
    }
    /// <summary>
    /// Uses only adjust key 327, which counts as 0 when absent, and the 21600 extent, both scaled.
    /// The path format takes radius, size minus radius and size, e.g. scaled radius 3600 and size
    /// 21600 give 3600, 18000 and 21600. The scaled radius is also written under the attribute name
    /// WriteModifiers uses.
    /// </summary>
    private void WriteRoundRectangle(ZenbeMex.Drawing.Shape shape) {
        MarkupWriter markup = writer;
        markup.WriteAttribute(StringTable.Get(1247329010), StringTable.Get(1247328994));
        object adjust = shape.GetShapeAttributes().GetValue(327);
        int radius = adjust == null ? 0 : WordValueConverter.ScaleByFactor((int)adjust, odtWriter.GetScale());
        int size = WordValueConverter.ScaleByFactor(21600, odtWriter.GetScale());
        string path = string.Format(StringTable.Get(1247329786), radius, size - radius, size);
        markup.WriteIntAttribute(StringTable.Get(1247329850), radius);
        markup.WriteAttribute(StringTable.Get(1247329837), string.Format(StringTable.Get(1247329704), size));
        markup.WriteAttribute(StringTable.Get(1247329811), path);
        WriteTextAreas(shape);
    }
}
