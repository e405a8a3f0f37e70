/*
 * Wraps the slides library for the parser. It builds library load options from the parser's, opens
 * presentations, reads slide text, info and document properties, and maps library exceptions onto
 * the parser's own exception types. Every method that reads the stream except ExtractSlideTexts
 * first sets its position to 0, so the stream must be seekable; ExtractSlideTexts reads from
 * wherever the stream stands. The two bounds helpers convert library rectangles into parser
 * rectangles.
 */
using Aspose.Slides;
using System;
using System.Collections.Generic;
using System.IO;
using LoadOptions = GalnoRas.Parser.Options.LoadOptions;

internal static class PresentationLoader
{
	public static IList<string> ExtractSlideTexts(Stream stream, LoadOptions loadOptions)
	{
		Aspose.Slides.LoadOptions slideOptions = ToSlideLoadOptions(loadOptions);
		// The options pass through the shared TextByteEncoder2 instance before any load;
		// OpenPresentation keeps the same order.
		Singleton<TextByteEncoder2>.GetInstance().CompareEncoded(slideOptions, true, string.Empty);
		// Unarranged extraction yields one string per slide, added in slide order.
		IPresentationText presentationText = PresentationFactory.Instance.GetPresentationText(StreamHelpers.NormalizeStream(stream), TextExtractionArrangingMode.Unarranged, slideOptions);
		List<string> texts = new List<string>();
		for (int i = 0; i < presentationText.SlidesText.Length; i++)
		{
			string text = presentationText.SlidesText[i].Text;
			texts.Add(text);
		}
		return texts;
	}

	public static Presentation OpenPresentation(Stream stream, LoadOptions loadOptions)
	{
		try
		{
			stream.Position = 0L;
			Aspose.Slides.LoadOptions slideOptions = ToSlideLoadOptions(loadOptions);
			Singleton<TextByteEncoder2>.GetInstance().CompareEncoded(slideOptions, true, string.Empty);
			return new Presentation(StreamHelpers.NormalizeStream(stream), slideOptions);
		}
		catch (Aspose.Slides.InvalidPasswordException)
		{
			throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
		}
		catch (PptUnsupportedFormatException)
		{
			throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
		}
		catch (PptxUnsupportedFormatException)
		{
			throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
		}
		catch (OOXMLException ex)
		{
			throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(ex.Message);
		}
		catch (PptException ex)
		{
			throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(ex.Message);
		}
	}

	public static IDocumentProperties ReadDocumentProperties2(Stream stream, LoadOptions loadOptions)
	{
		try
		{
			stream.Position = 0L;
			return PresentationFactory.Instance.GetPresentationInfo(StreamHelpers.NormalizeStream(stream)).ReadDocumentProperties();
		}
		catch (NotImplementedException)
		{
			throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
		}
		catch (OOXMLException)
		{
			throw new GalnoRas.Parser.Exceptions.GalnoRasParserException();
		}
		catch (PptException)
		{
			throw new GalnoRas.Parser.Exceptions.GalnoRasParserException();
		}
	}

	public static Aspose.Slides.LoadOptions ToSlideLoadOptions(LoadOptions loadOptions)
	{
		Aspose.Slides.LoadOptions slideOptions = new Aspose.Slides.LoadOptions();
		// A null options object and an empty password both leave the password null; the format is
		// detected from the content.
		slideOptions.Password = loadOptions != null && !string.IsNullOrEmpty(loadOptions.Password) ? loadOptions.Password : null;
		slideOptions.LoadFormat = LoadFormat.Auto;
		return slideOptions;
	}

	public static bool IsPresentationEncrypted(Stream stream)
	{
		stream.Position = 0L;
		return PresentationFactory.Instance.GetPresentationInfo(StreamHelpers.NormalizeStream(stream)).IsEncrypted;
	}

	public static IPresentationInfo ReadPresentationInfo(Stream stream, LoadOptions loadOptions)
	{
		try
		{
			bool noPassword = loadOptions == null || string.IsNullOrEmpty(loadOptions.Password);
			stream.Position = 0L;
			IPresentationInfo info = PresentationFactory.Instance.GetPresentationInfo(StreamHelpers.NormalizeStream(stream));
			// The password itself is not checked here; this step only demands that one is given.
			// An encrypted file in a format that IsLegacyLoadFormat accepts is returned without a
			// password.
			bool passwordRequired = info.IsEncrypted && !IsLegacyLoadFormat(info.LoadFormat);
			if (passwordRequired && noPassword)
			{
				throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
			}
			return info;
		}
		catch (NotImplementedException)
		{
			throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
		}
		catch (OOXMLException)
		{
			throw new GalnoRas.Parser.Exceptions.GalnoRasParserException();
		}
		catch (PptException)
		{
			throw new GalnoRas.Parser.Exceptions.GalnoRasParserException();
		}
	}

	public static bool IsLegacyLoadFormat(LoadFormat loadFormat)
	{
		return loadFormat == (LoadFormat)12 || loadFormat == (LoadFormat)2 || loadFormat == (LoadFormat)1;
	}

	public static GalnoRas.Parser.Data.Rectangle GetParagraphBounds(IParagraph paragraph)
	{
		System.Drawing.RectangleF rect = paragraph.GetRect();
		// A negative width or height is clamped to zero, so a width of -3 becomes 0;
		// GetPortionBounds below keeps the sizes as reported.
		return new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(rect.Left, rect.Top), new GalnoRas.Parser.Data.Size(Math.Max(0f, rect.Width), Math.Max(0f, rect.Height)));
	}

	public static GalnoRas.Parser.Data.Rectangle GetPortionBounds(IPortion portion)
	{
		System.Drawing.RectangleF rect = portion.GetRect();
		return new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(rect.Left, rect.Top), new GalnoRas.Parser.Data.Size(rect.Width, rect.Height));
	}
}
