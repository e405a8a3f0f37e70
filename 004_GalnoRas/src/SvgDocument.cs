/*
 * Wraps SVG markup as an image, keeping the text in svgContent and taking its size from the first
 * svg start tag. The text is given directly, as a base64 data URI, or through a readable stream,
 * and each constructor throws when no svg start tag is found. GetStream lazily turns the text into
 * a memory stream. GetTextualContent caches a base64 form of that stream. Dispose releases the
 * reader, writer and stream and marks the object disposed, after which the content accessors throw
 * ObjectDisposedException.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;

internal sealed class SvgDocument : DisposableImage {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StreamWriter writer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StreamReader reader;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string svgContent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Image2DFormat format = Image2DFormat.Svg;

	/// <summary>
	/// Raw markup is tried first, and content is treated as a data URI only when no svg start tag
	/// is found in it.
	/// </summary>
	public SvgDocument(string name, string content)
		: base(true)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException($"{"Name of the SVG image"} cannot be NULL, empty or whitespaces", "name");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(content))
		{
			throw new ArgumentException($"{"Textual XML-compliant content of the SVG image"} cannot be NULL, empty or whitespaces", "content");
		}
		fileName = Path.GetFileNameWithoutExtension(name);
		StartTag svgTag = FindSvgTag(content);
		if (svgTag != null)
		{
			palette = GetFrameSize(svgTag);
			header = palette.ToGridCell();
			svgContent = content;
			fileLength = 0L;
			return;
		}
		// A null result means content is neither SVG markup nor a base64 data URI, so the image is
		// rejected.
		string value = Base64DataUri.ExtractBase64FromDataUri(content);
		if (value == null)
		{
			throw new InvalidImageFormatException($"Image '{name}' is not of SVG format");
		}
		// The decoded bytes stay in dataStream, so GetStream later rewinds this stream instead of
		// building a new one from svgContent.
		dataStream = new MemoryStream();
		Base64DataUri.WriteBase64ToStream(value, dataStream, true);
		fileLength = 0L;
		reader = new StreamReader(dataStream);
		svgContent = reader.ReadToEnd();
		fileLength = 0L;
		StartTag decodedTag = FindSvgTag(svgContent);
		if (decodedTag == null)
		{
			throw new InvalidImageFormatException("Base64-encoded image is not of SVG format");
		}
		palette = GetFrameSize(decodedTag);
		header = palette.ToGridCell();
	}

	public SvgDocument(string name, Stream stream, bool release_source_stream)
		: base(!release_source_stream)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException($"{"Name of the SVG image"} cannot be NULL, empty or whitespaces", "name");
		}
		StreamGuard.ValidateReadableStream(stream, true);
		// The starting position is saved in fileLength so that the stream can be put back there
		// after ReadToEnd moves it to the end.
		fileLength = stream.Position;
		reader = new StreamReader(stream);
		svgContent = reader.ReadToEnd();
		stream.Position = fileLength;
		StartTag svgTag = FindSvgTag(svgContent);
		if (svgTag == null)
		{
			throw new InvalidImageFormatException("Image is not SVG");
		}
		palette = GetFrameSize(svgTag);
		header = palette.ToGridCell();
		fileName = Path.GetFileNameWithoutExtension(name);
	}

	public static bool IsSvg(string content)
	{
		StartTag svgTag = FindSvgTag(content);
		if (svgTag == null)
		{
			return false;
		}
		// Both an svg start tag and a closing </svg> after that tag are required, matched ignoring
		// case; "<svg width='1'>" alone returns false.
		return content.IndexOf("</svg>", svgTag.GetKey().GetEndPosition(), StringComparison.OrdinalIgnoreCase) >= 0;
	}

	private static StartTag FindSvgTag(string content)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(content))
		{
			return null;
		}
		return TagTokens.FindStartTag(content, 0, "svg");
	}

	private static FrameSize GetFrameSize(StartTag svgTag)
	{
		if (svgTag == null)
		{
			throw new ArgumentNullException("svgTag");
		}
		if (!svgTag.Name().Equals("svg", StringComparison.OrdinalIgnoreCase))
		{
			throw new ArgumentException($"This should be a SVG tag, but not a '{svgTag.Name()}'", "svgTag");
		}
		AttributeCollection2 attributes = svgTag.GetAttributes();
		if (attributes == null || !attributes.HasAttributes())
		{
			return FrameSize.Empty();
		}
		// A usable viewBox takes precedence over the width and height attributes.
		FrameSize viewBoxSize = ParseViewBox(attributes.GetValue("viewBox"));
		if (!viewBoxSize.IsEmpty())
		{
			return viewBoxSize;
		}
		string text = attributes.GetValue("width");
		string text2 = attributes.GetValue("height");
		if (TextDirectionHelper.IsWhiteSpaceOnly(text) || TextDirectionHelper.IsWhiteSpaceOnly(text2))
		{
			return FrameSize.Empty();
		}
		// Plain integers from 0 to 65535 are used directly. Other text, such as "65536" or a value
		// with units, is parsed as a CSS length: absolute lengths are converted to pixels,
		// relative ones keep their bare number, and either result is cast to ushort.
		if (!ushort.TryParse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var width))
		{
			if (!CssLength2.TryParse(text, out var widthLength))
			{
				return FrameSize.Empty();
			}
			width = (widthLength.IsAbsolute() ? ((ushort)widthLength.ToPixels()) : ((ushort)widthLength.GetNumber()));
		}
		if (!ushort.TryParse(text2, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var height))
		{
			if (!CssLength2.TryParse(text2, out var heightLength))
			{
				return FrameSize.Empty();
			}
			height = (heightLength.IsAbsolute() ? ((ushort)heightLength.ToPixels()) : ((ushort)heightLength.GetNumber()));
		}
		return new FrameSize(width, height);
	}

	private static FrameSize ParseViewBox(string viewBox)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(viewBox))
		{
			return FrameSize.Empty();
		}
		// The viewBox is split on single spaces and its last two entries are taken. "0 0 800 600"
		// gives 800 x 600, "0,0,800,600" yields one entry and so an empty size, and "0 0 800.5
		// 600" is empty because 800.5 is not a ushort.
		string[] array = viewBox.Trim().Split(' ');
		if (array.Length < 4)
		{
			return FrameSize.Empty();
		}
		string s = array[array.Length - 2];
		string s2 = array[array.Length - 1];
		if (!ushort.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var width))
		{
			return FrameSize.Empty();
		}
		if (!ushort.TryParse(s2, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var height))
		{
			return FrameSize.Empty();
		}
		return new FrameSize(width, height);
	}

	public override Image2DFormat GetFormat()
	{
		return format;
	}

	/// <summary>
	/// The first call writes svgContent into a new memory stream and rewinds it, and later calls
	/// move the existing stream back to fileLength. The writer is kept in a field rather than
	/// disposed here, because disposing a StreamWriter also closes its stream.
	/// </summary>
	public override Stream GetStream()
	{
		if (DisposedState)
		{
			throw new ObjectDisposedException("SvgImage");
		}
		if (dataStream == null)
		{
			dataStream = new MemoryStream();
			writer = new StreamWriter(dataStream);
			writer.Write(svgContent);
			writer.Flush();
			dataStream.Position = 0L;
			fileLength = 0L;
		}
		else
		{
			dataStream.Position = fileLength;
		}
		return dataStream;
	}

	public override string GetTextualContent()
	{
		if (DisposedState)
		{
			throw new ObjectDisposedException("SvgImage");
		}
		// The base64 text is computed once from GetStream and reused until Dispose clears
		// sourceName.
		if (sourceName == null)
		{
			sourceName = Base64DataUri.EncodeStreamToBase64(GetStream(), true);
		}
		return sourceName;
	}

	public string GetContent()
	{
		if (DisposedState)
		{
			throw new ObjectDisposedException("SvgImage");
		}
		return svgContent;
	}

	public override void Save3(string fullPathToFile)
	{
		if (!PathValidator.IsValidPath(fullPathToFile))
		{
			throw new ArgumentException("File path is invalid", "fullPathToFile");
		}
		if (DisposedState)
		{
			throw new ObjectDisposedException("SvgImage");
		}
		// The file receives the stored SVG text, not the bytes of any stream.
		File.WriteAllText(fullPathToFile, svgContent);
	}

	public override void Dispose()
	{
		if (DisposedState)
		{
			return;
		}
		if (writer != null)
		{
			writer.Dispose();
			writer = null;
		}
		if (reader != null)
		{
			reader.Dispose();
			reader = null;
		}
		// dataStream is disposed only when KeepOpen is set, but the reference is dropped in every
		// case.
		if (KeepOpen && dataStream != null)
		{
			dataStream.Dispose();
		}
		dataStream = null;
		sourceName = null;
		// The object is marked disposed before RaiseDisposed runs, so handlers already see it as
		// disposed and a repeated Dispose returns early.
		DisposedState = true;
		RaiseDisposed();
	}
}
