/*
 * Works out a stream's file type by delegating to per-format signature detectors, each registered
 * once under a FileFormat. GetFileInfo uses the detector for the format named in LoadOptions. With
 * no format, DetectAny tries every registered detector, and when one reports a type such as ZIP,
 * TXT or XML, it asks a list of follow-up detectors for a more specific answer. Every probe goes
 * through Detect, which rewinds the stream and passes a wrapper, so detectors can read it
 * repeatedly. Name and extension lookups walk the same detectors, and the extension lookup finally
 * falls back to mapping the raw extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

internal sealed class FormatDetector: FileSignatureDetector
{
	private readonly Dictionary<FileFormat, FileSignatureDetector> detectorsByFormat;
	/// <summary>
	/// Keyed by a first-pass result. When DetectAny gets one of these types, the listed detectors
	/// are tried in order and the first non-Unknown answer is returned instead.
	/// </summary>
	private readonly Dictionary<FileType, IList<FileSignatureDetector>> fallbackDetectors;
	private readonly FileSignatureDetector spreadsheetDetector = new SpreadsheetFormatDetector();
	private readonly FileSignatureDetector delimitedDetector = new DelimitedFormatDetector();
	private readonly FileSignatureDetector wordProcessingDetector = new FileTypeDetector();
	private readonly FileSignatureDetector presentationDetector = new PresentationDetector();
	private readonly FileSignatureDetector pdfDetector = new PdfFileInfoReader();
	private readonly FileSignatureDetector noteDetector = new OneNoteFormatDetector();
	private readonly FileSignatureDetector archiveDetector = new ArchiveFileInfoDetector();
	private readonly FileSignatureDetector markupDetector = new StreamFileTypeDetector();
	private readonly FileSignatureDetector ebookDetector = new EbookFormatDetector();
	private readonly FileSignatureDetector emailDetector = new MailFormatDetector();
	private readonly FileSignatureDetector imageDetector = new FormatDetector2();
	public FormatDetector()
	{
		detectorsByFormat = new Dictionary<FileFormat, FileSignatureDetector>();
		// Each format maps to exactly one detector. delimitedDetector is not registered, so it is
		// reached only as a TXT fallback or through the Spreadsheet retry in GetFileInfo.
		detectorsByFormat[FileFormat.Markup] = markupDetector;
		detectorsByFormat[FileFormat.Image] = imageDetector;
		detectorsByFormat[FileFormat.Archive] = archiveDetector;
		detectorsByFormat[FileFormat.Spreadsheet] = spreadsheetDetector;
		detectorsByFormat[FileFormat.WordProcessing] = wordProcessingDetector;
		detectorsByFormat[FileFormat.Presentation] = presentationDetector;
		detectorsByFormat[FileFormat.Pdf] = pdfDetector;
		detectorsByFormat[FileFormat.Note] = noteDetector;
		detectorsByFormat[FileFormat.Ebook] = ebookDetector;
		detectorsByFormat[FileFormat.Email] = emailDetector;
		fallbackDetectors = new Dictionary<FileType, IList<FileSignatureDetector>>();
		fallbackDetectors[FileType.ZIP] = new FileSignatureDetector[]{spreadsheetDetector, wordProcessingDetector, presentationDetector, ebookDetector};
		fallbackDetectors[FileType.TXT] = new FileSignatureDetector[]{markupDetector, imageDetector, delimitedDetector};
		fallbackDetectors[FileType.HTML] = new FileSignatureDetector[]{emailDetector};
		fallbackDetectors[FileType.MHTML] = new FileSignatureDetector[]{emailDetector};
		fallbackDetectors[FileType.XML] = new FileSignatureDetector[]{imageDetector, ebookDetector, spreadsheetDetector, wordProcessingDetector, presentationDetector};
		fallbackDetectors[FileType.SVG] = new FileSignatureDetector[]{spreadsheetDetector, wordProcessingDetector, presentationDetector, pdfDetector, noteDetector, archiveDetector, markupDetector, ebookDetector, emailDetector};
	}
	/// <summary>
	/// A shared instance. Each FormatDetector constructs its own detector objects, so separate
	/// instances share none of them.
	/// </summary>
	public static readonly FormatDetector Instance = new FormatDetector();
	public override FileType GetFileTypeByName(string name)
	{
		foreach (FileSignatureDetector detector in detectorsByFormat.Values)
		{
			FileType fileType = detector.GetFileTypeByName(name);
			if (fileType != FileType.Unknown)
			{
				return fileType;
			}
		}
		return FileType.Unknown;
	}
	public override FileType GetFileTypeByExtension(string name)
	{
		foreach (FileSignatureDetector detector in detectorsByFormat.Values)
		{
			FileType fileType = detector.GetFileTypeByExtension(name);
			if (fileType != FileType.Unknown)
			{
				return fileType;
			}
		}
		// Reached only when no detector recognises the name. Path.GetExtension keeps the leading
		// dot, so "Report.CSV" is looked up as ".csv".
		string extension = Path.GetExtension(name).ToLowerInvariant();
		if (!string.IsNullOrEmpty(extension))
		{
			return FileType.FromExtension(extension);
		}
		return FileType.Unknown;
	}
	public override FileInfo GetFileInfo(Stream stream, LoadOptions options)
	{
		// A FileType set in the options takes precedence over FileFormat, and null options mean
		// any format may be detected.
		FileFormat format = options == null ? FileFormat.Unknown : options.FileType != null ? options.FileType.Format : options.FileFormat;
		if (format == FileFormat.Unknown)
		{
			return this.DetectAny(stream, options);
		}
		if (!detectorsByFormat.ContainsKey(format))
		{
			// A requested format with no registered detector yields UnknownFileInfo without
			// reading the stream.
			return FileSignatureDetector.UnknownFileInfo;
		}
		FileInfo info = Detect(stream, options, detectorsByFormat[format]);
		if (info.FileType == FileType.Unknown)
		{
			// The delimited retry depends on options.FileFormat itself being Spreadsheet. A format
			// derived only from options.FileType does not trigger it.
			if (options != null && options.FileFormat == FileFormat.Spreadsheet)
			{
				return Detect(stream, options, delimitedDetector);
			}
		}
		return info;
	}
	private FileInfo DetectAny(Stream stream, LoadOptions options)
	{
		FileInfo info = default(FileInfo);
		foreach (FileSignatureDetector detector in detectorsByFormat.Values)
		{
			info = Detect(stream, options, detector);
			if (info.FileType != null && fallbackDetectors.ContainsKey(info.FileType))
			{
				foreach (FileSignatureDetector fallback in fallbackDetectors[info.FileType])
				{
					FileInfo fallbackInfo = Detect(stream, options, fallback);
					if (fallbackInfo.FileType != FileType.Unknown)
					{
						// A fallback hit is returned exactly as the fallback detector produced it,
						// without the type adjustment and stream length applied to a direct hit
						// below.
						return fallbackInfo;
					}
				}
			}
			// If every fallback returns Unknown, the first-pass type, for example ZIP, is still
			// returned here.
			if (info.FileType != FileType.Unknown)
			{
				return new FileInfo(AdjustFileType(info.FileType, options), stream.Length, info.IsEncrypted);
			}
		}
		return FileSignatureDetector.UnknownFileInfo;
	}
	private static FileType AdjustFileType(FileType fileType, LoadOptions options)
	{
		if (fileType == null)
		{
			return FileType.Unknown;
		}
		FileType result = fileType;
		if (options != null)
		{
			if (options.FileFormat != FileFormat.Unknown)
			{
				// Only ODS under a Presentation request is remapped, to OTP; every other type
				// passes through unchanged.
				if (options.FileFormat == FileFormat.Presentation && fileType == FileType.ODS)
				{
					result = FileType.OTP;
				}
			}
		}
		return result;
	}
	private static FileInfo Detect(Stream stream, LoadOptions options, FileSignatureDetector detector)
	{
		FileInfo result = default(FileInfo);
		// Rewinding before each probe requires a seekable stream, and it keeps one detector's
		// reads from shifting where the next one starts.
		stream.Position = 0L;
		// The wrapper is disposed after every probe, while the same underlying stream is rewound
		// and reused by the next one.
		NonClosingStream wrapper = new NonClosingStream(stream, true);
		try
		{
			FileInfo info = detector.GetFileInfo(wrapper, options);
			result = info;
		}
		catch (InvalidPasswordException)
		{
			// Password failures must reach the caller instead of being read as an unrecognised
			// format.
			throw;
		}
		catch (System.IO.FileLoadException exception)
		{
			// The exception is rebuilt from the message alone, so the original stack trace and
			// inner exception are not carried over.
			throw new System.IO.FileLoadException(exception.Message);
		}
		catch (System.Exception)
		{
			// Any other detector failure just means this detector did not recognise the stream, so
			// the caller moves on to the next.
			return FileSignatureDetector.UnknownFileInfo;
		}
		finally
		{
			if (wrapper != null)
			{
				wrapper.Dispose();
			}
		}
		return result;
	}
}
