/*
 * Writes a shape's custom geometry as one element through the visitor's content writer. WriteShape
 * first sets the visitor's scale factor from the shape's coordinate size, so every later
 * ScaleToInt call uses it. Round rectangles get a path built from a single adjustment. For any
 * other shape, the calculated coordinates are cached in scaledCoordinates, then WriteGeometry
 * writes the attributes in a fixed order and WriteHandles adds one child element per handle.
 * Extrusion values are first collected into an ExtrusionSettings by scanning the shape's property
 * table, and only then written.
 */
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

internal sealed partial class ShapeAttributeWriter3
{
	private readonly AttributeWriter2 contentWriter;

	/// <summary>
	/// Set to null by this constructor, so FormatHandleValue counts it as zero extra guides.
	/// </summary>
	private readonly FlagHolder[] extraGuides;

	/// <summary>
	/// Filled by WriteShape for non-round shapes. FormatCoordinate, FormatOffset and
	/// FormatHandleValue index into it, so they rely on WriteShape having filled it first.
	/// </summary>
	private int[] scaledCoordinates;

	[Link]
	private readonly OdtWriterVisitor visitor;

	internal ShapeAttributeWriter3(OdtWriterVisitor visitor)
	{
		this.visitor = visitor;
		contentWriter = this.visitor.GetContentWriter();
		extraGuides = null;
	}

	/// <summary>
	/// The scale factor is set before the element opens because the adjustments, view box, path and
	/// glue points all scale through visitor.GetScaleFactor().
	/// </summary>
	internal void WriteShape(Shape shape)
	{
		visitor.SetScaleFactor(FormatHelper3.GetScaleFactor(shape.GetCoordSizeWidth(), shape.GetCoordSizeHeight()));
		AttributeWriter2 writer = contentWriter;
		writer.StartElement(StringTable2.Lookup(-2076311444));
		if (shape.ShapeType == ShapeType.RoundRectangle)
		{
			WriteRoundRectangle(shape);
		}
		else
		{
			// Computed before WriteGeometry and WriteHandles, since path vertices, glue points and
			// handle values that are references look their numbers up here.
			scaledCoordinates = ShapeLayoutCalculator.GetScaledCoordinates(shape);
			WriteGeometry(shape);
			WriteHandles(shape);
		}
		writer.EndElement(StringTable2.Lookup(-2076311444));
	}

	private void WriteGeometry(Shape shape)
	{
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581020), StringTable2.Lookup(-2076580972));
		WriteSpecialFlag(shape);
		WriteAdjustments(shape);
		WriteViewBox(shape);
		WriteEnhancedPath(shape);
		WriteTextAreas(shape);
		WriteMirror(shape.FlipOrientation, FlipOrientation.Horizontal, StringTable2.Lookup(-2076580936));
		WriteMirror(shape.FlipOrientation, FlipOrientation.Vertical, StringTable2.Lookup(-2076580901));
		WriteExtrusion(shape.GetShapeProperties());
		WriteGluePointType(shape);
		WriteGluePoints(shape.FetchGeometryProperty(337));
		WriteGluePointDirections(shape.FetchGeometryProperty(338));
	}

	/// <summary>
	/// Writes nothing when property 344 is absent; otherwise the stored value is converted to its
	/// attribute text.
	/// </summary>
	private void WriteGluePointType(Shape shape)
	{
		object value = shape.GetShapeProperties().GetValue(344);
		if (value == null)
		{
			return;
		}
		string type = ValueConverter2.ToAttributeValue((OpaqueBucket)value);
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580928), type);
	}

	/// <summary>
	/// Writes the attribute only when property 241 is present and true; an absent or false value
	/// writes nothing.
	/// </summary>
	private void WriteSpecialFlag(Shape shape)
	{
		object value = shape.GetShapeProperties().GetValue(241);
		if (value != null && (bool)value)
		{
			contentWriter.WriteAttribute(StringTable2.Lookup(-2076580883), StringTable2.Lookup(-2076897078));
		}
	}

	/// <summary>
	/// Both matches either direction, so a shape flipped both ways gets both mirror attributes,
	/// while Horizontal gets only the one whose direction is Horizontal.
	/// </summary>
	private void WriteMirror(FlipOrientation orientation, FlipOrientation direction, string name)
	{
		if (orientation == direction || orientation == FlipOrientation.Both)
		{
			contentWriter.WriteAttribute(name, StringTable2.Lookup(-2076897078));
		}
	}

	/// <summary>
	/// Each point is appended to the running string through a format string, and spaces are trimmed
	/// from the ends at the end. Coordinates go through FormatCoordinate, so reference values
	/// resolve from scaledCoordinates before scaling. The value must be a CoordinatePair array, or
	/// the cast throws.
	/// </summary>
	private void WriteGluePoints(object value)
	{
		if (value == null)
		{
			return;
		}
		string points = string.Empty;
		foreach (CoordinatePair point in (CoordinatePair[])value)
		{
			string x = FormatCoordinate(point.GetX());
			string y = FormatCoordinate(point.GetY());
			points = string.Format(StringTable2.Lookup(-2076717761), points, x, y);
		}
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581360), points.Trim(' '));
	}

	/// <summary>
	/// Builds the list the same way as WriteGluePoints, but the integers are written unscaled and
	/// the ends are trimmed of every character in a looked-up string.
	/// </summary>
	private void WriteGluePointDirections(object value)
	{
		if (value == null)
		{
			return;
		}
		string directions = string.Empty;
		foreach (int direction in (int[])value)
		{
			directions = string.Format(StringTable2.Lookup(-2076916273), directions, FormatHelper3.FormatDecimal(direction));
		}
		directions = directions.Trim(StringTable2.Lookup(-2076844183).ToCharArray());
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581319), directions);
	}

	/// <summary>
	/// Nothing is written unless property 700 is present and true. After that, the enabled
	/// attribute, the rotation centre, the lights, skew, viewpoint and the remaining settings
	/// follow in this fixed order.
	/// </summary>
	private void WriteExtrusion(DrawingDefaults properties)
	{
		object enabled = properties.GetValue(700);
		if (enabled == null || !(bool)enabled)
		{
			return;
		}
		ExtrusionSettings settings = ReadExtrusion(properties);
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581296), StringTable2.Lookup(-2076897078));
		WriteRotationCenter(settings);
		WriteLights(settings);
		WriteSkew(settings);
		WriteTriple(StringTable2.Lookup(-2076581253), visitor.FormatPoints(settings.ViewpointX), visitor.FormatPoints(settings.ViewpointY), visitor.FormatPoints(settings.ViewpointZ));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076310068), settings.RenderMode == ChoiceSetNineteen.Wireframe ? StringTable2.Lookup(-2076310104) : string.Empty);
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581276), settings.IsParallel ? string.Empty : StringTable2.Lookup(-2076325446));
		WriteRotationAngle(settings);
		WritePair(StringTable2.Lookup(-2076581234), NumberFormatter3.FormatInteger(settings.OriginY), FormatHelper3.FormatDecimal(settings.OriginX));
		WriteDepth(settings);
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581196), settings.HasExtrusionColor ? StringTable2.Lookup(-2076897078) : string.Empty);
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581167), settings.SpecularAmount == 0 ? string.Empty : FormatHelper3.FormatPercent(settings.SpecularAmount));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076581136), settings.DiffuseAmount == 1 ? string.Empty : FormatHelper3.FormatPercent(settings.DiffuseAmount));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580591), settings.IsMetal ? StringTable2.Lookup(-2076897078) : string.Empty);
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580546), FormatHelper3.FormatPercent(settings.AmbientIntensity));
		WriteShininess(settings);
	}

	/// <summary>
	/// Skipped when Shininess is 5; any other value is multiplied by 10 before formatting, so 3 is
	/// written as 30 inside the looked-up format.
	/// </summary>
	private void WriteShininess(ExtrusionSettings settings)
	{
		if (settings.Shininess == 5)
		{
			return;
		}
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580514), string.Format(StringTable2.Lookup(-2076720450), NumberFormatter3.FormatInteger(settings.Shininess * 10)));
	}

	/// <summary>
	/// Skipped only when the back depth is 457200 and the forward depth is 0 together. When the
	/// forward depth exceeds the back depth, a looked-up string replaces it: back 100 and forward
	/// 200 write that string. Otherwise the forward depth is converted with
	/// UnitConverter.FixedToDouble.
	/// </summary>
	private void WriteDepth(ExtrusionSettings settings)
	{
		if (settings.BackDepth == 457200 && settings.ForwardDepth == 0)
		{
			return;
		}
		WritePair(StringTable2.Lookup(-2076580481), visitor.FormatPoints(settings.BackDepth), settings.ForwardDepth > settings.BackDepth ? StringTable2.Lookup(-2076580508) : NumberFormatter3.FormatValue(UnitConverter.FixedToDouble(settings.ForwardDepth)));
	}

	/// <summary>
	/// If either angle is nonzero, both are written: (0, 15) writes the pair 0 and 15.
	/// </summary>
	private void WriteRotationAngle(ExtrusionSettings settings)
	{
		if (settings.RotationAngleX == 0 && settings.RotationAngleY == 0)
		{
			return;
		}
		WritePair(StringTable2.Lookup(-2076580462), FormatHelper3.FormatDecimal(settings.RotationAngleX), FormatHelper3.FormatDecimal(settings.RotationAngleY));
	}

	private void WriteSkew(ExtrusionSettings settings)
	{
		if (IsDefaultSkew(settings))
		{
			return;
		}
		WritePair(StringTable2.Lookup(-2076580426), FormatHelper3.FormatDecimal(settings.SkewAmount), FormatHelper3.FormatDecimal(settings.SkewAngle));
	}

	/// <summary>
	/// Both values must match for the skew to count as default; amount 32768 with angle 0 is still
	/// written.
	/// </summary>
	private static bool IsDefaultSkew(ExtrusionSettings settings)
	{
		return settings.SkewAmount == 32768 && settings.SkewAngle == -32768;
	}

	/// <summary>
	/// Every light attribute is written once extrusion is enabled. Each boolean maps to one of two
	/// looked-up strings, except the face flag, which writes an empty string when true.
	/// </summary>
	private void WriteLights(ExtrusionSettings settings)
	{
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580398), settings.IsLightFace ? string.Empty : StringTable2.Lookup(-2076897058));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580366), settings.IsKeyLightHarsh ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580853), FormatHelper3.FormatDecimal(settings.KeyIntensity));
		WriteTriple(StringTable2.Lookup(-2076580820), FormatHelper3.FormatDecimal(settings.KeyX), FormatHelper3.FormatDecimal(settings.KeyY), FormatHelper3.FormatDecimal(settings.KeyZ));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580743), settings.IsFillLightHarsh ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058));
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580719), FormatHelper3.FormatDecimal(settings.FillIntensity));
		WriteTriple(StringTable2.Lookup(-2076580695), FormatHelper3.FormatDecimal(settings.FillX), FormatHelper3.FormatDecimal(settings.FillY), FormatHelper3.FormatDecimal(settings.FillZ));
	}

	/// <summary>
	/// The pair format is also used to join handle positions and to accumulate adjustments and path
	/// commands.
	/// </summary>
	private void WritePair(string name, string first, string second)
	{
		contentWriter.WriteAttribute(name, string.Format(StringTable2.Lookup(-2076847830), first, second));
	}

	private void WriteTriple(string name, string first, string second, string third)
	{
		contentWriter.WriteAttribute(name, string.Format(StringTable2.Lookup(-2076580667), first, second, third));
	}

	private void WriteRotationCenter(ExtrusionSettings settings)
	{
		if (!HasRotationCenter(settings))
		{
			return;
		}
		WriteTriple(StringTable2.Lookup(-2076580631), FormatHelper3.FormatDecimal(settings.RotationCenterX), FormatHelper3.FormatDecimal(settings.RotationCenterY), FormatHelper3.FormatDecimal(settings.RotationCenterZ));
	}

	/// <summary>
	/// Needs the auto flag to be false and at least one nonzero coordinate: (0, 0, 5) is written,
	/// while (0, 0, 0) is skipped.
	/// </summary>
	private static bool HasRotationCenter(ExtrusionSettings settings)
	{
		return !settings.IsRotationCenterAuto && (settings.RotationCenterX != 0 || settings.RotationCenterY != 0 || settings.RotationCenterZ != 0);
	}

	/// <summary>
	/// Scans the property table in index order and skips null values. The three TryRead helpers
	/// claim their keys first, the switch handles the rest, and unknown keys are ignored. A key
	/// seen again overwrites the earlier value. Key 647 only sets HasExtrusionColor, whatever its
	/// value, and unboxing a value of another type throws.
	/// </summary>
	private static ExtrusionSettings ReadExtrusion(DrawingDefaults properties)
	{
		ExtrusionSettings settings = new ExtrusionSettings();
		for (int i = 0; i < properties.Count(); i++)
		{
			int key = properties.KeyAt(i);
			object value = properties.ValueAt(i);
			if (value == null || TryReadRotationCenter(settings, key, value) || TryReadKeyLight(settings, key, value) || TryReadFillLight(settings, key, value))
			{
				continue;
			}
			switch (key)
			{
			case 713:
				settings.RenderMode = (ChoiceSetNineteen)value;
				break;
			case 640:
				settings.SpecularAmount = (int)value;
				break;
			case 765:
				settings.IsParallel = (bool)value;
				break;
			case 718:
				settings.SkewAmount = (int)value;
				break;
			case 719:
				settings.SkewAngle = (int)value;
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
				settings.DiffuseAmount = (int)value;
				break;
			case 705:
				settings.RotationAngleX = (int)value;
				break;
			case 704:
				settings.RotationAngleY = (int)value;
				break;
			case 701:
				settings.IsMetal = (bool)value;
				break;
			case 647:
				settings.HasExtrusionColor = true;
				break;
			case 722:
				settings.AmbientIntensity = (int)value;
				break;
			case 645:
				settings.BackDepth = (int)value;
				break;
			case 644:
				settings.ForwardDepth = (int)value;
				break;
			case 642:
				settings.Shininess = (int)value;
				break;
			case 721:
				settings.OriginY = (int)value;
				break;
			case 720:
				settings.OriginX = (int)value;
				break;
			}
		}
		return settings;
	}

	/// <summary>
	/// Returns true when the key belongs to the fill light, so ReadExtrusion skips its own switch
	/// for that key.
	/// </summary>
	private static bool TryReadFillLight(ExtrusionSettings settings, int key, object value)
	{
		switch (key)
		{
		case 767:
			settings.IsFillLightHarsh = (bool)value;
			return true;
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
		default:
			return false;
		}
	}

	/// <summary>
	/// Returns true for the key-light keys, including the face flag, so ReadExtrusion does not look
	/// at them again.
	/// </summary>
	private static bool TryReadKeyLight(ExtrusionSettings settings, int key, object value)
	{
		switch (key)
		{
		case 703:
			settings.IsLightFace = (bool)value;
			return true;
		case 766:
			settings.IsKeyLightHarsh = (bool)value;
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
	/// Returns true for the rotation-centre keys and the auto flag.
	/// </summary>
	private static bool TryReadRotationCenter(ExtrusionSettings settings, int key, object value)
	{
		switch (key)
		{
		case 764:
			settings.IsRotationCenterAuto = (bool)value;
			return true;
		case 710:
			settings.RotationCenterX = (int)value;
			return true;
		case 711:
			settings.RotationCenterY = (int)value;
			return true;
		case 712:
			settings.RotationCenterZ = (int)value;
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// A null handle array writes no child elements. Each handle gets one element with its
	/// position. Its boolean attributes are written only when true, and its range bounds only when
	/// IsHeaderRow is set. Each bound is written only when it differs from the int.MinValue or
	/// int.MaxValue sentinel.
	/// </summary>
	private void WriteHandles(Shape shape)
	{
		StyleFlags[] handles = shape.GetHandles();
		if (handles == null)
		{
			return;
		}
		AttributeWriter2 writer = contentWriter;
		for (int i = 0; i < handles.Length; i++)
		{
			StyleFlags handle = handles[i];
			writer.StartElement(StringTable2.Lookup(-2076307938));
			string position = FormatHandlePosition(shape, handle.PositionX, handle.PositionY);
			contentWriter.WriteAttribute(StringTable2.Lookup(-2076307956), position);
			if (handle.IsBandedColumns)
			{
				contentWriter.WriteBoolAttribute(StringTable2.Lookup(-2076580084), handle.IsBandedColumns);
			}
			if (handle.MirrorY)
			{
				contentWriter.WriteBoolAttribute(StringTable2.Lookup(-2076580064), handle.MirrorY);
			}
			if (handle.Switched)
			{
				contentWriter.WriteBoolAttribute(StringTable2.Lookup(-2076580026), handle.Switched);
			}
			if (handle.IsHeaderRow)
			{
				if (handle.RangeXMinimum.GetValue() != int.MinValue)
				{
					WriteHandleRange(StringTable2.Lookup(-2076579997), shape, handle.RangeXMinimum, true);
				}
				if (handle.RangeXMaximum.GetValue() != int.MaxValue)
				{
					WriteHandleRange(StringTable2.Lookup(-2076579967), shape, handle.RangeXMaximum, true);
				}
				if (handle.RangeYMinimum.GetValue() != int.MinValue)
				{
					WriteHandleRange(StringTable2.Lookup(-2076579929), shape, handle.RangeYMinimum, false);
				}
				if (handle.RangeYMaximum.GetValue() != int.MaxValue)
				{
					WriteHandleRange(StringTable2.Lookup(-2076579899), shape, handle.RangeYMaximum, false);
				}
			}
			writer.EndElement(StringTable2.Lookup(-2076307938));
		}
	}

	private void WriteHandleRange(string name, Shape shape, BorderLine2 value, bool isHorizontal)
	{
		contentWriter.WriteAttribute(name, FormatHandleValue(shape, value, isHorizontal));
	}

	private string FormatHandlePosition(Shape shape, OffsetValue x, OffsetValue y)
	{
		string first = FormatOffset(shape, x, true);
		string second = FormatOffset(shape, y, false);
		return string.Format(StringTable2.Lookup(-2076847830), first, second);
	}

	/// <summary>
	/// A non-reference value is written as its integer. Reference 0 and 1 become looked-up names
	/// per axis. Reference 2 is the centre, origin plus half the size: origin 0 and width 21600
	/// give 10800. Values of 256 and above name adjustment number minus 256, so 258 gives 2.
	/// Smaller values read scaledCoordinates[number - 3] when within the guide count, so 5 with
	/// four guides reads index 2; otherwise the raw number is written. The result is null when the
	/// shape has no guides.
	/// </summary>
	private string FormatHandleValue(Shape shape, BorderLine2 value, bool isHorizontal)
	{
		int number = value.GetValue();
		if (!value.IsReference())
		{
			return NumberFormatter3.FormatInteger(number);
		}
		switch (number)
		{
		case 0:
			return isHorizontal ? StringTable2.Lookup(-2076939395) : StringTable2.Lookup(-2076939414);
		case 1:
			return isHorizontal ? StringTable2.Lookup(-2076799633) : StringTable2.Lookup(-2076799589);
		case 2:
			return NumberFormatter3.FormatInteger(isHorizontal ? shape.GetCoordOriginX() + shape.GetCoordSizeWidth() / 2 : shape.GetCoordOriginY() + shape.GetCoordSizeHeight() / 2);
		default:
			if (number >= 256)
			{
				return string.Format(StringTable2.Lookup(-2076580325), NumberFormatter3.FormatInteger(number - 256));
			}
			int guideCount = extraGuides == null ? 0 : extraGuides.Length;
			if (shape.GetGuides() == null)
			{
				return null;
			}
			return NumberFormatter3.FormatInteger(number - 3 < guideCount + shape.GetGuides().Length ? scaledCoordinates[number - 3] : number);
		}
	}

	/// <summary>
	/// Mirrors the reference mapping of FormatHandleValue, but Calculated indexes scaledCoordinates
	/// directly, with no offset of 3, and unknown kinds print the raw value.
	/// </summary>
	private string FormatOffset(Shape shape, OffsetValue offset, bool isHorizontal)
	{
		switch (offset.GetKind())
		{
		case OffsetKind.Center:
			return NumberFormatter3.FormatInteger(isHorizontal ? shape.GetCoordOriginX() + shape.GetCoordSizeWidth() / 2 : shape.GetCoordOriginY() + shape.GetCoordSizeHeight() / 2);
		case OffsetKind.Start:
			return isHorizontal ? StringTable2.Lookup(-2076939395) : StringTable2.Lookup(-2076939414);
		case OffsetKind.End:
			return isHorizontal ? StringTable2.Lookup(-2076799633) : StringTable2.Lookup(-2076799589);
		case OffsetKind.Adjustment:
			return string.Format(StringTable2.Lookup(-2076580325), NumberFormatter3.FormatInteger(offset.GetValue()));
		case OffsetKind.Calculated:
			return NumberFormatter3.FormatInteger(scaledCoordinates[offset.GetValue()]);
		default:
			return NumberFormatter3.FormatInteger(offset.GetValue());
		}
	}

	/// <summary>
	/// Reads up to ten adjustment properties, keys 327 to 336. A missing one falls back to the
	/// template for the shape type, and one still missing is left out, so later values move forward
	/// in the list. The attribute is written even when the list ends up empty.
	/// </summary>
	private void WriteAdjustments(Shape shape)
	{
		string adjustments = string.Empty;
		for (int i = 0; i < 10; i++)
		{
			object value = shape.GetShapeProperties().GetValue(327 + i);
			if (value == null)
			{
				DrawingDefaults template = ShapeNameResolver.GetShapeTemplate(shape.ShapeType);
				if (template != null)
				{
					value = template.GetValue(327 + i);
				}
			}
			if (value != null)
			{
				int scaled = FormatHelper3.ScaleToInt((int)value, visitor.GetScaleFactor());
				adjustments = string.Format(StringTable2.Lookup(-2076847830), adjustments, NumberFormatter3.FormatInteger(scaled));
			}
		}
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580308), adjustments.Trim());
	}

	/// <summary>
	/// The view box origin is fixed at 0 0; only the width and height are scaled.
	/// </summary>
	private void WriteViewBox(ShapeBase shape)
	{
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580265), string.Format(StringTable2.Lookup(-2076580336), 0, 0, FormatHelper3.ScaleToInt(shape.GetCoordSizeWidth(), visitor.GetScaleFactor()), FormatHelper3.ScaleToInt(shape.GetCoordSizeHeight(), visitor.GetScaleFactor())));
	}

	/// <summary>
	/// No vertices means no path attribute. Segments take their vertex counts in order from one
	/// shared index. Command text is written only when it changes, and the two commands
	/// AreEquivalentCommands pairs do not repeat each other. For example, three segments of the
	/// same command with counts 1, 2 and 1 use four vertices and write the command once.
	/// </summary>
	private void WriteEnhancedPath(Shape shape)
	{
		CoordinatePair[] vertices = shape.GetVertices();
		if (vertices == null)
		{
			return;
		}
		PathSegment3[] segments = shape.GetSegments();
		string path = string.Empty;
		string previousCommand = string.Empty;
		int vertexIndex = 0;
		for (int i = 0; i < segments.Length; i++)
		{
			PathSegment3 segment = segments[i];
			PathCommand command = segment.GetCommand();
			if (command == PathCommand.None)
			{
				continue;
			}
			string commandText = ValueConverter2.ToAttributeValue(command);
			if (!StringHelper.IsValid(commandText))
			{
				continue;
			}
			int count = segment.GetCount();
			if (previousCommand != commandText && !AreEquivalentCommands(commandText, previousCommand))
			{
				path = string.Format(StringTable2.Lookup(-2076847830), path, commandText);
			}
			for (int j = vertexIndex; j < vertexIndex + count; j++)
			{
				CoordinatePair vertex = vertices[j];
				bool isAngle = IsAngleVertex(command, j, vertexIndex);
				path = string.Format(StringTable2.Lookup(-2076717761), path, FormatCoordinate(vertex.GetX(), isAngle), FormatCoordinate(vertex.GetY(), isAngle));
			}
			vertexIndex += count;
			previousCommand = commandText;
		}
		contentWriter.WriteAttribute(StringTable2.Lookup(-2076580283), path.Trim());
	}

	/// <summary>
	/// For the two angle-ellipse commands, every third vertex of a segment holds angles. With a
	/// segment starting at index 4, j = 6 gives 6 - 4 + 1 = 3, so that vertex is an angle.
	/// </summary>
	private static bool IsAngleVertex(PathCommand command, int index, int firstIndex)
	{
		return (command == PathCommand.AngleEllipse || command == PathCommand.AngleEllipseTo) && (index - firstIndex + 1) % 3 == 0;
	}

	private static bool AreEquivalentCommands(string command, string previousCommand)
	{
		return (command == StringTable2.Lookup(-2076896503) || command == StringTable2.Lookup(-2076887218)) && (previousCommand == StringTable2.Lookup(-2076896503) || previousCommand == StringTable2.Lookup(-2076887218));
	}

	/// <summary>
	/// Reference values are read from scaledCoordinates. Fixed-point numbers are divided by 65536
	/// with integer division, so 5898240 becomes 90, and all other numbers are scaled by the
	/// visitor's factor.
	/// </summary>
	private string FormatCoordinate(BorderLine2 value, bool isFixedPoint)
	{
		int number = value.IsReference() ? scaledCoordinates[value.GetValue()] : value.GetValue();
		if (isFixedPoint)
		{
			number /= 65536;
		}
		else
		{
			number = FormatHelper3.ScaleToInt(number, visitor.GetScaleFactor());
		}
		return NumberFormatter3.FormatInteger(number);
	}

	private string FormatCoordinate(BorderLine2 value)
	{
		return FormatCoordinate(value, false);
	}

	/// <summary>
	/// The radius comes only from adjustment 327, with no template fallback, and is 0 when absent.
	/// The path takes radius, size minus radius and size; a scaled size of 21600 with radius 3600
	/// passes 3600, 18000 and 21600.
	/// </summary>
	private void WriteRoundRectangle(Shape shape)
	{
		AttributeWriter2 writer = contentWriter;
		writer.WriteAttribute(StringTable2.Lookup(-2076581020), StringTable2.Lookup(-2076580972));
		object adjustment = shape.GetShapeProperties().GetValue(327);
		int radius = adjustment == null ? 0 : FormatHelper3.ScaleToInt((int)adjustment, visitor.GetScaleFactor());
		int size = FormatHelper3.ScaleToInt(21600, visitor.GetScaleFactor());
		string path = string.Format(StringTable2.Lookup(-2076580244), radius, size - radius, size);
		writer.WriteIntAttribute(StringTable2.Lookup(-2076580308), radius);
		writer.WriteAttribute(StringTable2.Lookup(-2076580265), string.Format(StringTable2.Lookup(-2076580142), size));
		writer.WriteAttribute(StringTable2.Lookup(-2076580283), path);
		WriteTextAreas(shape);
	}
}
