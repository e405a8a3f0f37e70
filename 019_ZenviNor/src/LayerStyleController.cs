/*
 * Keeps a gradient overlay's settings in step with a descriptor block of keyed child items, and
 * renders that overlay onto layer pixels. The constructor reads three flags, a mode value, a 0–100
 * percentage held as a 0–255 byte, and the effect list from the block. Reset writes the fields
 * back to the matching children and the effect list, and it runs whenever the list created here
 * raises its changed event. ApplyFilter calls RenderOverlay, blends the result into the original
 * pixels and returns a copy of the affected region.
 */
using ZenviNor;
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class LayerStyleController : IDrawingState
{
	private ArgbColor4 layout;

	private byte flags;

	private bool isVisible;

	private bool isEnabled;

	private PsdResourceBlock layerBlock;

	private GradientFillWrapper layerList;

	/// <summary>
	/// Starts true and keeps that value when the block has no item for this key.
	/// </summary>
	private bool isDirty = true;

	public LayerStyleController(ContainerSegment element)
	{
		layerBlock = (PsdResourceBlock)element;
		layerList = new GradientFillWrapper();
		// The handler is attached only to the list created here, so a list passed to SetLayerList
		// does not push its edits back through Reset.
		layerList.AddChangedHandler2(new EventHandler(delegate
		{
			Reset();
		}));
		LoadLayerStyles(element);
	}

	public GradientFillWrapper GetLayerList()
	{
		return layerList;
	}

	public void SetLayerList(GradientFillWrapper value)
	{
		layerList = value;
	}

	public bool GetIsDirty()
	{
		return isDirty;
	}

	public void SetIsDirty(bool value)
	{
		isDirty = value;
	}

	public ArgbColor4 GetLayout()
	{
		return layout;
	}

	public void SetLayout(ArgbColor4 value)
	{
		layout = value;
	}

	public byte GetFlags()
	{
		return flags;
	}

	public void SetFlags(byte value)
	{
		flags = value;
	}

	public LayerEffect GetSettings()
	{
		return LayerEffect.GradientOverlay;
	}

	public bool GetIsVisible()
	{
		return isVisible;
	}

	public void SetIsVisible(bool value)
	{
		isVisible = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public Pair5<int[], Rectangle> ApplyFilter(int[] originalData, PsdLayer layer, Rectangle bounds, Point scanLine, Point pixelsPosition, ImageSource pixelLoader)
	{
		Pair5<int[], Rectangle> valueTuple = RenderOverlay(originalData, layer, bounds, scanLine, pixelsPosition, pixelLoader);
		// RenderOverlay returns originalData itself when nothing overlaps, and this reference
		// check skips blending in that case.
		if (valueTuple.GetFirst() != originalData)
		{
			PixelCompositor.BlendPixels(originalData, bounds, valueTuple.GetFirst(), valueTuple.GetSecond(), GetLayout(), GetFlags());
		}
		// The returned array is copied from the blended originalData over the rendered rectangle,
		// which is the whole of bounds when nothing overlapped.
		valueTuple = new Pair5<int[], Rectangle>(PixelCompositor.CopyRegion(originalData, bounds, valueTuple.GetSecond()), valueTuple.GetSecond());
		return valueTuple;
	}

	public Pair5<int[], Rectangle> RenderOverlay(int[] originalData, PsdLayer layer, Rectangle bounds, Point scanLine, Point pixelsPosition, ImageSource pixelLoader)
	{
		// The buffer uses the loader's DpiX by DpiY as width and height; the intersection lies
		// inside that rectangle, so every target index below fits.
		int[] array = new int[pixelLoader.GetDpiX() * pixelLoader.GetDpiY()];
		Rectangle sourceRectangle = new Rectangle(pixelLoader.eltj(), pixelLoader.elth(), pixelLoader.GetDpiX(), pixelLoader.GetDpiY());
		Rectangle intersection = Rectangle.Intersect(bounds, sourceRectangle);
		if (intersection.IsEmpty)
		{
			return new Pair5<int[], Rectangle>(originalData, bounds);
		}
		using (LazyImageSource source = new LazyImageSource(pixelLoader, bounds.Width, bounds.Height))
		{
			// When the effect list's IsVisible is true, the renderer spans the loader's elum
			// rectangle; otherwise it spans bounds.
			Rectangle rectangle = GetLayerList().IsVisible() ? pixelLoader.elum() : bounds;
			PixelRenderer renderer = new PixelRenderer(source, rectangle, GetLayerList());
			renderer.SetBounds(rectangle);
			for (int left = intersection.Left; left < intersection.Right; left++)
			{
				// x and y are relative to bounds and index originalData, while column and row are
				// relative to the intersection; with bounds at (10,10) 100 wide and the
				// intersection at (20,15) 30 wide, pixel (25,17) maps source 15+7*100=715 to
				// target 5+2*30=65.
				int x = left - bounds.Left;
				int column = left - intersection.Left;
				for (int top = intersection.Top; top < intersection.Bottom; top++)
				{
					int y = top - bounds.Top;
					int color = source.GetPixel(x, y).ToArgb();
					int sourceIndex = x + y * bounds.Width;
					int targetIndex = column + (top - intersection.Top) * intersection.Width;
					// Alpha comes from the original pixel and red, green and blue come from the
					// rendered overlay.
					array[targetIndex] = (((originalData[sourceIndex] >> 24) & 0xFF) << 24) | (((color >> 16) & 0xFF) << 16) | (((color >> 8) & 0xFF) << 8) | (color & 0xFF);
				}
			}
		}
		return new Pair5<int[], Rectangle>(array, intersection);
	}

	public void Reset()
	{
		// Each child is matched by its header key and cast to the type expected for that key;
		// children with other keys are left unchanged.
		foreach (ContainerSegment item in layerBlock.GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (key == ResourceStrings2.GetString(-923792821))
			{
				((ExtensionBlock)item).SetEnabled(GetIsDirty());
			}
			else if (key == ResourceStrings2.GetString(-923792816))
			{
				((ExtensionBlock)item).SetEnabled(GetIsVisible());
			}
			else if (key == ResourceStrings2.GetString(-923792862))
			{
				((ExtensionBlock)item).SetEnabled(GetIsEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923792833))
			{
				((DualStringLayer)item).Caption = new CadName(PsdDescriptorMapper.GetColorSpaceName(GetLayout()));
			}
			else if (key == ResourceStrings2.GetString(-923792663))
			{
				((ParameterRecord)item).SetWidth(GetFlags() / 255d * 100d);
			}
		}
		// The effect list is written into the block after the individual settings.
		PsdDescriptorMapper.WriteLayerProperties(GetLayerList(), layerBlock);
	}

	public void LoadLayerStyles(ContainerSegment element)
	{
		layerBlock = (PsdResourceBlock)element;
		foreach (ContainerSegment item in layerBlock.GetChildren())
		{
			string key = item.GetHeader().GetString2();
			if (key == ResourceStrings2.GetString(-923792816))
			{
				SetIsVisible(((ExtensionBlock)item).GetEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923792862))
			{
				SetIsEnabled(((ExtensionBlock)item).GetEnabled());
			}
			else if (key == ResourceStrings2.GetString(-923792833))
			{
				SetLayout(PsdDescriptorMapper.GetColorSpaceId((DualStringLayer)item));
			}
			else if (key == ResourceStrings2.GetString(-923792663))
			{
				// Converts a percentage to a byte with rounding: 50 gives 127.5+0.5 and becomes
				// 128, and 100 gives 255.5 and truncates to 255; Reset maps 128 back to about
				// 50.2.
				SetFlags((byte)(((ParameterRecord)item).GetWidth() * 2.55 + 0.5));
			}
			else if (key == ResourceStrings2.GetString(-923792821))
			{
				SetIsDirty(((ExtensionBlock)item).GetEnabled());
			}
		}
		PsdDescriptorMapper.ReadLayerItems(layerList, element);
	}

	/// <summary>
	/// Builds a default block with all three flags on, the Normal mode, a black RGB descriptor, a
	/// value of 100 and the default effects, in the order LoadLayerStyles and Reset look them up by
	/// key.
	/// </summary>
	internal static PsdResourceBlock CreateDefaultDocument()
	{
		ExtensionBlock dirtyFlag = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792821)));
		dirtyFlag.SetEnabled(true);
		ExtensionBlock visibleFlag = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792816)));
		visibleFlag.SetEnabled(true);
		ExtensionBlock enabledFlag = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792862)));
		enabledFlag.SetEnabled(true);
		DualStringLayer colorItem = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792833)), new CadName(ResourceStrings2.GetString(-923792892)), new CadName(PsdDescriptorMapper.GetColorSpaceName(ArgbColor4.Normal)));
		PsdResourceBlock rgbItem = PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0);
		ParameterRecord opacityItem = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
		opacityItem.SetWidth(100d);
		List<ContainerSegment> items = new List<ContainerSegment> { dirtyFlag, visibleFlag, enabledFlag, colorItem, rgbItem, opacityItem };
		items.AddRange((IEnumerable<ContainerSegment>)GradientFillWrapper.BuildDefaultEffects());
		PsdResourceBlock result = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923792826)), new CadName(ResourceStrings2.GetString(-923792826)), ResourceStrings2.GetString(-923292694), items.ToArray());
		return result;
	}
}
