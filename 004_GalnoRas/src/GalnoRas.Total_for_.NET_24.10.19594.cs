/*
 * Describes raw metadata properties, wires up a handler that builds signature document info, maps
 * image conversion options onto Aspose.PSD save options, and renders document pages to images for
 * previews. The four classes share no state and do not call one another. The descriptor table is
 * produced lazily by an iterator. The PSD converter builds a new PsdOptions object on every call.
 * The previewer picks its image device once, in its constructor, and then uses that device for
 * every page it writes.
 */
using System.Collections.Generic;
using System.IO;
using DraneZo.Devices;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.ImageOptions;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;
using GalnoRas.Parser.Options;
using GalnoRas.Signature;

/// <summary>
/// Lists every metadata property this collection knows about, together with its raw or logical type
/// and the interpreter that turns its numeric codes into readable values.
/// </summary>
internal sealed class RawMetadataDescriptors : TagCollectionBase
{
	/// <summary>
	/// The method is an iterator, so no descriptor exists until enumeration begins. Each
	/// enumeration builds new descriptor and interpreter instances and yields them in the written
	/// order. Every entry is given PropertyAccessLevels.Update.
	/// </summary>
	public override IEnumerator<PropertyDescriptor> GetEnumerator()
	{
		// The first eleven entries are keyed by numeric tag id and raw tag type. Tag 16 and the
		// named "ModelID" entry below use the same interpreter type and the same Tags.Tool.ModelId
		// tag, so both the raw and the named path map to one logical tag.
		yield return CreateInterpretedTag(16u, RawTagType.Long, PropertyAccessLevels.Update, new CanonProductNames(), Tags.Tool.ModelId);
		yield return CreateInterpretedTag(21u, RawTagType.Long, PropertyAccessLevels.Update, new FormatCatalog());
		yield return CreateInterpretedTag(26u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffStateLabels());
		yield return CreateInterpretedTag(28u, RawTagType.Short, PropertyAccessLevels.Update, new DateFormatOptions());
		yield return CreateInterpretedTag(35u, RawTagType.Undefined, PropertyAccessLevels.Update, new ModeNameTable3());
		yield return CreateInterpretedTag(180u, RawTagType.Short, PropertyAccessLevels.Update, new ColorSpaceNames());
		yield return CreateInterpretedTag(16392u, RawTagType.Undefined, PropertyAccessLevels.Update, new PictureStyleCatalog());
		yield return CreateInterpretedTag(16393u, RawTagType.Undefined, PropertyAccessLevels.Update, new PictureControlCatalog());
		yield return CreateInterpretedTag(29u, RawTagType.Short, PropertyAccessLevels.Update, new ArtFilterValueInterpreter());
		yield return CreateInterpretedTag(39u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffValueInterpreter());
		yield return CreateInterpretedTag(16416u, RawTagType.Short, PropertyAccessLevels.Update, new ColorPresetLookup());
		// From here on, entries are identified by name and a logical MetadataPropertyType. Names
		// given no interpreter carry no value translation.
		yield return new PropertyDescriptor("ImageType", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("FirmwareVersion", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("FileNumber", MetadataPropertyType.Long, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("OwnerName", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Person.Creator);
		// SerialNumber takes the same interpreter type as tag 21, not a serial-specific one.
		yield return new PropertyDescriptor("SerialNumber", MetadataPropertyType.Long, PropertyAccessLevels.Update, new FormatCatalog());
		yield return new PropertyDescriptor("FileLength", MetadataPropertyType.Long, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("ModelID", MetadataPropertyType.Long, PropertyAccessLevels.Update, new CanonProductNames(), Tags.Tool.ModelId);
		yield return new PropertyDescriptor("ThumbnailImageValidArea", MetadataPropertyType.IntegerArray, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("SerialNumberFormat", MetadataPropertyType.Long, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("SuperMacro", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OnOffStateLabels());
		yield return new PropertyDescriptor("DateStampMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DateFormatOptions());
		yield return new PropertyDescriptor("MyColors", MetadataPropertyType.IntegerArray, PropertyAccessLevels.Update, new ArtFilterValueInterpreter());
		yield return new PropertyDescriptor("ContrastInfo", MetadataPropertyType.IntegerArray, PropertyAccessLevels.Update, new OnOffValueInterpreter());
		// Categories shares its interpreter type with tag 35. The raw tag is declared Undefined,
		// while this named entry is a LongArray.
		yield return new PropertyDescriptor("Categories", MetadataPropertyType.LongArray, PropertyAccessLevels.Update, new ModeNameTable3());
		yield return new PropertyDescriptor("ImageUniqueID", MetadataPropertyType.ByteArray, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("OriginalDecisionDataOffset", MetadataPropertyType.Long, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("LensModel", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("InternalSerialNumber", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("ColorTemperature", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("MeasuredColor", MetadataPropertyType.IntegerArray, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("ColorSpace", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ColorSpaceNames());
		yield return new PropertyDescriptor("CanonFlags", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("VRDOffset", MetadataPropertyType.Long, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("PictureStyleUserDef", MetadataPropertyType.IntegerArray, PropertyAccessLevels.Update, new PictureStyleCatalog());
		yield return new PropertyDescriptor("PictureStylePC", MetadataPropertyType.IntegerArray, PropertyAccessLevels.Update, new PictureControlCatalog());
		yield return new PropertyDescriptor("CustomPictureStyleFileName", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("LensInfo", MetadataPropertyType.ByteArray, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("AmbienceInfo", MetadataPropertyType.LongArray, PropertyAccessLevels.Update, new ColorPresetLookup());
	}
}

/// <summary>
/// Builds document info for signature processing. The base class receives an options object, a word
/// document info builder, a metadata extractor and the caller's settings.
/// </summary>
internal sealed class SignatureWordsHandler : DocumentInfoProcess, ISignatureHandler
{
	/// <summary>
	/// Settable by callers; nothing in this class reads or assigns it.
	/// </summary>
	public ZenbeMex.Document Document { get; set; }

	internal SignatureWordsHandler(SignatureSettings settings)
		: base(TypeCache<SignatureOptions>.GetOrCreate(), TypeCache<WordDocumentInfoBuilder>.GetOrCreate(), TypeCache<DocumentMetadataExtractor>.GetOrCreate(), settings)
	{
		// Runs after the base constructor has finished, so the preprocess factory is added to an
		// object that is already initialised.
		AddAdditionalFactory(TypeCache<PreprocessHandler>.GetOrCreate());
	}
}

/// <summary>
/// Turns generic conversion options into the Aspose.PSD options used when saving a PSD image.
/// </summary>
internal sealed class PsdOptionsConverter : LoadConverterBase<Aspose.PSD.Image, PsdOptions>
{
	/// <summary>
	/// The image argument is not read. Whether the result is a default or a populated PsdOptions
	/// depends only on the options type.
	/// </summary>
	public override PsdOptions ConvertItem(Aspose.PSD.Image image, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
	{
		PsdOptions psdOptions = new PsdOptions();
		// A null or non-image options object fails this pattern test. The caller then gets default
		// PsdOptions with none of the mapping below applied.
		if (!(options is GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions imageQuavaLioptions))
		{
			return psdOptions;
		}
		ApplyPsdOptions(psdOptions, imageQuavaLioptions);
		return psdOptions;
	}

	/// <summary>
	/// Copies the PSD-specific settings from the image options onto the Aspose.PSD options. Enum
	/// values are translated through lookup tables, with fallbacks for anything unmapped.
	/// </summary>
	private static void ApplyPsdOptions(PsdOptions target, GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions options)
	{
		GalnoRas.Conversion.Options.Convert.PsdOptions source = options.PsdOptions;
		// Both lookup tables are rebuilt on every call. Each table maps one project enum member to
		// the Aspose member of the same name.
		Dictionary<GalnoRas.Conversion.Options.Convert.PsdColorModes, Aspose.PSD.FileFormats.Psd.ColorModes> dictionary = new Dictionary<GalnoRas.Conversion.Options.Convert.PsdColorModes, Aspose.PSD.FileFormats.Psd.ColorModes>
		{
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Bitmap,
				Aspose.PSD.FileFormats.Psd.ColorModes.Bitmap
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Cmyk,
				Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Duotone,
				Aspose.PSD.FileFormats.Psd.ColorModes.Duotone
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Grayscale,
				Aspose.PSD.FileFormats.Psd.ColorModes.Grayscale
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Indexed,
				Aspose.PSD.FileFormats.Psd.ColorModes.Indexed
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Lab,
				Aspose.PSD.FileFormats.Psd.ColorModes.Lab
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Multichannel,
				Aspose.PSD.FileFormats.Psd.ColorModes.Multichannel
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdColorModes.Rgb,
				Aspose.PSD.FileFormats.Psd.ColorModes.Rgb
			}
		};
		// Any color mode outside the eight keys falls back to Rgb. For example, a value cast from
		// an undefined number becomes Rgb instead of throwing.
		target.ColorMode = (dictionary.ContainsKey(source.ColorMode) ? dictionary[source.ColorMode] : Aspose.PSD.FileFormats.Psd.ColorModes.Rgb);
		Dictionary<GalnoRas.Conversion.Options.Convert.PsdCompressionMethods, Aspose.PSD.FileFormats.Psd.CompressionMethod> dictionary2 = new Dictionary<GalnoRas.Conversion.Options.Convert.PsdCompressionMethods, Aspose.PSD.FileFormats.Psd.CompressionMethod>
		{
			{
				GalnoRas.Conversion.Options.Convert.PsdCompressionMethods.Rle,
				Aspose.PSD.FileFormats.Psd.CompressionMethod.RLE
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdCompressionMethods.ZipWithPrediction,
				Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithPrediction
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdCompressionMethods.ZipWithoutPrediction,
				Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithoutPrediction
			},
			{
				GalnoRas.Conversion.Options.Convert.PsdCompressionMethods.Raw,
				Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw
			}
		};
		// An unmapped compression value falls back to Raw, so output without compression is the
		// default.
		target.CompressionMethod = (dictionary2.ContainsKey(source.Compression) ? dictionary2[source.Compression] : Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw);
		// Channel bit count, channel count and version are copied without any range checks.
		target.ChannelBitsCount = source.ChannelBitsCount;
		target.ChannelsCount = source.ChannelsCount;
		target.Version = source.Version;
		// PsdVersion is set to Psb for every converted image, independently of the Version value
		// copied above.
		target.PsdVersion = PsdVersion.Psb;
	}
}

/// <summary>
/// Renders pages of a loaded document into PNG, BMP or JPEG previews through a single image device.
/// </summary>
internal sealed class PreviewRenderer4 : PagePreviewer
{
	private readonly DraneZo.Document document;

	private readonly ImageDevice device;

	public PreviewRenderer4(PreviewOptions options, DraneZo.Document pdfDocument)
		: base(options)
	{
		// The resolution is built from Dpi even when an explicit size later wins and the value
		// goes unused.
		Resolution r = new Resolution(options.Dpi);
		document = pdfDocument;
		// PNG and BMP get their own devices. Every other preview format, including JPEG, gets a
		// JpegDevice.
		switch (options.PreviewFormat)
		{
		case PreviewOptions.PreviewFormats.PNG:
			// When HasValidSize() is true, the fixed width and height take priority over the
			// DPI-based resolution.
			device = (options.HasValidSize() ? ((ImageDevice)new PngDevice(options.Width, options.Height)) : ((ImageDevice)new PngDevice(r)));
			break;
		case PreviewOptions.PreviewFormats.BMP:
			device = (options.HasValidSize() ? ((ImageDevice)new BmpDevice(options.Width, options.Height)) : ((ImageDevice)new BmpDevice(r)));
			break;
		default:
			device = (options.HasValidSize() ? ((ImageDevice)new JpegDevice(options.Width, options.Height)) : ((ImageDevice)new JpegDevice(r)));
			break;
		}
	}

	/// <summary>
	/// Reads the document's page collection on each access, so the count reflects the document's
	/// pages at the moment it is read.
	/// </summary>
	protected override int ReadPageCount
	{
		get
		{
			return document.Pages.Count;
		}
	}

	/// <summary>
	/// The device writes the encoded page straight into output. This method neither flushes nor
	/// disposes the stream.
	/// </summary>
	protected override void WritePage(int pageNumber, Stream output)
	{
		// DraneZo page collections are indexed from 1, so pageNumber must run from 1 to
		// ReadPageCount.
		device.Process(document.Pages[pageNumber], output);
	}
}
