/*
 * Models a drop shadow layer effect held in a ClassDefinition descriptor. The constructor parses
 * the descriptor's keyed structures into fields, SaveParameters writes the fields back into that
 * same descriptor, and CreateDefaultSource builds a new fifteen-entry descriptor with default
 * values. RenderShadow offsets the shadow along the light angle, grows the layer by Size on every
 * side, colours it by the layer's alpha, then applies spread, blur, the contour table and noise.
 * It records the result in slot 0 of the PsdLayerEffects arrays. ApplyEffect renders the shadow
 * and blends it over the part of the bounds it covers.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[TagAttribute]
internal sealed class DropShadowEffect2 : EffectDescriptor
{
	/// <summary>
	/// A symmetric table: entry [i, j] equals entry [j, i].
	/// </summary>
	internal static readonly double[,] ShadowWeights = new double[7, 7]
	{
		{
			0.945024660401501,
			0.94554180798455,
			0.946282529825167,
			0.947330854287071,
			0.94874683751692,
			0.951381463710036,
			0.957708678576566
		},
		{
			0.94554180798455,
			0.947016712509348,
			0.948074787495847,
			0.949377656029665,
			0.951021965809652,
			0.953889800924355,
			0.958913067828921
		},
		{
			0.946282529825167,
			0.948074787495847,
			0.94914198267258,
			0.950482886935029,
			0.952191322713475,
			0.955088358801088,
			0.960045429971415
		},
		{
			0.947330854287071,
			0.949377656029665,
			0.950482886935029,
			0.951834201376038,
			0.953623043002985,
			0.956629264795241,
			0.961707151005445
		},
		{
			0.94874683751692,
			0.951021965809652,
			0.952191322713475,
			0.953623043002985,
			0.95582030845738,
			0.95911218806572,
			0.964318553016428
		},
		{
			0.951381463710036,
			0.953889800924355,
			0.955088358801088,
			0.956629264795241,
			0.95911218806572,
			0.962753466196576,
			0.967064146716601
		},
		{
			0.957708678576566,
			0.958913067828921,
			0.960045429971415,
			0.961707151005445,
			0.964318553016428,
			0.967064146716601,
			0.970663564114647
		}
	};

	private BlendModeKind blendMode;

	private SelneNo.Color color;

	private SelneNo.Color nativeColor;

	/// <summary>
	/// Enabled and knock-out start as true, and other fields start at their type defaults. Load
	/// replaces only the values whose keys appear in the descriptor.
	/// </summary>
	private bool effectEnabled = true;

	private bool present;

	private bool showInDialog;

	private byte opacity;

	private int angle;

	private bool useGlobalLight;

	private int distance;

	private int spread;

	private int size;

	/// <summary>
	/// Holds 256 entries and stays all zero until Load finds a contour curve and builds the table
	/// from it.
	/// </summary>
	private byte[] contourLookupTable = new byte[256];

	private bool antiAliased;

	private int noise;

	private bool knocksOut = true;

	/// <summary>
	/// Kept so that SaveParameters can write edited values back into the same structures that Load
	/// read.
	/// </summary>
	private ClassDefinition source;

	public DropShadowEffect2(KeyedStreamBlock resource)
	{
		// The cast throws InvalidCastException when the resource is not a ClassDefinition.
		source = (ClassDefinition)resource;
		Load(source);
	}

	public bool EffectEnabled
	{
		get
		{
			return effectEnabled;
		}
		set
		{
			effectEnabled = value;
		}
	}

	public BlendModeKind BlendMode
	{
		get
		{
			return blendMode;
		}
		set
		{
			blendMode = value;
		}
	}

	public SelneNo.Color Color
	{
		get
		{
			return color;
		}
		set
		{
			color = value;
		}
	}

	public SelneNo.Color NativeColor
	{
		get
		{
			return nativeColor;
		}
		set
		{
			nativeColor = value;
		}
	}

	public byte Opacity
	{
		get
		{
			return opacity;
		}
		set
		{
			opacity = value;
		}
	}

	public bool Present
	{
		get
		{
			return present;
		}
		set
		{
			present = value;
		}
	}

	public bool ShowInDialog
	{
		get
		{
			return showInDialog;
		}
		set
		{
			showInDialog = value;
		}
	}

	public int Angle
	{
		get
		{
			return angle;
		}
		set
		{
			angle = value;
		}
	}

	public bool UseGlobalLight
	{
		get
		{
			return useGlobalLight;
		}
		set
		{
			useGlobalLight = value;
		}
	}

	public int Distance
	{
		get
		{
			return distance;
		}
		set
		{
			distance = value;
		}
	}

	public int Spread
	{
		get
		{
			return spread;
		}
		set
		{
			spread = value;
		}
	}

	public int Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public byte[] ContourLookupTable
	{
		get
		{
			return contourLookupTable;
		}
		set
		{
			contourLookupTable = value;
		}
	}

	public bool AntiAliased
	{
		get
		{
			return antiAliased;
		}
		set
		{
			antiAliased = value;
		}
	}

	public int Noise
	{
		get
		{
			return noise;
		}
		set
		{
			noise = value;
		}
	}

	public bool KnocksOut
	{
		get
		{
			return knocksOut;
		}
		set
		{
			knocksOut = value;
		}
	}

	/// <summary>
	/// RenderShadow searches the PsdLayerEffects by this same type.
	/// </summary>
	public LayerEffectType Type
	{
		get
		{
			return LayerEffectType.DropShadow;
		}
	}

	/// <summary>
	/// Renders first, then takes the overlap of the shadow rectangle with bounds, copies that
	/// region out of pixels and blends the shadow into it. It uses the layer's blend mode key and
	/// opacity, not the shadow's own. The pair returned is the one RenderShadow produced.
	/// </summary>
	public Pair<int[], SelneNo.Rectangle> ApplyEffect(int[] pixels, PsdLayerEffects effects, SelneNo.Rectangle bounds, SelneNo.Point origin, SelneNo.Point offset, PsdLayer layer)
	{
		Pair<int[], SelneNo.Rectangle> shadow = RenderShadow(pixels, effects, bounds, origin, offset, layer);
		SelneNo.Rectangle targetBounds = SelneNo.Rectangle.Intersect(shadow.Second(), bounds);
		int[] target = PixelCompositor.CopyRegion(pixels, bounds, targetBounds);
		PixelCompositor.BlendPixels(shadow.First(), shadow.Second(), target, targetBounds, layer.GetBlendModeKey(), layer.GetOpacity());
		return shadow;
	}

	public Pair<int[], SelneNo.Rectangle> RenderShadow(int[] pixels, PsdLayerEffects effects, SelneNo.Rectangle bounds, SelneNo.Point origin, SelneNo.Point offset, PsdLayer layer)
	{
		// Throws PsdImageException when effects holds no drop shadow.
		EffectDescriptor effect = effects.FindEffectResource(LayerEffectType.DropShadow);
		if (effect == null)
		{
			throw new PsdImageException(StringDecoder.DecodeString(312981339));
		}
		// Every parameter below comes from this found effect, which need not be the instance whose
		// method is running.
		DropShadowEffect2 shadow = (DropShadowEffect2)effect;
		PixelBuffer layerBuffer;
		PixelBuffer shadowBuffer;
		layerBuffer = new PixelBuffer();
		shadowBuffer = new PixelBuffer();
		int lightAngle;
		if (shadow.UseGlobalLight)
		{
			// The container is cast to PsdImage. If it is any other type, the cast throws.
			lightAngle = ((PsdImage)(object)layer.Container).GetGlobalAngle();
		}
		else
		{
			lightAngle = shadow.Angle;
		}
		// Distance 3 at angle 90 gives cos 0, so offsetX = 0 and offsetY = floor(3 + 0.5) = 3.
		// Angle 0 gives offsetX = -floor(3.5) = -3.
		int offsetX = -(int)System.Math.Floor(shadow.Distance * System.Math.Cos(3.141592653589793 * (lightAngle / 180d)) + 0.5);
		int offsetY = (int)System.Math.Floor(shadow.Distance * System.Math.Sin(3.141592653589793 * (lightAngle / 180d)) + 0.5);
		// checked makes an overflow throw OverflowException instead of wrapping. A 100 by 50 layer
		// with Size 7 gives a 114 by 64 shadow.
		int width = checked(layer.Width + shadow.Size * 2);
		int height = checked(layer.Height + shadow.Size * 2);
		// Writes the shadow box into slot 0. For Size 7, offset (0, 3) and 114 by 64, left is -7,
		// top is -4, right is 107 and bottom is 60.
		UpdateEffectBounds(shadow, effects, width, height, offsetX, offsetY);
		uint[] shadowPixels = new uint[checked(width * height)];
		// Opacity becomes the alpha channel. With Opacity 255 the colour is fully opaque.
		SelneNo.Color shadowColor = SelneNo.Color.FromArgb((int)shadow.Opacity, shadow.Color);
		uint argb = (uint)shadowColor.ToArgb();
		effects.GetEffectsWidth()[0] = width;
		effects.GetEffectsHeight()[0] = height;
		int index;
		// Every pixel starts as the shadow colour. The steps below then reshape the buffer's alpha
		// from the layer.
		for (index = 0; index < shadowPixels.Length; index++)
		{
			shadowPixels[index] = argb;
		}
		layerBuffer.SetWidth(layer.Width);
		layerBuffer.SetHeight(layer.Height);
		// The layer's rectangle in canvas coordinates is clipped to bounds. layerPixels has the
		// size of the whole layer and starts at zero, so any part of the layer outside bounds
		// stays zero.
		SelneNo.Rectangle layerBounds = SelneNo.Rectangle.Intersect(new SelneNo.Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height), bounds);
		int[] layerPixels = new int[layer.Width * layer.Height];
		PixelCompositor.CopyIntersectingRows(layerPixels, layerBounds, pixels, bounds);
		// The cast through object makes the int[] a uint[] view of the same array, with no copy.
		layerBuffer.SetPixels((uint[])(object)layerPixels);
		shadowBuffer.SetWidth(width);
		shadowBuffer.SetHeight(height);
		shadowBuffer.SetPixels(shadowPixels);
		// When Size is 0 the buffer has the size of the layer, so it can take the layer's alpha
		// directly. Otherwise the layer is pasted at (Size, Size), leaving a margin of Size on
		// every side, and recoloured while keeping its alpha.
		if (shadow.Size == 0)
		{
			PixelBufferOps.Fill(ref shadowBuffer, shadowColor);
			PixelBufferOps.CopyAlphaChannel(ref shadowBuffer, layerBuffer);
		}
		else
		{
			PixelBufferOps.PasteAt(ref shadowBuffer, layerBuffer, shadow.Size, shadow.Size);
			PixelBufferOps.SetColorKeepAlpha(ref shadowBuffer, shadowColor);
		}
		// Spread is a percentage of Size, rounded half up. Spread 25 with Size 7 gives (175 + 50)
		// / 100 = 2, leaving blurSize 5. Spread 100 gives spreadSize 7 and blurSize 0.
		int spreadSize = (shadow.Spread * shadow.Size + 50) / 100;
		int blurSize = shadow.Size - spreadSize;
		// The spread share is blurred and then passed through ThresholdAlpha, and the remaining
		// share is a plain blur. Each pass is skipped when its size is zero.
		if (spreadSize != 0)
		{
			PixelBufferOps.ApplyGaussianBlur(ref shadowBuffer, spreadSize);
			PixelBufferOps.ThresholdAlpha(ref shadowBuffer, true);
		}
		if (blurSize != 0)
		{
			PixelBufferOps.ApplyGaussianBlur(ref shadowBuffer, blurSize);
		}
		PixelBufferOps.aunc(ref shadowBuffer, shadow.ContourLookupTable, shadow.AntiAliased, true);
		if (shadow.Noise > 0)
		{
			// The origin passed in is the shadow's canvas position, that is the slot 0 left and
			// top plus the layer's position.
			PixelBufferOps.ApplyDisplacement(ref shadowBuffer, shadow.Noise, effects.GetEffectsLeftCoordinates()[0] + layer.GetLeft(), effects.GetEffectsTopCoordinates()[0] + layer.GetTop(), effects);
		}
		// effects keeps the buffer's own pixel array, while the returned pair receives the result
		// of CloneInts.
		effects.GetImageData()[0] = (int[])(object)shadowBuffer.GetPixels();
		// The rectangle places the shadow on the canvas. A layer at (10, 20) with Size 7 and
		// offset (0, 3) gives (3, 16, 114, 64).
		return new Pair<int[], SelneNo.Rectangle>(ArrayUtils2.CloneInts((int[])(object)shadowBuffer.GetPixels()), new SelneNo.Rectangle(-shadow.Size + offsetX + layer.GetLeft(), -shadow.Size + offsetY + layer.GetTop(), width, height));
	}

	/// <summary>
	/// Walks the stored descriptor and writes each known field into the structure whose key
	/// matches. Structures with a null key are skipped. Structures whose key matches nothing keep
	/// their values.
	/// </summary>
	public void SaveParameters()
	{
		string key;
		foreach (KeyedStreamBlock structure in source.GetStructures())
		{
			key = structure.GetKeyName().GetClassName();
			if (key == null)
			{
				continue;
			}
			if (key == StringDecoder.DecodeString(312980045))
			{
				((BoolRecord)structure).SetFlag(effectEnabled);
			}
			else if (key == StringDecoder.DecodeString(312979998))
			{
				((UnitValue2)structure).SetValue((double)Angle);
			}
			else if (key == StringDecoder.DecodeString(312980031))
			{
				((UnitValue2)structure).SetValue((double)Size);
			}
			else if (key == StringDecoder.DecodeString(312979979))
			{
				((BoolRecord)structure).SetFlag(UseGlobalLight);
			}
			else if (key == StringDecoder.DecodeString(312979989))
			{
				((UnitValue2)structure).SetValue((double)Distance);
			}
			else if (key == StringDecoder.DecodeString(312980008))
			{
				((UnitValue2)structure).SetValue((double)Spread);
			}
			else if (key == StringDecoder.DecodeString(312975246))
			{
				// Writes R, G and B into the first three entries of the colour descriptor. The
				// code expects at least three entries there, each a NumericAttribute.
				ClassDefinition colorDescriptor = (ClassDefinition)structure;
				((NumericAttribute)(object)colorDescriptor.GetStructures()[0]).SetValue(color.R);
				((NumericAttribute)(object)colorDescriptor.GetStructures()[1]).SetValue(color.G);
				((NumericAttribute)(object)colorDescriptor.GetStructures()[2]).SetValue(color.B);
			}
			else if (key == StringDecoder.DecodeString(312980018))
			{
				((UnitValue2)structure).SetValue((double)Noise);
			}
			else if (key == StringDecoder.DecodeString(312970956))
			{
				((BoolRecord)structure).SetFlag(AntiAliased);
			}
			else if (key == StringDecoder.DecodeString(312980065))
			{
				((EnumTypeRecord)structure).SetEnumName(new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendMode)));
			}
			else if (key == StringDecoder.DecodeString(312980267))
			{
				((UnitValue2)structure).SetValue((double)opacity / 255d * 100d);
			}
			else if (key == StringDecoder.DecodeString(312980947))
			{
				((BoolRecord)structure).SetFlag(KnocksOut);
			}
		}
	}

	/// <summary>
	/// Builds the fifteen structures in a fixed order. Enabled, present, dialog, global light and
	/// knock-out are true. The blend mode is Normal, the colour is black and opacity is 100
	/// percent. Angle is 90, distance 3, spread 0, size 7 and noise 0, and anti-aliasing is off.
	/// Passing the result to the constructor gives Opacity 255 and Size 7.
	/// </summary>
	internal static ClassDefinition CreateDefaultSource()
	{
		KeyedStreamBlock[] structures = new KeyedStreamBlock[15];
		BoolRecord enabled = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
		enabled.SetFlag(true);
		structures[0] = enabled;
		BoolRecord present = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
		present.SetFlag(true);
		structures[1] = present;
		BoolRecord showInDialog = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
		showInDialog.SetFlag(true);
		structures[2] = showInDialog;
		structures[3] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendModeKind.Normal)));
		structures[4] = PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0);
		UnitValue2 opacityValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
		opacityValue.SetUnitType(MeasureUnit.Percent);
		opacityValue.SetValue(100d);
		structures[5] = opacityValue;
		BoolRecord globalLight = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312979979)));
		globalLight.SetFlag(true);
		structures[6] = globalLight;
		UnitValue2 angleValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979998)));
		angleValue.SetUnitType(MeasureUnit.Angle);
		angleValue.SetValue(90d);
		structures[7] = angleValue;
		UnitValue2 distanceValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979989)));
		distanceValue.SetUnitType(MeasureUnit.Pixels);
		distanceValue.SetValue(3d);
		structures[8] = distanceValue;
		UnitValue2 spreadValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980008)));
		spreadValue.SetUnitType(MeasureUnit.Pixels);
		spreadValue.SetValue(0d);
		structures[9] = spreadValue;
		UnitValue2 sizeValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031)));
		sizeValue.SetUnitType(MeasureUnit.Pixels);
		sizeValue.SetValue(7d);
		structures[10] = sizeValue;
		UnitValue2 noiseValue = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980018)));
		noiseValue.SetUnitType(MeasureUnit.Percent);
		noiseValue.SetValue(0d);
		structures[11] = noiseValue;
		BoolRecord antiAliasedValue = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312970956)));
		antiAliasedValue.SetFlag(false);
		structures[12] = antiAliasedValue;
		// This entry uses the same key that Load treats as the contour, so the constructor builds
		// the contour table from it.
		structures[13] = PixelBufferOps.CreateGradientFill(StringDecoder.DecodeString(312980244));
		BoolRecord knocksOutValue = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980947)));
		knocksOutValue.SetFlag(true);
		structures[14] = knocksOutValue;
		return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980937)), ClassIdentifier.CreateDefault(), string.Empty, structures);
	}

	private void UpdateEffectBounds(DropShadowEffect2 shadow, PsdLayerEffects effects, int width, int height, int offsetX, int offsetY)
	{
		// Only slot 0 of the PsdLayerEffects arrays is used. Right and bottom are derived from
		// left and top, so they must be written after them.
		int index = 0;
		effects.GetEffectsLeftCoordinates()[index] = -shadow.Size + offsetX;
		effects.GetEffectsTopCoordinates()[index] = -shadow.Size + offsetY;
		effects.GetEffectsRightCoordinates()[index] = effects.GetEffectsLeftCoordinates()[index] + width;
		effects.GetEffectsBottomCoordinates()[index] = effects.GetEffectsTopCoordinates()[index] + height;
		effects.GetEffectsBlendModes()[index] = shadow.BlendMode;
		effects.GetEffectsOpacities()[index] = shadow.Opacity;
	}

	/// <summary>
	/// Checks each structure against the known keys in turn, and the first match handles it. The
	/// contour key is checked last. For it, each curve item is collected into packed input, output
	/// and corner arrays of at most 256 points, and a lookup table is built from them.
	/// </summary>
	private void Load(ClassDefinition descriptor)
	{
		KeyedStreamBlock structure;
		int pointIndex;
		int index;
		for (index = 0; index < descriptor.GetStructures().Length; index++)
		{
			structure = descriptor.GetStructures()[index];
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980065)))
			{
				EnumTypeRecord blendModeRecord = (EnumTypeRecord)structure;
				BlendMode = PsdDescriptorConverter.ParseColorSpace(blendModeRecord);
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312975246)))
			{
				ClassDefinition colorDescriptor = (ClassDefinition)structure;
				Color = PsdDescriptorConverter.ToColor(colorDescriptor);
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980267)))
			{
				UnitValue2 opacityValue = (UnitValue2)structure;
				// Turns a percentage into a byte, rounded half up. 50 gives 128, and 100 gives
				// 255.5, which truncates to 255.
				Opacity = (byte)(opacityValue.GetValue() * 2.55 + 0.5);
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979998)))
			{
				UnitValue2 angleValue = (UnitValue2)structure;
				// Fractional values are truncated toward zero. 2.9 becomes 2.
				Angle = (int)angleValue.GetValue();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979989)))
			{
				UnitValue2 distanceValue = (UnitValue2)structure;
				Distance = (int)distanceValue.GetValue();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980008)))
			{
				UnitValue2 spreadValue = (UnitValue2)structure;
				Spread = (int)spreadValue.GetValue();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980031)))
			{
				UnitValue2 sizeValue = (UnitValue2)structure;
				Size = (int)sizeValue.GetValue();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980018)))
			{
				UnitValue2 noiseValue = (UnitValue2)structure;
				Noise = (int)noiseValue.GetValue();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312970956)))
			{
				BoolRecord antiAliasedValue = (BoolRecord)structure;
				AntiAliased = antiAliasedValue.GetFlag();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979979)))
			{
				BoolRecord globalLightValue = (BoolRecord)structure;
				UseGlobalLight = globalLightValue.GetFlag();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980045)))
			{
				BoolRecord enabledValue = (BoolRecord)structure;
				EffectEnabled = enabledValue.GetFlag();
				continue;
			}
			if (structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980947)))
			{
				BoolRecord knocksOutValue = (BoolRecord)structure;
				KnocksOut = knocksOutValue.GetFlag();
				continue;
			}
			if (!structure.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980244)))
			{
				continue;
			}
			KeyedStreamBlock[] transferItems = ((ClassDefinition)structure).GetStructures();
			int itemIndex;
			int itemCount = transferItems.Length;
			// Each array holds at most 256 points, because curveLength is capped by inputs.Length.
			byte[] inputs = new byte[256];
			byte[] outputs = new byte[256];
			byte[] corners = new byte[256];
			int pointCount;
			for (itemIndex = 0; itemIndex < itemCount; itemIndex++)
			{
				if (transferItems[itemIndex].GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979168)))
				{
					ContainerRecord curve = (ContainerRecord)(object)transferItems[itemIndex];
					pointCount = 0;
					int curveLength;
					// Entries that are not ClassDefinition objects of the expected class are
					// skipped without taking a slot, so pointCount counts only the accepted
					// points.
					for (curveLength = System.Math.Min(curve.Types.Length, inputs.Length), pointIndex = 0; pointIndex < curveLength; pointIndex++)
					{
						// Matched points are stored packed at pointCount, so a skipped entry
						// leaves no slot.
						inputs[pointCount] = 0;
						outputs[pointCount] = 0;
						corners[pointCount] = 0;
						if (!((object)curve.Types[pointIndex] is ClassDefinition))
						{
							continue;
						}
						ClassDefinition point = (ClassDefinition)(object)curve.Types[pointIndex];
						if (!point.GetClassId().GetClassName().Equals(StringDecoder.DecodeString(312981279)))
						{
							continue;
						}
						KeyedStreamBlock[] pointFields = point.GetStructures();
						for (int fieldCount = pointFields.Length, fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
						{
							KeyedStreamBlock field = pointFields[fieldIndex];
							if (field.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312971065)))
							{
								NumericAttribute inputValue = (NumericAttribute)(object)field;
								// Casting to byte keeps only the low part, so values above 255 do
								// not clamp.
								inputs[pointCount] = (byte)inputValue.GetValue();
							}
							else if (field.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980131)))
							{
								NumericAttribute outputValue = (NumericAttribute)(object)field;
								outputs[pointCount] = (byte)outputValue.GetValue();
							}
							else if (field.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312981266)))
							{
								BoolRecord smoothValue = (BoolRecord)field;
								// Stores 1 when the smooth flag is false and 0 when it is true.
								corners[pointCount] = (byte)(1 - (smoothValue.GetFlag() ? 1 : 0));
							}
						}
						pointCount++;
					}
					byte[] table = ContourLookupTable;
					// The table is passed by ref and stored back, so whatever array
					// BuildLookupTable leaves becomes ContourLookupTable. With several curve
					// items, each one rebuilds the table in turn.
					CurveTableBuilder.BuildLookupTable(ref table, pointCount, inputs, outputs, corners);
					ContourLookupTable = table;
				}
			}
		}
	}
}
