/*
 * Exposes a gradient-overlay layer effect: settings are read from a descriptor group, kept in
 * fields, written back to that same group, and used to draw the gradient over one tile of pixel
 * data at a time. The constructor loads the settings and subscribes to the gradient's change
 * event, so any gradient change writes every setting back to the group through Flush. RenderTile
 * calls RenderTileAsync to draw the gradient where the tile meets the layer, then blends it into
 * the caller's buffer using the stored blend mode and opacity.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Contains PSD GradientOverlay parameters
/// </summary>
[Label]
internal sealed class GradientOverlayEffect : IBitmapRenderer
{
	/// <summary>
	/// Gradient settings
	/// </summary>
	private GradientBrush3 gradient;
	/// <summary>
	/// Effect Enabled/Disabled
	/// </summary>
	private bool enabled = true;
	/// <summary>
	/// Opacity
	/// </summary>
	private byte opacity;
	private BlendMode blendMode;
	private bool alignWithLayer;
	private bool reverse;

	/// <summary>
	/// The descriptor group that LoadSettings reads and Flush writes back to; both match its
	/// children by key text.
	/// </summary>
	private NamedGroupRecord pdcontext;

	public GradientOverlayEffect(WmfObjectBase parameters)
	{
		pdcontext = (NamedGroupRecord)parameters;
		gradient = new GradientBrush3();
		gradient.AddChangedHandler(new EventHandler(this.gradient_paramsChanged));
		LoadSettings(parameters);
	}

	public GradientBrush3 GetLayers()
	{
		return gradient;
	}

	public void SetLayers(GradientBrush3 value)
	{
		// The handler moves from the old gradient to the new one, so only the current gradient's
		// changes trigger Flush.
		gradient.RemoveChangedHandler(new EventHandler(this.gradient_paramsChanged));
		gradient = value;
		gradient.AddChangedHandler(new EventHandler(this.gradient_paramsChanged));
	}

	public bool GetUseAntialias()
	{
		// Reads the enabled flag; the matching setter writes the same field.
		return this.enabled;
	}

	public void SetUseAntialias(bool value)
	{
		this.enabled = value;
	}

	public BlendMode GetQuality()
	{
		return this.blendMode;
	}

	public void SetQuality(BlendMode value)
	{
		this.blendMode = value;
	}

	public byte GetOpacity()
	{
		return this.opacity;
	}

	public void SetOpacity(byte value)
	{
		this.opacity = value;
	}

	public LayerEffect GetTag()
	{
		return LayerEffect.GradientOverlay;
	}

	public bool GetInterpolate()
	{
		return this.alignWithLayer;
	}

	public void SetInterpolate(bool value)
	{
		this.alignWithLayer = value;
	}

	public bool GetSmooth()
	{
		return this.reverse;
	}

	public void SetSmooth(bool value)
	{
		this.reverse = value;
	}

	/// <summary>
	/// Renders the gradient for the tile and blends it into the source data
	/// </summary>
	/// <param name="rawData">Source image raw data</param>
	/// <param name="targetLayer">The target layer</param>
	/// <param name="sourceRectangle">source bitmap rectangle</param>
	/// <param name="sourceOffset">The source offset</param>
	/// <param name="destinationOffset">The destination offset</param>
	/// <param name="layer">The layer the effect belongs to</param>
	/// <returns>Returns the processed data along with its rectangle</returns>
	public Pair2<int[], Rectangle> RenderTile(int[] rawData, PsdLayer2 targetLayer, Rectangle sourceRectangle, Point sourceOffset, Point destinationOffset, PsdLayer layer)
	{
		// RenderTileAsync runs synchronously and returns the gradient pixels plus the rectangle
		// they cover.
		Pair2<int[], Rectangle> processed = this.RenderTileAsync(rawData, targetLayer, sourceRectangle, sourceOffset, destinationOffset, layer);
		// Blending writes into rawData itself, using the stored blend mode and the 0-255 opacity.
		PixelBlender2.BlendWithMask(rawData, sourceRectangle, processed.GetFirst(), processed.GetSecond(), this.GetQuality(), this.GetOpacity());
		// Returns a copy of the blended pixels for the covered rectangle only, not the whole tile.
		processed = new Pair2<int[], Rectangle>(PixelBlender2.CopySubRegion(rawData, sourceRectangle, processed.GetSecond()), processed.GetSecond());
		return processed;
	}

	/// <summary>
	/// Renders the gradient for the part of the tile covered by the layer
	/// </summary>
	/// <param name="rawData">Source image raw data</param>
	/// <param name="targetLayer">The target layer</param>
	/// <param name="sourceRectangle">source bitmap rectangle</param>
	/// <param name="sourceOffset">The source offset</param>
	/// <param name="destinationOffset">The destination offset</param>
	/// <param name="layer">The layer the effect belongs to</param>
	/// <returns>Returns the gradient data along with its rectangle</returns>
	public Pair2<int[], Rectangle> RenderTileAsync(int[] rawData, PsdLayer2 targetLayer, Rectangle sourceRectangle, Point sourceOffset, Point destinationOffset, PsdLayer layer)
	{
		int[] processedData = new int[layer.Width * layer.Height];
		Rectangle canvasRectangle = new Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height);
		// Only pixels inside both the tile and the layer are rendered.
		Rectangle intersect = Rectangle.Intersect(sourceRectangle, canvasRectangle);
		// With no overlap, the caller's buffer and tile rectangle come back unchanged.
		if (intersect.IsEmpty)
			return new Pair2<int[], Rectangle>(rawData, sourceRectangle);

		CachedRasterImage image = new CachedRasterImage(layer, sourceRectangle.Width, sourceRectangle.Height);
		try
		{
			// The gradient is laid out across the whole layer when the gradient's flag is set, and
			// across the tile alone otherwise.
			Rectangle sourceBounds = this.GetLayers().GetFlag1() ? layer.GetBounds() : sourceRectangle;
			PixelSurfaceWriter writer = new PixelSurfaceWriter(image, sourceBounds, this.GetLayers());
			writer.SavePixels(sourceBounds);

			// The scan goes column by column; the order does not change the result because each
			// pixel is written once.
			for (int x = intersect.Left; x < intersect.Right; x++)
			{
				// destX and destY are tile-relative and index both the rendered image and rawData,
				// while srcX and the y offset index the output array.
				int destX = x - sourceRectangle.Left;
				int srcX = x - intersect.Left;
				for (int y = intersect.Top; y < intersect.Bottom; y++)
				{
					int destY = y - sourceRectangle.Top;
					int pixel = image.GetPixel(destX, destY).ToArgb();
					int srcIndex = destX + destY * sourceRectangle.Width;
					// Example: tile (0,0,100,100) and layer at (50,20) sized 200x200 give
					// intersect (50,20,50,80); pixel (50,20) reads rawData[50 + 20*100 = 2050] and
					// writes processedData[0].
					int dstIndex = srcX + (y - intersect.Top) * intersect.Width;
					// Alpha comes from the source pixel and RGB from the gradient, so the overlay
					// keeps the layer's transparency.
					processedData[dstIndex] = ((rawData[srcIndex] >> 0x18) & 0xff) << 0x18 |
													((pixel >> 0x10) & 0xff) << 0x10 |
													((pixel >> 0x08) & 0xff) << 8 |
													(pixel & 0xff);
				}
			}
		}
		finally
		{
			((IDisposable)image).Dispose();
		}
		// The array is sized for the whole layer, but only the first
		// intersect.Width*intersect.Height entries are filled.
		return new Pair2<int[], Rectangle>(processedData, intersect);
	}

	/// <summary>
	/// Writes the current settings to the descriptor records
	/// </summary>
	public void Flush()
	{
		// Children whose key matches none of the five setting keys are left untouched.
		foreach (WmfObjectBase item in this.pdcontext.GetChildren())
		{
			string text = item.GetHandler().GetText();
			if (text == StringTable.GetString(1522722028))
				((FillStyleRecord)item).SetFlag(this.GetUseAntialias());
			else if (text == StringTable.GetString(1522722001))
				((FillStyleRecord)item).SetFlag(this.GetInterpolate());
			else if (text == StringTable.GetString(1522721991))
				((FillStyleRecord)item).SetFlag(this.GetSmooth());
			else if (text == StringTable.GetString(1522721968))
				((DualChildRecord)item).SetRightChild(new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(this.GetQuality())));
			else if (text == StringTable.GetString(1522722190))
				((NumberProperty)item).SetValue(this.GetOpacity() / 255d * 100d);
		}
		// Gradient colours are written after the scalar settings.
		PsdDescriptorWriter.WriteDescriptorColors(this.GetLayers(), this.pdcontext);
	}

	/// <summary>
	/// Initializes parameters
	/// </summary>
	/// <param name="parameters">Descriptor record to read parameters from</param>
	public void LoadSettings(WmfObjectBase parameters)
	{
		// Replaces the stored group, so a later Flush writes to the group that was last loaded.
		this.pdcontext = (NamedGroupRecord)parameters;
		foreach (WmfObjectBase item in this.pdcontext.GetChildren())
		{
			string text = item.GetHandler().GetText();
			if (text == StringTable.GetString(1522722001))
				this.alignWithLayer = ((FillStyleRecord)item).GetFlag();
			else if (text == StringTable.GetString(1522721991))
				this.reverse = ((FillStyleRecord)item).GetFlag();
			else if (text == StringTable.GetString(1522721968))
				this.SetQuality(PsdDescriptorWriter.GetBlendModeKey((DualChildRecord)item));
			else if (text == StringTable.GetString(1522722190))
				this.SetOpacity((byte)(((NumberProperty)item).GetValue() * 2.55 + 0.5));
			else if (text == StringTable.GetString(1522722028))
				this.SetUseAntialias(((FillStyleRecord)item).GetFlag());
		}
		// The gradient reads its own parameters from the same group after the scalar settings are
		// read.
		PsdDescriptorWriter.ApplyDescriptorRecords(this.gradient, parameters);
	}

	/// <summary>
	/// Builds a group with the keys LoadSettings looks for. Loading it gives the enabled, align and
	/// reverse flags all true, Normal blend mode, opacity 255 and the default gradient stops.
	/// </summary>
	internal static NamedGroupRecord CreateDefaultGroup()
	{
		FillStyleRecord enabledItem = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722028)));
		enabledItem.SetFlag(true);
		FillStyleRecord alignItem = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722001)));
		alignItem.SetFlag(true);
		FillStyleRecord reverseItem = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721991)));
		reverseItem.SetFlag(true);
		DualChildRecord modeItem = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522721968)), new PrefixedValue(StringTable.GetString(1522721957)), new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(BlendMode.Normal)));
		NamedGroupRecord colorItem = PsdDescriptorWriter.CreateRgbRecord(0, 0, 0);
		NumberProperty opacityItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
		// Stored as a percentage; LoadSettings turns 100 into opacity 255.
		opacityItem.SetValue(100d);
		List<WmfObjectBase> collection = new List<WmfObjectBase> { enabledItem, alignItem, reverseItem, modeItem, colorItem, opacityItem };

		collection.AddRange(GradientBrush3.CreateDefaultStops());

		return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522722043)), new PrefixedValue(StringTable.GetString(1522722043)), StringTable.GetString(1523033245), collection.ToArray());
	}

	private void gradient_paramsChanged(object sender, EventArgs e)
	{
		// Keeps the descriptor group in step with gradient edits.
		Flush();
	}
}
