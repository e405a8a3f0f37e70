/*
 * Loads email content for watermarking. The source's format is detected once and cached, then
 * mapped to a file type when the source is set and reused when content is built. Loading resolves
 * email-specific options, rewinds the stream and builds a registry of image and text watermark
 * strategies. The registry also holds attachment, embedded image and watermark search handlers,
 * and it is passed to the new EmailContent.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents.Email;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Email;
using GalnoRas.Watermark.Watermarks;

internal sealed class EmailContentLoader : WatermarkLoader<EmailContent>
{
	private Aspose.Email.FileFormatInfo fileFormatInfo;

	private Aspose.Email.FileFormatInfo GetFileFormatInfo()
	{
		if (fileFormatInfo == null)
		{
			// Detection reads from the stream, so it is rewound first; otherwise detection would
			// start wherever an earlier read stopped.
			GetCurrentSource().SeekToStart();

			fileFormatInfo = Aspose.Email.Tools.FileFormatUtil.DetectFileFormat(GetCurrentSource().GetBaseStream());
		}
		return fileFormatInfo;
	}

	#region Main Methods

	public override IContentLoader Clone()
	{
		return new EmailContentLoader();
	}

	protected override EmailContent LoadContent2(
		LoadOptions a,
		WatermarkerSettings b)
	{
		// Create instance of EmailLoadOptions.
		EmailLoadOptions c = GetEmailLoadOptions(a, b);

		// Earlier reads, such as format detection during SetSource, can leave the stream position
		// away from the start.
		GetCurrentSource().SeekToStart();
		WatermarkStrategyRegistry<ContentVersion> l = new WatermarkStrategyRegistry<ContentVersion>();

		l.RegisterDefaultStrategy<ImageWatermark, EmailContent>(
			  ContentVersion.Default,
			  new ImageWatermarkEmailHandler(),
			  true)
		  .RegisterDefaultStrategy<TextWatermark, EmailContent>(
			  ContentVersion.Default,
			  new TextEmailWatermarkApplier(),
			  true)
		  .AddContentHandler(new EmailAttachmentSearch())
		  .AddContentHandler(new EmailEmbeddedImageSearch())
		  .AddContentHandler(new EmailWatermarkSearcher());

		return new EmailContent(GetCurrentSource(), l, GetFileFormatInfo(), c, b);
	}

	private static EmailLoadOptions
		GetEmailLoadOptions(
			LoadOptions a,
			WatermarkerSettings b)
	{
		// Only the exact base LoadOptions type maps to a new EmailLoadOptions with defaults. An
		// EmailLoadOptions or a subclass is used as given, and any other type is logged by its
		// type name and then thrown as UnknownLoadOptionsTypeException.
		if (a.GetType() == typeof(LoadOptions))
		{
			return new EmailLoadOptions();
		}
		if (a is EmailLoadOptions)
		{
			return (EmailLoadOptions)a;
		}
		UnknownLoadOptionsTypeException c = new UnknownLoadOptionsTypeException();
		b.LogError(
			c,
			"{0} is invalid as LoadOptions for EmailContent.",
			new object[] { a.GetType().Name });
		throw c;
	}

	#endregion

	public override void SetSource(
		StreamSlice a)
	{
		base.SetSource(a);
		// Clearing the cache before the call below makes detection run on the new source instead
		// of returning the previous result.
		fileFormatInfo = null;
		SetFileType(
			ToFileType(
				GetFileFormatInfo().FileFormatType));
		// Resets the loaded flag because the source has changed.
		SetLoaded(false);
	}

	public static GalnoRas.Watermark.Common.FileType ToFileType(Aspose.Email.FileFormatType a)
	{
		// Msg, Eml, Emlx and Oft map to their matching file types; Unknown and every other
		// detected format map to Unknown.
		switch (a)
		{
			case Aspose.Email.FileFormatType.Msg:
				return GalnoRas.Watermark.Common.FileType.MSG;
			case Aspose.Email.FileFormatType.Eml:
				return GalnoRas.Watermark.Common.FileType.EML;
			case Aspose.Email.FileFormatType.Emlx:
				return GalnoRas.Watermark.Common.FileType.EMLX;
			case Aspose.Email.FileFormatType.Oft:
				return GalnoRas.Watermark.Common.FileType.OFT;
			case Aspose.Email.FileFormatType.Unknown:
				return GalnoRas.Watermark.Common.FileType.Unknown;
			default:
				return GalnoRas.Watermark.Common.FileType.Unknown;
		}
	}
}
