/*
 * Picks an image-source implementation by operating system: ImageWrapper2 on Windows, and
 * ImageWrapper on Unix or macOS. Each overload builds the wrapper empty, from a stream or from a
 * slide image. Every factory method returns null when none of the platform checks hold.
 */
using System;
using System.IO;

/// <summary>
/// A convenience class to generate image sources.
/// </summary>
internal static class EngineFactory
	{
	#region Images
	public static Boolean IsPrimaryEngineAvailable()
		{
		return PlatformDetector2.IsWindows ();
		}

	public static Boolean IsFallbackEngineAvailable()
		{
		return PlatformDetector2.IsMacOS ();
		}

	public static Boolean IsLegacyEngineAvailable()
		{
		return PlatformDetector2.IsUnix ();
		}

	public static IStreamBuffer CreateDefaultEngine()
		{
		IStreamBuffer imageSource = null;

		if (IsPrimaryEngineAvailable ())
			imageSource = new ImageWrapper2 ();
		// This is not an else branch, so when the Windows check and a Unix or macOS check both
		// hold, ImageWrapper replaces ImageWrapper2.
		if (IsLegacyEngineAvailable() || IsFallbackEngineAvailable())
			imageSource = new ImageWrapper ();

		return imageSource;
		}

	public static IStreamBuffer CreateEngine(Stream stream)
		{
		IStreamBuffer imageSource = null;

		if (IsPrimaryEngineAvailable ())
			imageSource = new ImageWrapper2 (stream);
		if (IsLegacyEngineAvailable() || IsFallbackEngineAvailable())
			imageSource = new ImageWrapper (stream);

		return imageSource;
		}

	public static IStreamBuffer CreateEngine(Aspose.Slides.IPPImage image)
		{
		IStreamBuffer imageSource = null;

		// The Windows wrapper takes the image's SystemImage, while the other takes its BinaryData
		// bytes.
		if (IsPrimaryEngineAvailable ())
			imageSource = new ImageWrapper2 (image.SystemImage);
		if (IsLegacyEngineAvailable() || IsFallbackEngineAvailable())
			imageSource = new ImageWrapper (image.BinaryData);

		return imageSource;
		}
	#endregion
	}
