using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Jpeg2000;
using Aspose.PSD.ImageOptions;

internal sealed class Jpeg2000Handler : ImageSaverBase2
{
	protected override string SupportsMultiPage()
	{
		return StringTable.DecodeString(2109629737);
	}

	/// <summary>
	/// Determines whether this instance can save with specific options.
	/// </summary>
	/// <param name="creator">The image.</param>
	/// <param name="options">The save options.</param>
	/// <returns>
	/// 	<c>true</c> if this instance can save with the specified options; otherwise, <c>false</c>.
	/// </returns>
	protected override bool CanExport(Aspose.PSD.Image creator, ImageOptionsBase options)
	{
		return false;
	}

	protected override bool IsCancelled()
	{
		return true;
	}

	protected override void SaveRaster(ImageExporterBase.ExportState rgba, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle saveRectangle)
	{
		// The cast relies on PrepareExport having already rejected options of any other type.
		Jpeg2000SaveState j2KOptions = new Jpeg2000SaveState((Jpeg2000Options)options);
		
		Jpeg2000Image.WriteCodestream(image, stream, j2KOptions, saveRectangle);
	}

	protected override void PrepareExport(Image creator, Stream stream, ImageOptionsBase options, ImageExporterBase.ExportState rgba, Rectangle saveRectangle, bool premultipliedAlpha)
	{
		var jp2Options = options as Jpeg2000Options;
		if (jp2Options == null)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109631835), StringTable.DecodeString(2109629784));
		}

		// The Jpt codec is refused for saving.
		if (jp2Options.Codec == Jpeg2000Codec.Jpt)
		{
			throw new Jpeg2000Exception(StringTable.DecodeString(2109629767));
		}
	}
}
