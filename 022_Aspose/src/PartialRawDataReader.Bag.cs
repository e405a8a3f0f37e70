/*
 * A TIFF frame that keeps raw data settings and a partial raw data loader in read-only fields.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

using IPartialRawDataLoader = Aspose.PSD.IPartialRawDataLoader;

internal sealed class PartialRawDataReader : TiffFrameBase
{
	#region --- Fields ---

	private readonly RawDataSettings rawDataSettings;

	private readonly IPartialRawDataLoader rawDataLoader;
	#endregion

	/// <summary>
	/// The base constructor runs first with the reader, offset and image data, so both fields are
	/// still null while it runs.
	/// </summary>
	public PartialRawDataReader(TiffStreamReader reader, long offset, TiffImageData imageData, RawDataSettings settings, IPartialRawDataLoader loader) : base(reader, offset, imageData)
	{
		rawDataSettings = settings;
		rawDataLoader = loader;
	}
}
