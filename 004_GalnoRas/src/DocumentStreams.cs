using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Formats.Abstraction;
using System;
using System.IO;

/// <summary>
/// Creates document streams according to the format family.
/// </summary>
internal static class DocumentStreams
{
	/// <summary>
	/// Gets the document skeleton for the specified format.
	/// </summary>
	/// <param name="format">Document format.</param>
	/// <param name="container">Documents container.</param>
	/// <returns>Document stream, or an empty stream for an unsupported format family.</returns>
	internal static Stream GetDocumentSkeleton(IDocumentFormat format, OfficeDocumentsContainer container)
	{
		if (format == null)
		{
			throw new ArgumentNullException(nameof(format));
		}

		// The format is cast to the class of its reported family. A format whose class does not
		// match its family throws InvalidCastException.
		if (format.FormatFamily == FormatFamilies.WordProcessing)
		{
			return DocumentExporter.ToWordStream((WordProcessingFormats)format, container);
		}

		if (format.FormatFamily == FormatFamilies.Spreadsheet)
		{
			return SpreadsheetExporter.ExportToStream((SpreadsheetFormats)format, container);
		}

		if (format.FormatFamily == FormatFamilies.Presentation)
		{
			return PresentationConverter3.ExportToStream((PresentationFormats)format, container);
		}

		if (format.FormatFamily == FormatFamilies.FixedLayout)
		{
			return DocumentExporter.ToFixedLayoutStream((FixedLayoutFormats)format, container);
		}

		if (format.FormatFamily == FormatFamilies.Email)
		{
			// Email export is the only branch that takes no container.
			return EmailSaver.CreateEmailStream((EmailFormats)format);
		}

		if (format.FormatFamily == FormatFamilies.EBook)
		{
			return DocumentExporter.ToEBookStream((EBookFormats)format, container);
		}

		// An unrecognised family gets Stream.Null, an empty stream that discards writes, rather
		// than an exception.
		return Stream.Null;
	}
}
