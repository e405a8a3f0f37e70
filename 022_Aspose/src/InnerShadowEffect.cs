/*
 * Holds the Inner Shadow settings of a layer effect, reads them from a descriptor and writes them
 * back, and renders the shadow for a layer. The constructor runs ParseDescriptor, which assigns
 * each recognised descriptor entry through the property setters, so the range checks on Angle,
 * Choke and Spread also apply while loading. RenderPixels draws the shadow inside the layer's
 * bounds, using the parsed settings and the contour transfer table. Edited properties reach the
 * stored descriptor only when Descriptor is called.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

/// <summary>
/// Represents Inner Shadow layer effect.
/// </summary>
internal sealed class InnerShadowEffect : LayerEffect
{
    #region Variables

    /// <summary>
    /// The gaussian convolution kernel
    /// </summary>
    internal static readonly double[,] GaussianConvolutionKernel =
    {
        {-0.5,   1.5,  -1.5,   0.5} ,
        { 1.0,  -2.5,   2.0,  -0.5} ,
        {-0.5,   0.0,   0.5,   0.0} ,
        { 0.0,   1.0,   0.0,   0.0}
    };

    private BlendMode mode;
    private Aspose.PSD.Color color;
    private byte opacity;
    private int angle;
    private bool useGlobalLight;
    private int distance;
    private int choke;
    private int size;
    private bool antiAliased;
    private int spread;
    private bool isVisible;
    private bool isClipped;
    /// <summary>
    /// Starts true on its own and is not read from the descriptor; the "enab" entry goes to
    /// IsVisible instead.
    /// </summary>
    private bool enabled = true;
    /// <summary>
    /// Contour lookup with one byte per 0–255 level; ParseDescriptor replaces it when the
    /// descriptor has an "MpgS" entry.
    /// </summary>
    private byte[] transferTable = new byte[256];

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="InnerShadowEffect"/> class
    /// using specified descriptor.
    /// </summary>
    /// <param name="descriptor">Descriptor which contains layer blending options.</param>
    public InnerShadowEffect(DescriptorStructure descriptor) :
        base(descriptor, LayerEffectsTypes.InnerShadow)
    {
        this.ParseDescriptor();
    }

	#endregion

	#region Properties

	/// <summary>
	/// Setting true also forces IsVisible to true, but setting false leaves IsVisible as it was.
	/// </summary>
	public override bool Enabled
	{
		get { return this.enabled; }
		set
		{
			this.enabled = value;
			if (value)
				this.IsVisible = true;
		}
	}

	/// <summary>
	/// Gets effect blend mode.
	/// </summary>
	public override BlendMode BlendMode
	{
		get { return this.mode; }
		set { this.mode = value; }
	}

	/// <summary>
	/// Gets effect color.
	/// </summary>
	public Aspose.PSD.Color Color
	{
		get { return this.color; }
		set { this.color = value; }
	}

	/// <summary>
	/// Gets effect opacity.
	/// </summary>
	public override byte Opacity
	{
		get { return this.opacity; }
		set { this.opacity = value; }
	}

	/// <summary>
	/// Gets a value indicating whether the effect is visible.
	/// </summary>
	/// <value>
	/// <c>true</c> if is visible; otherwise, <c>false</c>.
	/// </value>
	public override bool IsVisible
	{
		get { return this.isVisible; }
		set { this.isVisible = value; }
	}

	/// <summary>
	/// Gets a value indicating whether the effect is clipped.
	/// </summary>
	/// <value>
	/// <c>true</c> if is clipped; otherwise, <c>false</c>.
	/// </value>
	public override bool IsClipped
	{
		get { return this.isClipped; }
		set { this.isClipped = value; }
	}

	/// <summary>
	/// Gets angle in degrees.
	/// </summary>
	/// <value>Angle in degrees. The value can be in range from -360 to 360.</value>
	public int Angle
	{
		get { return this.angle; }
		set
		{
			// Bounds are inclusive, so -360 and 360 are both accepted; a descriptor angle outside
			// them makes the constructor throw.
			if (value < -360 || value > 360)
			{
				throw new PsdImageArgumentException(StringTable.DecodeString(2109664251));
			}

			this.angle = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether [use global light] used layer angle.
	/// </summary>
	/// <value>
	/// 	<c>true</c> if [use global light] used layer angle; otherwise, <c>false</c>.
	/// </value>
	public bool UseGlobalLight
	{
		get { return this.useGlobalLight; }
		set { this.useGlobalLight = value; }
	}

	/// <summary>
	/// Gets the distance.
	/// </summary>
	/// <value>The distance.</value>
	public int Distance
	{
		get { return this.distance; }
		set { this.distance = value; }
	}

	/// <summary>
	/// Gets choke pearcents.
	/// </summary>
	/// <value>Choke pearcents. This value can be in range from 0 to 100.</value>
	/// <remarks>Choke is measured at pearcents of Size property.</remarks>
	public int Choke
	{
		get { return this.choke; }
		set
		{
			// Inclusive 0–100 percent of Size; ParseDescriptor goes through this setter, so a
			// loaded value outside it throws.
			if (value < 0 || value > 100)
			{
				throw new PsdImageArgumentException(StringTable.DecodeString(2109664049));
			}
			this.choke = value;
		}
	}

	/// <summary>
	/// Gets shadow size in pixels.
	/// </summary>
	/// <value>Shadow size in pixels.</value>
	public int Size
	{
		get { return this.size; }
		set { this.size = value; }
	}

	/// <summary>
	/// Gets contour.
	/// </summary>
	/// <value>Contour.</value>
	public byte[] TransferTable
	{
		get { return this.transferTable; }
		set { this.transferTable = value; }
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="InnerShadowEffect"/> is antialiased.
	/// </summary>
	/// <value><c>true</c> if antialiased; otherwise, <c>false</c>.</value>
	public bool AntiAliased
	{
		get { return this.antiAliased; }
		set { this.antiAliased = value; }
	}

	/// <summary>
	/// Gets noise jiting in pearcents.
	/// </summary>
	/// <value>Noise jiting in pearcents. This value must be in range from 0 to 100.</value>
	public int Spread
	{
		get { return this.spread; }
		set
		{
			// Inclusive 0–100; zero skips the jitter pass in RenderPixels.
			if (value < 0 || value > 100)
			{
				throw new PsdImageArgumentException(StringTable.DecodeString(2109609538));
			}

			this.spread = value;
		}
	}

	#endregion

	/// <summary>
	/// Applies effect to pixels.
	/// </summary>
	/// <param name="input">Layer Pixels</param>
	/// <param name="inputMaskBounds">Layer Mask bounds.</param>
	/// <param name="originalBounds">Bounds of original layer pixels.</param>
	/// <param name="ctx">Layer transition context.</param>
	/// <returns>Modifyed pixels.</returns>
	public override PixelsData RenderPixels(PixelsData input, Point inputMaskBounds, Point originalBounds, LayerSnapshot ctx)
	{
		var effectBounds = ctx.LayerBounds;
		
        // original image pixels
		var pnlPixbuf = new PixelGrid(effectBounds.Width, effectBounds.Height);

		var image2 = new PixelGrid();
		
        // effect image pixels.
		PixelGrid eipImg = new PixelGrid(effectBounds.Width, effectBounds.Height);

		// The light angle comes from the layer context when UseGlobalLight is set, otherwise from
		// Angle. Adding 0.5 before the int cast truncates toward zero: Distance 10 at 0° gives
		// shadowShiftX -10 and shadowShiftY 0, at 90° gives 0 and 10, and at 180° the product -10
		// + 0.5 truncates to -9, so shadowShiftX is 9.
		var offsetX = this.UseGlobalLight ? ctx.GlobalAngle : this.Angle;
		
        // calculate shadow displacement
		int shadowShiftX = -(int)(this.Distance * Math.Cos(Math.PI * (offsetX / 180.0)) + 0.5);
		int shadowShiftY = (int)(this.Distance * Math.Sin(Math.PI * (offsetX / 180.0)) + 0.5);

		// The work buffer is padded by Size on both sides plus the shadow shift on the leading
		// side: width 100, Size 5, shadowShiftX 3 gives offsetLeft 8 and edge_width 100 + 5 + 8 =
		// 113.
		int offsetLeft = this.Size + shadowShiftX;
		int offsetTop = this.Size + shadowShiftY;
		int edge_width = effectBounds.Width + this.Size + offsetLeft;
		int edge_height = effectBounds.Height + this.Size + offsetTop;

		// Every padded pixel starts as the effect color, so whatever the shifted copy does not
		// cover already holds the shadow color.
		var image = new uint[edge_width * edge_height];
        int defaultColor = this.Color.ToArgb();

		for (int i = 0; i < image.Length; i++)
		{
		    image[i] = (uint)defaultColor;
		}

		var srcPlaneData = new int[effectBounds.Width * effectBounds.Height];
		// The layer pixels are copied into a plane sized to the effect bounds; any part outside
		// input.Bounds stays zero, which is fully transparent.
		ImageBlender.CopyIntersectingPixels(srcPlaneData, effectBounds, input.Pixels, input.Bounds);

		// The int array is cast through object to uint[] without copying, so the grid and
		// srcPlaneData share one array.
		pnlPixbuf.Samples = (uint[])(object)(srcPlaneData);

		int[] shadowPlane = new int[effectBounds.Width * effectBounds.Height];
		// eipImg shares shadowPlane the same way, so results that later filters write into eipImg
		// are what the final alpha loop reads from shadowPlane.
		eipImg.Samples = (uint[])(object)(shadowPlane);

		image2.Width = edge_width;
		image2.Height = edge_height;
		image2.Samples = image;

		// Fills the effect grid with the color, copies a channel from the layer grid, and then
		// writes it into the padded buffer at offsetLeft, offsetTop; all later passes work on
		// image2.
		ImageFilters2.fill(ref eipImg, this.Color);
		ImageFilters2.copy_channel(ref eipImg, pnlPixbuf);
		ImageFilters2.shift(ref image2, eipImg, offsetLeft, offsetTop, this.Color);

		// Choke is a percentage of Size rounded to the nearest pixel: Choke 50 and Size 5 give
		// (250 + 50) / 100 = 3, leaving chokeSize 2, so the two filter passes together span Size.
		int contourChoke = (this.Choke * this.Size + 50) / 100;
		int chokeSize = this.Size - contourChoke;

		// With Choke 0 this pass is skipped and the whole Size goes to the second filter; with
		// Choke 100 chokeSize becomes 0 and only this pass runs.
		if (contourChoke != 0)
		{
			ImageFilters2.filter(ref image2, contourChoke);
			ImageFilters2.sharpen(ref image2, true);
		}

		if (chokeSize != 0)
		{
			ImageFilters2.filter(ref image2, chokeSize);
		}

		// Applies the contour transfer table together with the anti-alias flag before any jitter
		// is added.
		ImageFilters2.add_noise(ref image2, this.TransferTable, this.AntiAliased, true);

		// Jitter uses the layer context and only runs for a positive Spread.
		if (this.Spread > 0)
		{
			ImageFilters2.add_jitter(ref image2, this.Spread, ctx);
		}

		// Copies the padded buffer back into eipImg at offset Size, Size, so the result lines up
		// with the effect bounds again.
		ImageFilters2.shift(eipImg, image2, this.Size, this.Size);

		// The shadow's alpha is multiplied by the layer's alpha pixel by pixel, which keeps the
		// shadow inside the layer's opaque area.
		for (int i = 0; i < srcPlaneData.Length; i++)
		{
		    int alpha0 = (srcPlaneData[i] >> 24) & byte.MaxValue;
		    int alpha1 = (shadowPlane[i] >> 24) & byte.MaxValue;
		    // Integer product scaled back to 0–255: alphas 255 and 128 give 128, and 128 and 128
		    // give 64.
		    int resultAlpha = (alpha0 * alpha1) / byte.MaxValue;

		    shadowPlane[i] &= 0xffffff;
		    // The colour bits are kept and the new alpha is placed in the top byte; an alpha of
		    // 128 or more makes the int negative, which still holds the right bit pattern.
		    shadowPlane[i] |= resultAlpha << 24;
		}

		// The result covers ctx.LayerBounds, not input.Bounds.
		return new PixelsData(shadowPlane, effectBounds);
	}

	/// <summary>
	/// Applies all modified settings to descriptor.
	/// </summary>
	public override void Descriptor()
	{
	    // Writes the current property values into the existing entries, matched by key; a property
	    // whose key is not already present is not added.
	    foreach (OSTypeStructure structure in this.EffectDescriptor.Structures)
	    {
	        switch (structure.KeyName.ClassName)
	        {
	            // The descriptor's "enab" flag holds IsVisible, not Enabled.
	            case "enab":
	                {
	                    ((BooleanStructure)structure).Value = this.IsVisible;
	                    break;
	                }
	            case "uglg":
	                {
	                    ((BooleanStructure)structure).Value = this.UseGlobalLight;
	                    break;
	                }
	            case "Ang ":
	                {
	                    ((UnitStructure)structure).Value = this.Angle;
	                    break;
	                }
	            case "Dstn":
	                {
	                    ((UnitStructure)structure).Value = this.Distance;
	                    break;
	                }
	            case "Ckmt":
	                {
	                    ((UnitStructure)structure).Value = this.Choke;
	                    break;
	                }
	            case "blur":
	                {
	                    ((UnitStructure)structure).Value = this.Size;
	                    break;
	                }
	            case "Nose":
	                {
	                    ((UnitStructure)structure).Value = this.Spread;
	                    break;
	                }
	            case "AntA":
	                {
	                    ((BooleanStructure)structure).Value = this.AntiAliased;
	                    break;
	                }
	            case "useGlobalAngle":
	                {
	                    ((BooleanStructure)structure).Value = this.UseGlobalLight;
	                    break;
	                }
	            case "TrnS":
	                {
	                    throw new NotSupportedException();
	                }
	            case "Md  ":
	                {
	                    ((EnumeratedDescriptorStructure)structure).EnumName = new ClassID(BlendModeConverter.BlendModeName(this.BlendMode));

	                    break;
	                }
	            // Takes the first three entries of the colour descriptor as R, G and B in that
	            // order.
	            case "Clr ":
	                {
	                    var descriptor = (DescriptorStructure)structure;

	                    ((DoubleStructure)descriptor.Structures[0]).Value = this.color.R;
	                    ((DoubleStructure)descriptor.Structures[1]).Value = this.color.G;
	                    ((DoubleStructure)descriptor.Structures[2]).Value = this.color.B;
	                    break;
	                }
	            // Turns the 0–255 opacity back into a percentage: 255 becomes 100 and 128 becomes
	            // about 50.2.
	            case "Opct":
	                {
	                    ((UnitStructure)structure).Value = (this.Opacity / 255.0) * 100;
	                    break;
	                }
	        }
	    }
	}

	/// <summary>
	/// Reads each entry by its four-character key and casts it to the structure type that key is
	/// expected to have; an entry of another type makes the cast throw. Later entries overwrite
	/// earlier ones, as "uglg" and "useGlobalAngle" both set UseGlobalLight.
	/// </summary>
	private void ParseDescriptor()
	{
        foreach (OSTypeStructure item in this.EffectDescriptor.Structures)
        {
            switch (item.KeyName.ClassName)
            {
                case "Md  ":
                    {
                        var enumStructure = (EnumeratedDescriptorStructure)item;

                        this.BlendMode = BlendModeDecoder.Parse(enumStructure);

                        break;
                    }

                case "enab":
                    {
                        var booleanStructure = (BooleanStructure)item;

                        this.IsVisible = booleanStructure.Value;

                        break;
                    }

                case "uglg":
                    {
                        var booleanStructure = (BooleanStructure)item;

                        this.UseGlobalLight = booleanStructure.Value;

                        break;
                    }

                case "Clr ":
                    {
                        var descriptorStructure = (DescriptorStructure)item;

                        this.Color = BlendModeDecoder.CreateColorDescriptor(descriptorStructure);

                        break;
                    }

                case "Opct":
                    {
                        var unitStructure = (UnitStructure)item;

                        // Turns a 0–100 percentage into 0–255, rounding to the nearest value: 50
                        // becomes 127.5 + 0.5 = 128.
                        this.Opacity = (byte)((unitStructure.Value * 2.55) + 0.5);

                        break;
                    }

                case "Ang ":
                    {
                        var unitStructure = (UnitStructure)item;

                        // The double is truncated toward zero before the Angle range check runs,
                        // so 360.7 is stored as 360.
                        this.Angle = (int)unitStructure.Value;
                        break;
                    }

                case "Dstn":
                    {
                        var unitStructure = (UnitStructure)item;

                        this.Distance = (int)unitStructure.Value;
                        break;
                    }

                case "Ckmt":
                    {
                        var unitStructure = (UnitStructure)item;

                        this.Choke = (int)unitStructure.Value;
                        break;
                    }

                case "blur":
                    {
                        var unitStructure = (UnitStructure)item;

                        this.Size = (int)unitStructure.Value;
                        break;
                    }

                case "Nose":
                    {
                        var unitStructure = (UnitStructure)item;

                        this.Spread = (int)unitStructure.Value;

                        break;
                    }

                case "AntA":
                    {
                        var booleanStructure = (BooleanStructure)item;

                        this.AntiAliased = booleanStructure.Value;

                        break;
                    }

                case "useGlobalAngle":
                    {
                        var booleanStructure = (BooleanStructure)item;

                        this.UseGlobalLight = booleanStructure.Value;

                        break;
                    }

                // A "TrnS" entry ends parsing with NotSupportedException, here and in Descriptor.
                case "TrnS":
                    {
                        throw new NotSupportedException();
                    }

                // Builds the contour from curve points: each matching list supplies up to 256
                // points with x, y and a point type, and InitLayerGradientMap turns them into
                // TransferTable.
                case "MpgS":
                    {
                        var descriptorStructure = (DescriptorStructure)item;

                        var mappingStructures = descriptorStructure.Structures;
                        int mappingStructuresLength = mappingStructures.Length;

                        var x = new byte[256];
                        var y = new byte[256];
                        var type = new byte[256];

                        // Declared outside the list loop, so the count keeps growing across all
                        // matching lists.
                        int actualNumElements = 0;

                        for (int k = 0; k < mappingStructuresLength; k++)
                        {
                            if (!mappingStructures[k].KeyName.ClassName.Equals(StringTable.DecodeString(2109609223)))
                            {
                                continue;
                            }

                            var listStructure = (ListStructure)mappingStructures[k];

                            // At most 256 points are taken, which is the size of the x, y and type
                            // arrays.
                            int elementsLength = Math.Min(listStructure.Types.Length, x.Length);

                            for (int i = 0; i < elementsLength; i++)
                            {
                                // Each slot is cleared first, so a list entry that is not a "CrPt"
                                // descriptor keeps zeros at its own index and later points are not
                                // moved down to fill the gap.
                                x[i] = 0;
                                y[i] = 0;
                                type[i] = 0;

                                if (listStructure.Types[i] is DescriptorStructure)
                                {
                                    var element = (DescriptorStructure)listStructure.Types[i];
                                    if (element.ClassID.ClassName.Equals("CrPt"))
                                    {
                                        actualNumElements++;

                                        var structures = element.Structures;
                                        int extreStructuresLength = structures.Length;

                                        for (int j = 0; j < extreStructuresLength; j++)
                                        {
                                            OSTypeStructure tempStructure = structures[j];

                                            if (tempStructure.KeyName.ClassName.Equals("Hrzn"))
                                            {
                                                var doubleStructure = (DoubleStructure)tempStructure;

                                                x[i] = (byte)doubleStructure.Value;
                                            }
                                            else if (tempStructure.KeyName.ClassName.Equals("Vrtc"))
                                            {
                                                var doubleStructure = (DoubleStructure)tempStructure;

                                                y[i] = (byte)doubleStructure.Value;
                                            }
                                            else if (tempStructure.KeyName.ClassName.Equals("Type"))
                                            {
                                                var booleanStructure = (BooleanStructure)tempStructure;

                                                // The flag is inverted: true is stored as 0 and
                                                // false as 1.
                                                type[i] = (byte)(1 - (booleanStructure.Value ? 1 : 0));
                                            }
                                        }
                                    }
                                }
                            }

                            // The table goes through a local because a property cannot be passed
                            // by ref; the result is then stored back through the setter.
                            byte[] conturTransition = this.TransferTable;

                            ColorTableWriter.InitLayerGradientMap(ref conturTransition, actualNumElements, x, y, type);

                            this.TransferTable = conturTransition;
                        }

                        break;
                    }

                default:
                    {
                        // Any other key is compared with one more encoded name, and a match sets
                        // IsClipped; every other entry is ignored.
                        if (item.KeyName.ClassName.Equals(StringTable.DecodeString(2109609395)))
                        {
                            var booleanStructure = (BooleanStructure)item;

                            this.IsClipped = booleanStructure.Value;
                        }

                        break;
                    }
            }
        }
	}
}
