/*
 * Maps style, gradient-fill and text objects to and from trees of PsdResourceBlock children, where
 * each child is identified by its header string. The Append and Create methods build new children.
 * The methods that read a block walk its children, dispatch on each header string and copy values
 * into the object, skipping unmatched keys. The methods that update a block walk the same children
 * and overwrite their values in place from the object. Colours pass through ReadColorDescriptor
 * and WriteColorBlock, which choose a layout from the child count and keys. GetColorSpaceId and
 * GetColorSpaceName translate ArgbColor4 values in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal static class PsdDescriptorMapper
{
	/// <summary>
	/// Appends one RGB colour descriptor built from the style's colour. The colour is fetched again
	/// for each channel, so the three bytes come from separate GetColor calls.
	/// </summary>
	public static void AppendFillLayers(TintedStyle style, List<ContainerSegment> target)
	{
		List<ContainerSegment> items = new List<ContainerSegment>();
		ZenviNor.Color color = style.GetColor();
		byte red = color.R;
		color = style.GetColor();
		byte green = color.G;
		color = style.GetColor();
		items.Add(CreateRgbDescriptor(red, green, color.B));
		target.AddRange(items);
	}

	/// <summary>
	/// Appends seven children in a fixed order: colour, hatch block, the -923671178 parameter,
	/// gradient type, then three ExtensionBlocks. ReadLayerItems dispatches on header keys, so it
	/// does not depend on this order.
	/// </summary>
	public static void AppendShapeLayers(GradientFillWrapper fill, List<ContainerSegment> target)
	{
		List<ContainerSegment> items = new List<ContainerSegment>();
		ZenviNor.Color color = fill.GetColor();
		byte red = color.R;
		color = fill.GetColor();
		byte green = color.G;
		color = fill.GetColor();
		items.Add(CreateRgbDescriptor(red, green, color.B));
		// The hatch block takes the fill's name, stops and segments plus a fixed 4096.0.
		// ReadLayerItems reads name, stops and segments back from a child keyed -923671249 via
		// HatchBlock.FromBlock.
		items.Add(HatchBlock.CreateDefaultBlock(fill.GetName(), ResourceStrings2.GetString(-923671199), 4096.0, fill.GetStops(), fill.GetSegments()));
		ParameterRecord parameter = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923671178)));
		// This 45.0 width is the starting value that ReadLayerItems reads back as the fill's
		// opacity and WriteLayerProperties overwrites with GetOpacity.
		parameter.SetWidth(45.0);
		items.Add(parameter);
		items.Add(new DualStringLayer(new CadName(ResourceStrings2.GetString(-923390619)), new CadName(ResourceStrings2.GetString(-923671173)), GetGradientTypeName(fill.GetDash())));
		// ReadLayerItems reads these three blocks back as selected, locked and visible, in that
		// order, so a new layer starts selected and locked but not visible.
		ExtensionBlock selectedBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671232)));
		selectedBlock.SetEnabled(true);
		items.Add(selectedBlock);
		ExtensionBlock lockedBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671211)));
		lockedBlock.SetEnabled(true);
		items.Add(lockedBlock);
		ExtensionBlock visibleBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671206)));
		visibleBlock.SetEnabled(false);
		items.Add(visibleBlock);
		target.AddRange(items);
	}

	public static void AppendTextLayers(PatternFill text, List<ContainerSegment> target)
	{
		// BuildLegend produces every text child here. Width and height are converted with
		// Convert.ToSingle to form the PointF size.
		IEnumerable<ContainerSegment> collection = PatternFill.BuildLegend(text.GetTitle(), text.GetColor(), text.GetAuthor(), text.GetDescription(), text.GetOpacity(), text.GetEnabled(), new ZenviNor.PointF(Convert.ToSingle(text.GetWidth()), Convert.ToSingle(text.GetHeight())));
		target.AddRange(collection);
	}

	/// <summary>
	/// Despite its name, this reads rather than writes. Each child keyed -923671110 is decoded by
	/// ReadColorDescriptor and stored as the style's colour, so if several children match, the last
	/// one wins. A container that is not a PsdResourceBlock makes the cast throw
	/// InvalidCastException.
	/// </summary>
	public static void WriteColorItems(TintedStyle style, ContainerSegment container)
	{
		foreach (ContainerSegment item in ((PsdResourceBlock)container).GetChildren())
		{
			if (item.GetHeader().GetString2() == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock adjustmentLayer = (PsdResourceBlock)item;
				style.SetColor(ReadColorDescriptor(adjustmentLayer));
			}
		}
	}

	/// <summary>
	/// Copies values from each recognised child into the fill. Unknown keys are skipped, and a
	/// repeated key overwrites the earlier value. Each branch casts the child to the record type
	/// expected for that key, so a mismatched child throws InvalidCastException.
	/// </summary>
	public static void ReadLayerItems(GradientFillWrapper fill, ContainerSegment container)
	{
		foreach (ContainerSegment item in ((PsdResourceBlock)container).GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (key == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock colorBlock = (PsdResourceBlock)item;
				fill.SetColor(ReadColorDescriptor(colorBlock));
			}
			else if (key == ResourceStrings2.GetString(-923671249))
			{
				HatchBlock hatch = HatchBlock.FromBlock((PsdResourceBlock)item);
				// ToArray hands the fill new arrays rather than the hatch's own sequences.
				fill.SetStops(hatch.GetColorEntries().ToArray());
				fill.SetSegments(hatch.GetNumericEntries().ToArray());
				fill.SetName(hatch.GetName());
			}
			else if (key == ResourceStrings2.GetString(-923671178))
			{
				ParameterRecord parameter = (ParameterRecord)item;
				fill.SetOpacity(parameter.GetWidth());
			}
			else if (key == ResourceStrings2.GetString(-923390619))
			{
				DualStringLayer layer = (DualStringLayer)item;
				fill.SetDash(PixelOps.ParseGradientType(layer));
			}
			else if (key == ResourceStrings2.GetString(-923671232))
			{
				ExtensionBlock block = (ExtensionBlock)item;
				fill.SetSelected(block.GetEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923671211))
			{
				ExtensionBlock block = (ExtensionBlock)item;
				fill.SetLocked(block.GetEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923671206))
			{
				ExtensionBlock block = (ExtensionBlock)item;
				fill.SetVisible(block.GetEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923671244))
			{
				// One child supplies both values: First() becomes the rotation and Second() the
				// scale.
				ValuePair5 transform = ValuePair5.FromNode((PsdResourceBlock)item);
				fill.SetRotation(transform.First());
				fill.SetScale(transform.Second());
			}
			else if (key == ResourceStrings2.GetString(-923671239))
			{
				ParameterRecord parameter = (ParameterRecord)item;
				// The width is truncated toward zero, so 2.9 becomes layer 2 and -0.5 becomes 0.
				fill.SetLayer((int)parameter.GetWidth());
			}
		}
	}

	/// <summary>
	/// Reads a whole text container by passing each child to ReadTextItem in order, so a later
	/// duplicate key overwrites an earlier one.
	/// </summary>
	public static void ReadTextItems(PatternFill text, ContainerSegment container)
	{
		foreach (ContainerSegment item in ((PsdResourceBlock)container).GetChildren())
		{
			ReadTextItem(text, item);
		}
	}

	/// <summary>
	/// Handles one text child. Some keys mean something different here than in ReadLayerItems:
	/// -923671239 sets opacity rather than layer, and -923671206 sets the outline flag rather than
	/// visibility.
	/// </summary>
	public static void ReadTextItem(PatternFill text, ContainerSegment item)
	{
		string key = item.GetHeader().GetString2();
		if (key == ResourceStrings2.GetString(-923671282))
		{
			DualStringLayer layer = (DualStringLayer)item;
			text.SetTitle(layer.Caption.GetString2());
		}
		else if (key == ResourceStrings2.GetString(-923671110))
		{
			PsdResourceBlock colorBlock = (PsdResourceBlock)item;
			text.SetColor(ReadColorDescriptor(colorBlock));
		}
		else if (key == ResourceStrings2.GetString(-923671277))
		{
			PsdResourceBlock pathBlock = (PsdResourceBlock)item;
			// The -923671277 child is a nested group with the shape CreateTextItemGroup builds,
			// and ReadPathItems reads its author and description.
			ReadPathItems(text, pathBlock);
		}
		else if (key == ResourceStrings2.GetString(-923671239))
		{
			ParameterRecord parameter = (ParameterRecord)item;
			text.SetOpacity(parameter.GetWidth());
		}
		else if (key == ResourceStrings2.GetString(-923671272))
		{
			ExtensionBlock block = (ExtensionBlock)item;
			text.SetEnabled(block.GetEnabled());
		}
		else if (key == ResourceStrings2.GetString(-923671206))
		{
			ExtensionBlock block = (ExtensionBlock)item;
			text.SetShowOutline(block.GetEnabled());
		}
		else if (key == ResourceStrings2.GetString(-923670803) || key == ResourceStrings2.GetString(-923671244))
		{
			// Either of two keys is accepted as the transform, and both are parsed the same way by
			// ValuePair5.FromNode.
			PsdResourceBlock transformBlock = (PsdResourceBlock)item;
			text.SetTransform(ValuePair5.FromNode(transformBlock));
		}
	}

	/// <summary>
	/// The negated test sends the -923670799 child to the author and the -923670842 child to the
	/// description. Any other child is ignored. These are the two keys CreateTextItemGroup writes.
	/// </summary>
	public static void ReadPathItems(PatternFill text, PsdResourceBlock block)
	{
		foreach (ContainerSegment item in block.GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (!(key == ResourceStrings2.GetString(-923670799)))
			{
				if (key == ResourceStrings2.GetString(-923670842))
				{
					NamedRecord record = (NamedRecord)item;
					text.SetDescription(record.GetLabel());
				}
			}
			else
			{
				NamedRecord record = (NamedRecord)item;
				text.SetAuthor(record.GetLabel());
			}
		}
	}

	/// <summary>
	/// Pushes the fill's current state back into an existing block's children in place, using the
	/// same key set as ReadLayerItems. A key with no matching child is simply not written; no child
	/// is added.
	/// </summary>
	public static void WriteLayerProperties(GradientFillWrapper fill, PsdResourceBlock block)
	{
		foreach (ContainerSegment item in block.GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (key == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock colorBlock = (PsdResourceBlock)item;
				// The colour block is read by position, not by key: children 0, 1 and 2 must be
				// red, green and blue, in the order CreateRgbDescriptor builds them. A grayscale
				// block with a single child gets its single gray value.
				WriteColorBlock(colorBlock, fill.GetColor());
			}
			else if (key == ResourceStrings2.GetString(-923671249))
			{
				// The hatch child is not rewritten field by field here. It is handed to the fill's
				// SetOptions, as the -923671244 child is further down.
				fill.SetOptions((PsdResourceBlock)item);
			}
			else if (key == ResourceStrings2.GetString(-923671178))
			{
				((ParameterRecord)item).SetWidth(fill.GetOpacity());
			}
			else if (key == ResourceStrings2.GetString(-923390619))
			{
				((DualStringLayer)item).Caption = GetGradientTypeName(fill.GetDash());
			}
			else if (key == ResourceStrings2.GetString(-923671232))
			{
				((ExtensionBlock)item).SetEnabled(fill.IsSelected());
			}
			else if (key == ResourceStrings2.GetString(-923671211))
			{
				((ExtensionBlock)item).SetEnabled(fill.IsLocked());
			}
			else if (key == ResourceStrings2.GetString(-923671206))
			{
				((ExtensionBlock)item).SetEnabled(fill.IsVisible());
			}
			else if (key == ResourceStrings2.GetString(-923671244))
			{
				fill.SetOptions((PsdResourceBlock)item);
			}
			else if (key == ResourceStrings2.GetString(-923671239))
			{
				((ParameterRecord)item).SetWidth(fill.GetLayer());
			}
		}
	}

	/// <summary>
	/// Text counterpart of WriteLayerProperties: updates title, colour, nested author and
	/// description, opacity, enabled flag and transform in children that already exist.
	/// </summary>
	public static void WriteTextProperties(PatternFill text, PsdResourceBlock block)
	{
		foreach (ContainerSegment item in block.GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (key == ResourceStrings2.GetString(-923671282))
			{
				((DualStringLayer)item).Caption = new CadName(text.GetTitle());
			}
			else if (key == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock colorBlock = (PsdResourceBlock)item;
				WriteColorBlock(colorBlock, text.GetColor());
			}
			else if (key == ResourceStrings2.GetString(-923671277))
			{
				PsdResourceBlock pathBlock = (PsdResourceBlock)item;
				WritePathItems(text, pathBlock);
			}
			else if (key == ResourceStrings2.GetString(-923671239))
			{
				((ParameterRecord)item).SetWidth(text.GetOpacity());
			}
			else if (key == ResourceStrings2.GetString(-923671272))
			{
				((ExtensionBlock)item).SetEnabled(text.GetEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923670803) || key == ResourceStrings2.GetString(-923671244))
			{
				text.GetTransform().ApplyTo();
			}
		}
	}

	/// <summary>
	/// Builds the nested group with author first and description second. Both of the block's names
	/// are -923671277, the key that ReadTextItem and WriteTextProperties dispatch on. The
	/// -923292694 string is the same third argument the colour descriptors pass.
	/// </summary>
	public static PsdResourceBlock CreateTextItemGroup(string author, string description)
	{
		ContainerSegment[] items = new ContainerSegment[2];
		NamedRecord authorRecord = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670799)));
		authorRecord.SetLabel(author);
		items[0] = authorRecord;
		NamedRecord descriptionRecord = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670842)));
		descriptionRecord.SetLabel(description);
		items[1] = descriptionRecord;
		return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923671277)), new CadName(ResourceStrings2.GetString(-923671277)), ResourceStrings2.GetString(-923292694), items);
	}

	/// <summary>
	/// Maps a gradient kind to the caption stored in the gradient-type child, which ReadLayerItems
	/// parses back through PixelOps.ParseGradientType. An unlisted kind is not rejected: the switch
	/// leaves the name built from string.Empty.
	/// </summary>
	public static CadName GetGradientTypeName(GradientKind kind)
	{
		string empty = string.Empty;
		switch (kind)
		{
		case GradientKind.Linear:
			empty = ResourceStrings2.GetString(-923670837);
			break;
		case GradientKind.Radial:
			empty = ResourceStrings2.GetString(-923670832);
			break;
		case GradientKind.Angle:
			empty = ResourceStrings2.GetString(-923671178);
			break;
		case GradientKind.Reflected:
			empty = ResourceStrings2.GetString(-923670875);
			break;
		case GradientKind.Diamond:
			empty = ResourceStrings2.GetString(-923670870);
			break;
		case GradientKind.ShapeBurst:
			empty = ResourceStrings2.GetString(-923670849);
			break;
		}
		return new CadName(empty);
	}

	/// <summary>
	/// Decodes a colour block by its shape. Exactly one child means grayscale. If all three RGB
	/// keys are present, the block is read as RGB. Otherwise four or more children are read as
	/// CMYK. Anything else, including an empty block, throws PsdImageException.
	/// </summary>
	public static ZenviNor.Color ReadColorDescriptor(PsdResourceBlock block)
	{
		ContainerSegment[] array = block.GetChildren();
		if (array.Length == 1)
		{
			double num = ((ScaleRecord)array[0]).GetScale();
			// The child holds a percentage, and 1 - num/100 turns it into the curve parameter: 25
			// gives 0.75 and 100 gives 0. EvaluateQuadratic uses the same control points that
			// CreateColorDescriptor inverts with SolveParameter. Math.Round rounds halves to even,
			// and the result fills all three channels.
			int num2 = (int)Math.Round(CurveInterpolator2.EvaluateQuadratic(0.0, 171.95925, 255.0, 1.0 - num / 100.0));
			return ZenviNor.Color.FromArgb(num2, num2, num2);
		}
		Dictionary<string, ContainerSegment> dictionary = new Dictionary<string, ContainerSegment>(array.Length);
		foreach (ContainerSegment segment in array)
		{
			// Dictionary.Add throws ArgumentException when two children share a header string, so
			// duplicate component keys fail here instead of one of them winning.
			dictionary.Add(segment.GetHeader().GetString2(), segment);
		}
		if (dictionary.ContainsKey(ResourceStrings2.GetString(-923670898)) && dictionary.ContainsKey(ResourceStrings2.GetString(-923670893)) && dictionary.ContainsKey(ResourceStrings2.GetString(-923670888)))
		{
			return ReadRgbColor(dictionary);
		}
		// This is reached only when an RGB key is missing. With four or more children,
		// ReadCmykColor still requires its own four keys and throws if any is absent.
		if (array.Length >= 4)
		{
			return ReadCmykColor(dictionary);
		}
		throw new PsdImageException(ResourceStrings2.GetString(-923670931));
	}

	/// <summary>
	/// Only Grayscale gets a one-child block; every other mode, including CMYK ones, gets the
	/// three-child RGB block.
	/// </summary>
	public static PsdResourceBlock CreateColorDescriptor(ZenviNor.Color color, ZenviNor.FileFormats.Psd.ColorModes mode)
	{
		if (mode == ZenviNor.FileFormats.Psd.ColorModes.Grayscale)
		{
			// Luminance uses the BT.709 weights, which sum to 1. White (255,255,255) gives 255,
			// and pure green (0,255,0) gives 182.376.
			double num = 0.2126 * color.R + 0.7152 * color.G + 0.0722 * color.B;
			double num2 = CurveInterpolator2.SolveParameter(0.0, 171.95925, 255.0, num);
			// SolveParameter inverts the curve that ReadColorDescriptor evaluates. (1 - t) * 100
			// turns the parameter back into the stored percentage, so t = 0.75 gives 25.
			num2 = (1.0 - num2) * 100.0;
			// Clamps the percentage to [0, 100], so a parameter outside [0, 1] is pinned to the
			// nearer end instead of being stored as is.
			num2 = ((num2 > 100.0) ? 100.0 : ((!(num2 < 0.0)) ? num2 : 0.0));
			ScaleRecord record = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923671022)));
			record.SetScale(num2);
			ContainerSegment[] children = new ContainerSegment[1] { record };
			return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923671110)), new CadName(ResourceStrings2.GetString(-923670553)), ResourceStrings2.GetString(-923292694), children);
		}
		return CreateRgbDescriptor(color.R, color.G, color.B);
	}

	/// <summary>
	/// WriteColorBlock updates these children by index and relies on this red, green, blue order.
	/// Each byte is stored as its 0-255 value.
	/// </summary>
	public static PsdResourceBlock CreateRgbDescriptor(byte red, byte green, byte blue)
	{
		ScaleRecord redRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923670898)));
		redRecord.SetScale(red);
		ScaleRecord greenRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923670893)));
		greenRecord.SetScale(green);
		ScaleRecord blueRecord = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923670888)));
		blueRecord.SetScale(blue);
		ContainerSegment[] children = new ContainerSegment[3] { redRecord, greenRecord, blueRecord };
		return new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923671110)), new CadName(ResourceStrings2.GetString(-923670548)), ResourceStrings2.GetString(-923292694), children);
	}

	/// <summary>
	/// A chain of ordinal, case-sensitive string comparisons in which the first match decides. The
	/// Color branch tests the same -923671110 key that names colour blocks.
	/// </summary>
	public static ArgbColor4 GetColorSpaceId(DualStringLayer layer)
	{
		string text = layer.Caption.GetString2();
		// An unrecognised caption falls back to Normal rather than failing. PassThrough is read
		// back as GetColorSpaceName writes it.
		ArgbColor4 result = ArgbColor4.Normal;
		if (text.Equals(ResourceStrings2.GetString(-923670543)))
		{
			result = ArgbColor4.Normal;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670586)))
		{
			result = ArgbColor4.Dissolve;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670581)))
		{
			result = ArgbColor4.Darken;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670576)))
		{
			result = ArgbColor4.Multiply;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670619)))
		{
			result = ArgbColor4.ColorBurn;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670614)))
		{
			result = ArgbColor4.LinearBurn;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670599)))
		{
			result = ArgbColor4.DarkerColor;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670633)))
		{
			result = ArgbColor4.Lighten;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670628)))
		{
			result = ArgbColor4.Screen;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670687)))
		{
			result = ArgbColor4.ColorDodge;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670666)))
		{
			result = ArgbColor4.LinearDodge;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670716)))
		{
			result = ArgbColor4.LighterColor;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670703)))
		{
			result = ArgbColor4.Overlay;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670746)))
		{
			result = ArgbColor4.SoftLight;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670741)))
		{
			result = ArgbColor4.HardLight;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670736)))
		{
			result = ArgbColor4.VividLight;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670769)))
		{
			result = ArgbColor4.LinearLight;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923670755)))
		{
			result = ArgbColor4.PinLight;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666194)))
		{
			result = ArgbColor4.HardMix;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666192)))
		{
			result = ArgbColor4.Difference;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666235)))
		{
			result = ArgbColor4.Exclusion;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666230)))
		{
			result = ArgbColor4.Subtract;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666269)))
		{
			result = ArgbColor4.Divide;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666255)))
		{
			result = ArgbColor4.Hue;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666298)))
		{
			result = ArgbColor4.Saturation;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923671110)))
		{
			result = ArgbColor4.Color;
		}
		else if (text.Equals(ResourceStrings2.GetString(-923666293)))
		{
			result = ArgbColor4.Luminosity;
		}
		else if (text.Equals(GetColorSpaceName(ArgbColor4.PassThrough)))
		{
			result = ArgbColor4.PassThrough;
		}
		return result;
	}

	/// <summary>
	/// Inverse of GetColorSpaceId: for each mode it returns the same resource key that
	/// GetColorSpaceId compares against for that mode. A value outside these 28 cases throws
	/// ArgumentOutOfRangeException, whose single string argument is the parameter name.
	/// </summary>
	public static string GetColorSpaceName(ArgbColor4 mode)
	{
		switch (mode)
		{
		case ArgbColor4.Color:
			return ResourceStrings2.GetString(-923671110);
		case ArgbColor4.Darken:
			return ResourceStrings2.GetString(-923670581);
		case ArgbColor4.Difference:
			return ResourceStrings2.GetString(-923666192);
		case ArgbColor4.Dissolve:
			return ResourceStrings2.GetString(-923670586);
		case ArgbColor4.ColorDodge:
			return ResourceStrings2.GetString(-923670687);
		case ArgbColor4.DarkerColor:
			return ResourceStrings2.GetString(-923670599);
		case ArgbColor4.Divide:
			return ResourceStrings2.GetString(-923666269);
		case ArgbColor4.Hue:
			return ResourceStrings2.GetString(-923666255);
		case ArgbColor4.HardLight:
			return ResourceStrings2.GetString(-923670741);
		case ArgbColor4.ColorBurn:
			return ResourceStrings2.GetString(-923670619);
		case ArgbColor4.LinearBurn:
			return ResourceStrings2.GetString(-923670614);
		case ArgbColor4.LinearLight:
			return ResourceStrings2.GetString(-923670769);
		case ArgbColor4.HardMix:
			return ResourceStrings2.GetString(-923666194);
		case ArgbColor4.Subtract:
			return ResourceStrings2.GetString(-923666230);
		case ArgbColor4.Normal:
			return ResourceStrings2.GetString(-923670543);
		case ArgbColor4.Lighten:
			return ResourceStrings2.GetString(-923670633);
		case ArgbColor4.Saturation:
			return ResourceStrings2.GetString(-923666298);
		case ArgbColor4.Luminosity:
			return ResourceStrings2.GetString(-923666293);
		case ArgbColor4.Multiply:
			return ResourceStrings2.GetString(-923670576);
		case ArgbColor4.Screen:
			return ResourceStrings2.GetString(-923670628);
		case ArgbColor4.Overlay:
			return ResourceStrings2.GetString(-923670703);
		case ArgbColor4.SoftLight:
			return ResourceStrings2.GetString(-923670746);
		case ArgbColor4.Exclusion:
			return ResourceStrings2.GetString(-923666235);
		case ArgbColor4.LinearDodge:
			return ResourceStrings2.GetString(-923670666);
		case ArgbColor4.VividLight:
			return ResourceStrings2.GetString(-923670736);
		case ArgbColor4.PinLight:
			return ResourceStrings2.GetString(-923670755);
		case ArgbColor4.PassThrough:
			return ResourceStrings2.GetString(-923666288);
		case ArgbColor4.LighterColor:
			return ResourceStrings2.GetString(-923670716);
		default:
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923666322));
		}
	}

	/// <summary>
	/// Counterpart of WriteColorItems: writes the style's colour into every child keyed -923671110
	/// in place, keeping each child's grayscale or RGB layout.
	/// </summary>
	internal static void WriteColorValues(TintedStyle style, PsdResourceBlock block)
	{
		foreach (ContainerSegment item in block.GetChildren())
		{
			if (item.GetHeader().GetString2() == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock colorBlock = (PsdResourceBlock)item;
				WriteColorBlock(colorBlock, style.GetColor());
			}
		}
	}

	/// <summary>
	/// Overwrites an existing colour block's values without changing its number of children.
	/// </summary>
	internal static void WriteColorBlock(PsdResourceBlock colorBlock, ZenviNor.Color color)
	{
		ContainerSegment[] children = colorBlock.GetChildren();
		if (children.Length == 1)
		{
			// A whole grayscale descriptor is built only to reuse its clamped percentage, so
			// reading and writing go through the same curve conversion.
			PsdResourceBlock gray = CreateColorDescriptor(color, ZenviNor.FileFormats.Psd.ColorModes.Grayscale);
			((ScaleRecord)children[0]).SetScale(((ScaleRecord)gray.GetChildren()[0]).GetScale());
			return;
		}
		((ScaleRecord)children[0]).SetScale(color.R);
		((ScaleRecord)children[1]).SetScale(color.G);
		((ScaleRecord)children[2]).SetScale(color.B);
	}

	/// <summary>
	/// Mirror of ReadPathItems: the -923670799 child receives the author and the -923670842 child
	/// the description. Other children are left unchanged.
	/// </summary>
	private static void WritePathItems(PatternFill text, PsdResourceBlock block)
	{
		foreach (ContainerSegment item in block.GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (!(key == ResourceStrings2.GetString(-923670799)))
			{
				if (key == ResourceStrings2.GetString(-923670842))
				{
					((NamedRecord)item).SetLabel(text.GetDescription());
				}
			}
			else
			{
				((NamedRecord)item).SetLabel(text.GetAuthor());
			}
		}
	}

	/// <summary>
	/// Checks the three keys again, so this method throws PsdImageException on its own when given
	/// an incomplete map. Alpha is fixed at 255.
	/// </summary>
	private static ZenviNor.Color ReadRgbColor(Dictionary<string, ContainerSegment> components)
	{
		if (components.ContainsKey(ResourceStrings2.GetString(-923670898)) && components.ContainsKey(ResourceStrings2.GetString(-923670893)) && components.ContainsKey(ResourceStrings2.GetString(-923670888)))
		{
			int num = ReadComponent(components[ResourceStrings2.GetString(-923670898)]);
			int num2 = ReadComponent(components[ResourceStrings2.GetString(-923670893)]);
			int num3 = ReadComponent(components[ResourceStrings2.GetString(-923670888)]);
			return ZenviNor.Color.FromArgb(255, num, num2, num3);
		}
		throw new PsdImageException(ResourceStrings2.GetString(-923666367));
	}

	/// <summary>
	/// The cast to int truncates toward zero, so a stored 127.9 reads back as 127. A child that is
	/// not a ScaleRecord throws InvalidCastException.
	/// </summary>
	private static int ReadComponent(ContainerSegment segment)
	{
		return (int)((ScaleRecord)segment).GetScale();
	}

	/// <summary>
	/// All four keys must be present, or PsdImageException is thrown. ReadComponent truncates each
	/// component before CmykToRgb converts them, and alpha is fixed at 255.
	/// </summary>
	private static ZenviNor.Color ReadCmykColor(Dictionary<string, ContainerSegment> components)
	{
		if (components.ContainsKey(ResourceStrings2.GetString(-923666404)) && components.ContainsKey(ResourceStrings2.GetString(-923665951)) && components.ContainsKey(ResourceStrings2.GetString(-923665930)) && components.ContainsKey(ResourceStrings2.GetString(-923665925)))
		{
			int cyan = ReadComponent(components[ResourceStrings2.GetString(-923666404)]);
			int magenta = ReadComponent(components[ResourceStrings2.GetString(-923665951)]);
			int yellow = ReadComponent(components[ResourceStrings2.GetString(-923665930)]);
			int black = ReadComponent(components[ResourceStrings2.GetString(-923665925)]);
			ColorConverter2.CmykToRgb(cyan, magenta, yellow, black, out byte red, out byte green, out byte blue);
			return ZenviNor.Color.FromArgb(255, red, green, blue);
		}
		throw new PsdImageException(ResourceStrings2.GetString(-923665984));
	}
}
