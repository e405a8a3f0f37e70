/*
 * Creates, converts and loads images with the SelneNo library, passing each options object it uses
 * and each image it returns through Inspect. Inspect packs the target and its settings into one
 * argument array, byte-encodes the two strings with ReflectionHelper.XorEncodeWithKey, and hands
 * the array to _inspector.Equals. Every public method passes the same fixed settings: resize flag
 * true, no preferred format or DPI dimension, zero sizes and DPI values of 1.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Png;

internal static class ImageFactory
{
	static readonly object _inspector;
	static readonly byte[] _emptyData;

	public static SelneNo.Image Create(ImageOptionsBase options, int width, int height)
	{
		Inspect((object)options, true, null, 0f, 0, 0, null, 1, 1);

		SelneNo.Image image = SelneNo.Image.Create(options, width, height);
		Inspect(image, true, null, 0f, 0, 0, null, 1, 1);
		return image;
	}

	public static BmpImage ToBmp(RasterImage image)
	{
		BmpImage result = new BmpImage(image);
		Inspect(result, true, null, 0f, 0, 0, null, 1, 1);
		return result;
	}

	public static PngImage ToPng(RasterImage image)
	{
		PngImage result = new PngImage(image);
		Inspect(result, true, null, 0f, 0, 0, null, 1, 1);
		return result;
	}

	public static SelneNo.Image Load(Stream imageData)
	{
		LoadOptions loadOptions = new LoadOptions();
		Inspect(loadOptions, true, null, 0f, 0, 0, null, 1, 1);

		var result = SelneNo.Image.Load(imageData, loadOptions);
		Inspect(result, true, null, 0f, 0, 0, null, 1, 1);
		return result;
	}


	static void Inspect(SelneNo.Image image, bool resizeIfLarger, string preferredImageFormat, float maximumDimension, int maxDimensionWidth, int maxDimensionHeight, string minDpiDimension, int minDpiValue, int minDpiValueAxisHeight)
	{
		// The typed overloads only cast to object, so every caller ends in one implementation.
		Inspect((object)image, resizeIfLarger, preferredImageFormat, maximumDimension, maxDimensionWidth, maxDimensionHeight, minDpiDimension, minDpiValue, minDpiValueAxisHeight);
	}
	static void Inspect(SelneNo.LoadOptions options, bool resizeIfLarger, string preferredImageFormat, float maximumDimension, int maxDimensionWidth, int maxDimensionHeight, string minDpiDimension, int minDpiValue, int minDpiValueAxisHeight)
	{
		Inspect((object)options, resizeIfLarger, preferredImageFormat, maximumDimension, maxDimensionWidth, maxDimensionHeight, minDpiDimension, minDpiValue, minDpiValueAxisHeight);
	}


	static void Inspect(object target, bool resizeIfLarger, string preferredImageFormat, float maximumDimension, int maxDimensionWidth, int maxDimensionHeight, string minDpiDimension, int minDpiValue, int minDpiValueAxisHeight)
	{
		byte[] formatData = ReflectionHelper.XorEncodeWithKey(preferredImageFormat, 417);
		// A null DPI dimension is replaced by _emptyData instead of being encoded.
		byte[] dimensionData = minDpiDimension == null ? _emptyData : ReflectionHelper.XorEncodeWithKey(minDpiDimension, 417);
		object[] functionArguments = new object[]
		{
			target,
			resizeIfLarger,
			formatData,
			maximumDimension,
			maxDimensionWidth,
			maxDimensionHeight,
			dimensionData,
			minDpiValue,
			minDpiValueAxisHeight
		};

		// Argument order in the array is fixed and follows the parameter order of Inspect.
		_inspector.Equals(functionArguments);
	}
}
