/*
 * Converts between packed ARGB ints and the color bytes of the current color mode, and copies this
 * image's pixels into another RasterSource in two render passes. The constructor taking chunks
 * first runs the private one, which sets the options, the palette, a PaletteBinding data container
 * and the PaletteHolder returned by GetPixelFilter. Only then does it fill rows from the chunks.
 * LoadArgb32Pixels renders this image through GetColorScaler into a SourceProxy sized like the
 * target, renders that proxy into the target, and disposes the proxy afterwards.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Psd;

internal abstract partial class PsdImageBase : RasterSource
{
	internal PsdImageBase(ImageSourceData originalImageOptions, IColorPalette palette, ImageResource[] chunks) : this(originalImageOptions, palette)
	{
		PopulateImageRows(chunks);
	}

	private PsdImageBase(ImageSourceData originalImageOptions, IColorPalette palette)
	{
		SetOriginalImageOptions(originalImageOptions);
		SetPalette(palette);
		SetDataContainer(new PaletteBinding(this, palette, originalImageOptions));
		this._Converter = new PaletteHolder(this);
	}

	internal IPixelOperation GetPixelFilter()
	{
		return _Converter;
	}

	internal void ProcessRegion(Rectangle rectangle, int[] samples, Point start, Point offset)
	{
		GetArgb32PixelsFast(rectangle, samples, start, offset);
	}

	public override void LoadArgb32Pixels(RasterSource source)
	{
		ImageSourceBase colorScaler = null;
		try
		{
			// The first pass fills a proxy sized like source with this image's pixels. The second
			// pass copies the proxy over source's bounds into source.
			colorScaler = GetColorScaler(this, source);
			Rectangle rectangle2 = source.GetBounds();
			IPixelOperation[] loadingInteractions = new IPixelOperation[2]
			{
				new ImageCopyOperation(colorScaler, rectangle2, GetOriginalColorMode(), GetSourceData(), default(Point), true),
				new RegionOperation((IRegionSource)source)
			};
			OperationChain interactionsStack = new OperationChain(loadingInteractions);
			OperationExecutor enumerationRequest = new OperationExecutor(source, interactionsStack);
			ImageRenderer.Render(rectangle2, enumerationRequest, null);
		}
		finally
		{
			// If GetColorScaler throws, colorScaler is still null and nothing is disposed. The
			// proxy is disposed only when it implements IDisposable.
			if (colorScaler is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// data must hold 3 bytes for Rgb and Lab and 4 for Cmyk. Grayscale and Duotone write data[0]
	/// only, and color modes not listed leave data untouched.
	/// </summary>
	internal void WriteColorBytes(int pixel, ref byte[] data)
	{
		ColorModes colorModes = GetDataContainer().GetColorMode();
		switch (colorModes)
		{
		case ColorModes.Bitmap:
		case ColorModes.Indexed:
		case ColorModes.Multichannel:
			throw new UnsupportedColorModeException(ResourceStrings.GetString(1778440877));
		case ColorModes.Grayscale:
		case ColorModes.Duotone:
			ColorSpaceConverter.DecodeArgb32ToRgb(pixel, out data[0], out data[0], out data[0]);
			break;
		case ColorModes.Rgb:
			// Example: 0xFF336699 gives 0x33, 0x66, 0x99; the alpha byte is dropped.
			data[0] = (byte)((pixel >> 16) & 0xFF);
			data[1] = (byte)((pixel >> 8) & 0xFF);
			data[2] = (byte)(pixel & 0xFF);
			break;
		case ColorModes.Cmyk:
		{
			ColorSpaceConverter.DecodeArgb32ToRgb(pixel, out var red, out var green, out var blue);
			ColorSpaceConverter.EncodeRgbToCmyk(red, green, blue, out data[0], out data[1], out data[2], out data[3]);
			break;
		}
		case ColorModes.Lab:
		{
			ColorSpaceConverter.DecodeArgb32ToRgb(pixel, out var red, out var green, out var blue);
			double x2;
			double y2;
			double z;
			// RGB goes to Lab and is encoded with the D65 white point. ReadColorInt
			// decodes and converts with D65 only.
			ColorSpaceConverter.ConvertRgbToLab(red, green, blue, out x2, out y2, out z, WhitePoints.D65);
			ColorSpaceConverter.EncodeLab(x2, y2, z, out data[0], out data[1], out data[2], WhitePoints.D65);
			break;
		}
		}
	}

	internal override void ResetClip(Rectangle imageRectangle)
	{
	}

	/// <summary>
	/// Reverses WriteColorBytes, so components must hold as many bytes as that mode writes.
	/// </summary>
	internal int ReadColorInt(byte[] components, byte alpha)
	{
		ColorModes colorModes = GetDataContainer().GetColorMode();
		switch (colorModes)
		{
		case ColorModes.Bitmap:
		case ColorModes.Indexed:
		case ColorModes.Multichannel:
			throw new UnsupportedColorModeException(ResourceStrings.GetString(1778440877));
		case ColorModes.Grayscale:
		case ColorModes.Duotone:
			// Grayscale, Duotone and Lab always return alpha 255 and ignore the alpha argument;
			// only Rgb and Cmyk use it.
			return ColorSpaceConverter.EncodeRgbToArgb32(components[0], components[0], components[0], 255);
		case ColorModes.Rgb:
			return ColorSpaceConverter.EncodeRgbToArgb32(components[0], components[1], components[2], alpha);
		case ColorModes.Cmyk:
		{
			ColorSpaceConverter.DecodeCmykToRgb(components[0], components[1], components[2], components[3], out var red2, out var green2, out var blue2);
			return ColorSpaceConverter.EncodeRgbToArgb32(red2, green2, blue2, alpha);
		}
		case ColorModes.Lab:
		{
			ColorSpaceConverter.DecodeLab(components[0], components[1], components[2], out var x, out var y, out var z, WhitePoints.D65);
			ColorSpaceConverter.ConvertLabToRgb(x, y, z, out var red, out var green, out var blue, WhitePoints.D65);
			return ColorSpaceConverter.EncodeRgbToArgb32(red, green, blue, byte.MaxValue);
		}
		// A color mode not listed returns 0, a fully transparent black.
		default:
			return 0;
		}
	}

	private static ImageSourceBase GetColorScaler(PsdImageBase image, RasterSource source)
	{
		Rectangle rectangle = new Rectangle(0, 0, source.GetWidth(), source.GetHeight());
		SourceProxy dataStreamContainer = new SourceProxy((IPaletteHost)image, source.GetWidth(), source.GetHeight());
		// The steps run in chain order: this image's pixel filter, an alpha step over the base
		// data container, then writing into the proxy. The proxy is returned for the caller to
		// read and dispose.
		IPixelOperation[] loadingInteractions = new IPixelOperation[3]
		{
			image.GetPixelFilter(),
			new AlphaOperation(image.GetBaseDataContainer(), rectangle, false),
			new RegionOperation((IRegionSource)dataStreamContainer)
		};
		OperationChain interactionsStack = new OperationChain(loadingInteractions);
		OperationExecutor enumerationRequest = new OperationExecutor(source, interactionsStack);
		ImageRenderer.Render(rectangle, enumerationRequest, null);
		return dataStreamContainer;
	}
}
