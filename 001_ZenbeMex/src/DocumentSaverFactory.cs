/*
 * Maps a save format to the objects a save uses. CreateWriter picks the saver, CreatePageWriter
 * picks how Office Math is written for that format, and the remaining methods build the font
 * locator, the shape fallback handler and the shape store. The two switches are independent, so
 * adding a format means extending both. One static flag, set by EnableCompatMode, changes every
 * shape store created after it is set.
 */
using System;
using ZenbeMex;
using ZenbeMex.Saving;

internal static class DocumentSaverFactory
{
	/// <summary>
	/// Process-wide. Nothing here resets it, so once enabled it applies to every later
	/// CreateContext call.
	/// </summary>
	private static bool sCompatMode;
	internal static ISaveOptionsResolver CreateWriter(SaveFormat format)
	{
		switch (format)
		{
			case SaveFormat.Doc:
			case SaveFormat.Dot:
			{
				return new DocSaver();
			}
			case SaveFormat.Docx:
			case SaveFormat.Docm:
			case SaveFormat.Dotx:
			case SaveFormat.Dotm:
			case SaveFormat.FlatOpc:
			case SaveFormat.FlatOpcMacroEnabled:
			case SaveFormat.FlatOpcTemplate:
			case SaveFormat.FlatOpcTemplateMacroEnabled:
			{
				return new DocumentHolder();
			}
			case SaveFormat.Rtf:
			{
				return new RtfDocumentWriter2();
			}
			case SaveFormat.WordML:
			{
				return new WordMlWriter();
			}
			case SaveFormat.Pdf:
			{
				return new PdfSaver();
			}
			case SaveFormat.Ps:
			{
				return new PsSaver();
			}
			case SaveFormat.Pcl:
			{
				return new PclSaveHandler();
			}
			case SaveFormat.Xps:
			case SaveFormat.OpenXps:
			{
				return new XpsSaveWorker();
			}
			case SaveFormat.XamlFixed:
			{
				return new XamlSaver();
			}
			case SaveFormat.Svg:
			{
				return new SvgSaver();
			}
			case SaveFormat.HtmlFixed:
			{
				return new HtmlFixedSaver();
			}
			case SaveFormat.Html:
			{
				return new HtmlOutputSaver();
			}
			case SaveFormat.Mhtml:
			{
				return new MhtmlSaver();
			}
			case SaveFormat.Odt:
			case SaveFormat.Ott:
			{
				return new OdtWriterVisitor();
			}
			case SaveFormat.Text:
			{
				return new TextSaver();
			}
			case SaveFormat.Markdown:
			{
				return new ExportContext2();
			}
			case SaveFormat.Epub:
			{
				return new HtmlDocumentSaver();
			}
			case SaveFormat.Azw3:
			{
				return new HtmlSaveProcessor();
			}
			case SaveFormat.Mobi:
			{
				return new MobiSaver();
			}
			case SaveFormat.XamlFlow:
			case SaveFormat.XamlFlowPack:
			{
				return new XamlFlowSaver();
			}
			case SaveFormat.Tiff:
			case SaveFormat.Png:
			case SaveFormat.Bmp:
			case SaveFormat.Emf:
			case SaveFormat.Jpeg:
			case SaveFormat.Gif:
			case SaveFormat.Eps:
			case SaveFormat.WebP:
			{
				return new ImageSaver2();
			}
			case SaveFormat.Xlsx:
			{
				return new XlsxSaver();
			}
			case SaveFormat.Docling:
			{
				return new DoclingSaver();
			}
			// Any format not listed, including values outside the enum, throws ArgumentException
			// instead of returning null.
			default:
			{
				throw new ArgumentException(StringTable2.Lookup(-2076436759));
			}
		}
	}
	/// <summary>
	/// Returns a MathDocumentWriter, a format-specific saver, or a MathShapeConverter when math is
	/// exported as images; all are assignable to the declared MathShapeConverter.
	/// </summary>
	internal static MathShapeConverter CreatePageWriter(Document doc, SaveOptions options)
	{
		switch (options.SaveFormat)
		{
			case SaveFormat.Html:
			case SaveFormat.Mhtml:
			case SaveFormat.Epub:
			case SaveFormat.Azw3:
			case SaveFormat.Mobi:
			{
				// The cast requires the options for these formats to be HtmlSaveOptions; any other
				// options type throws InvalidCastException.
				HtmlSaveOptions htmlOptions = (HtmlSaveOptions) options;
				// Without image export, math goes through MathDocumentWriter; with it, the
				// converter also receives the save format.
				if (!htmlOptions.IsOfficeMathImageExport())
				{
					return new MathDocumentWriter(doc);
				}
				return new MathShapeConverter(doc, options.SaveFormat);
			}
			case SaveFormat.Doc:
			{
				return new DocMathShapeSaver(doc);
			}
			case SaveFormat.WordML:
			{
				return new WordMlSaver(doc);
			}
			case SaveFormat.Rtf:
			{
				return new RtfMathShapeSaver(doc);
			}
			// Every format in this group, image formats included, writes math through
			// MathDocumentWriter.
			case SaveFormat.Dot:
			case SaveFormat.Docx:
			case SaveFormat.Docm:
			case SaveFormat.Dotx:
			case SaveFormat.Dotm:
			case SaveFormat.FlatOpc:
			case SaveFormat.FlatOpcMacroEnabled:
			case SaveFormat.FlatOpcTemplate:
			case SaveFormat.FlatOpcTemplateMacroEnabled:
			case SaveFormat.Pdf:
			case SaveFormat.Xps:
			case SaveFormat.XamlFixed:
			case SaveFormat.Svg:
			case SaveFormat.HtmlFixed:
			case SaveFormat.OpenXps:
			case SaveFormat.Ps:
			case SaveFormat.Pcl:
			case SaveFormat.Odt:
			case SaveFormat.Ott:
			case SaveFormat.Text:
			case SaveFormat.XamlFlow:
			case SaveFormat.XamlFlowPack:
			case SaveFormat.Xlsx:
			case SaveFormat.Docling:
			case SaveFormat.Tiff:
			case SaveFormat.Png:
			case SaveFormat.Bmp:
			case SaveFormat.Emf:
			case SaveFormat.Jpeg:
			case SaveFormat.Gif:
			case SaveFormat.Eps:
			case SaveFormat.WebP:
			{
				return new MathDocumentWriter(doc);
			}
			case SaveFormat.Markdown:
			{
				// Markdown follows the same rule, keyed on OfficeMathExportMode: only Image
				// selects the converter.
				MarkdownSaveOptions markdownOptions = (MarkdownSaveOptions) options;
				if (markdownOptions.OfficeMathExportMode != MarkdownOfficeMathExportMode.Image)
				{
					return new MathDocumentWriter(doc);
				}
				return new MathShapeConverter(doc, options.SaveFormat);
			}
			// Unlike CreateWriter, an unlisted format yields null here, so callers must handle a
			// null writer.
			default:
			{
				return null;
			}
		}
	}
	internal static IFontLocator CreateDefaultFormatter()
	{
		return new DefaultFontLocator();
	}
	internal static IShapeCopier CreateVisitorWriter(SaveContext context, ExportFlags2 flags, DocumentVisitor visitor)
	{
		return new ShapeFallbackHandler(context, flags, visitor);
	}
	internal static IShapeStore CreateContext()
	{
		ShapeStore store = new ShapeStore();
		// The flag is read at creation time, so stores created before EnableCompatMode was called
		// are not changed by it.
		if (sCompatMode)
		{
			store.EnableCompatibility();
		}
		return store;
	}
	internal static void EnableCompatMode()
	{
		sCompatMode = true;
	}
}
