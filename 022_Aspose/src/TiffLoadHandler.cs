/*
 * Decodes TIFF strips by inflating their data. Load must run before DecodeStrip, because it
 * creates the inflater that DecodeStrip uses. The last Decompress argument is true only when load
 * options exist and their DataRecoveryMode is None.
 */
using System.Collections.Generic;

internal sealed class TiffLoadHandler : TiffImageLoaderBase
{
	private readonly bool inflateFlag;

	private ZlibInflateStream inflater;

	private Aspose.PSD.LoadOptions loadOptions;

	public TiffLoadHandler(Aspose.PSD.ImageOptions.TiffOptions options, int w, int h, Aspose.PSD.LoadOptions loadOptions, bool b) : base(options, w, h, loadOptions)
	{
		inflateFlag = b;
		this.loadOptions = loadOptions;
	}

	public override void Load(TiffStripReader reader)
	{
		inflater = new ZlibInflateStream(reader, inflateFlag);
	}

	public override TaggedValue DecodeStrip(IList<byte> headerData, int yOffsetOriginal)
	{
		bool flag = false;
		if (loadOptions != null)
		{
			flag = loadOptions.DataRecoveryMode == Aspose.PSD.DataRecoveryMode.None;
		}
		return inflater.Decompress(headerData, 0, yOffsetOriginal, flag);
	}
}
