/*
 * Maps file extensions to FileFormat values and provides small stream and string helpers used when
 * loading documents. The extension table is filled once by the static constructor and is read only
 * by ParseFormat. The stream helpers turn any readable input into an in-memory copy: ReadAllBytes
 * takes a direct path for memory-backed streams and otherwise rewinds and copies, and OpenBuffer
 * wraps that byte array in a ReadOnlyStream. The closing helpers swallow failures so that cleanup
 * of several streams continues past one that cannot be closed.
 */
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Provides file formats related functionality.
/// </summary>
internal static class DocumentFormatRegistry
{
	/// <summary>
	/// Extension-to-format table, keyed by the strings added in the static constructor and compared
	/// with the dictionary's default case-sensitive comparer.
	/// </summary>
	private static readonly Dictionary<string, FileFormat> formatsByExtension;
	/// <summary>
	/// Runs once before first use of the class; Add throws on a duplicate key, and such a failure
	/// here would make every member of the class throw on each later access.
	/// </summary>
	static DocumentFormatRegistry()
	{
		// Every entry below pairs one extension string with one FileFormat member, and several
		// formats get more than one key, such as Htm and Html or Tif and Tiff.
		formatsByExtension = new Dictionary<string, FileFormat>();
		formatsByExtension.Add(StringDecryptor.GetString(-2029192529), FileFormat.Doc);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192543), FileFormat.Docm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192486), FileFormat.Docx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192497), FileFormat.Dot);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192511), FileFormat.Dotm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192454), FileFormat.Dotx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192465), FileFormat.Rtf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192479), FileFormat.Txt);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192677), FileFormat.Odt);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192691), FileFormat.Ott);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192697), FileFormat.Mobi);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192648), FileFormat.Xls);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192654), FileFormat.Xlsx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192665), FileFormat.Xlsm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192616), FileFormat.Xlsb);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192627), FileFormat.Csv);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192633), FileFormat.Xls2003);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192587), FileFormat.Ods);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192593), FileFormat.Ots);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192607), FileFormat.Xltx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192294), FileFormat.Xltm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192305), FileFormat.Ppt);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192319), FileFormat.Pps);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192261), FileFormat.Pptx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192276), FileFormat.Ppsx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192287), FileFormat.Odp);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192229), FileFormat.Otp);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192243), FileFormat.Potx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192250), FileFormat.Potm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192197), FileFormat.Pptm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192212), FileFormat.Ppsm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192223), FileFormat.Pdf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192421), FileFormat.Epub);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192436), FileFormat.Tex);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192442), FileFormat.Ps);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192391), FileFormat.Eps);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192397), FileFormat.Xml);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192411), FileFormat.Htm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192353), FileFormat.Html);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192368), FileFormat.Html5);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192380), FileFormat.Xps);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192322), FileFormat.Tiff);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192333), FileFormat.Tif);
		formatsByExtension.Add(StringDecryptor.GetString(-2029192347), FileFormat.Jpeg);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206370), FileFormat.Jpg);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206384), FileFormat.Png);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206390), FileFormat.Gif);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206340), FileFormat.Bmp);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206346), FileFormat.Ico);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206360), FileFormat.Psd);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206366), FileFormat.Djvu);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206313), FileFormat.Wmf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206327), FileFormat.Emf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206333), FileFormat.Dcm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206283), FileFormat.Webp);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206290), FileFormat.Dng);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206304), FileFormat.Svg);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206502), FileFormat.Jp2);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206516), FileFormat.Odg);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206522), FileFormat.J2c);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206472), FileFormat.J2k);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206478), FileFormat.Jpx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206492), FileFormat.Jpf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206434), FileFormat.Jpm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206448), FileFormat.Zip);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206454), FileFormat.Rar);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206404), FileFormat.Mpt);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206410), FileFormat.Mpp);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206424), FileFormat.Msg);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206430), FileFormat.Eml);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206124), FileFormat.Emlx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206135), FileFormat.Mht);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206141), FileFormat.Vsd);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206091), FileFormat.Vsdx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206098), FileFormat.Vss);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206112), FileFormat.Vst);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206054), FileFormat.Vsx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206068), FileFormat.Vtx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206074), FileFormat.Vdw);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206024), FileFormat.Vdx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206030), FileFormat.Vssx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206041), FileFormat.Vstx);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206248), FileFormat.Vsdm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206259), FileFormat.Vssm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206266), FileFormat.Vstm);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206213), FileFormat.Js);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206222), FileFormat.Dxf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206236), FileFormat.Dwg);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206178), FileFormat.Dgn);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206192), FileFormat.Dwf);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206198), FileFormat.Stl);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206148), FileFormat.Ifc);
		formatsByExtension.Add(StringDecryptor.GetString(-2029206154), FileFormat.One);
	}

	/// <summary>
	/// Opens a read-only buffer with the stream content.
	/// </summary>
	/// <param name="value">Input stream.</param>
	/// <returns>The buffer stream.</returns>
	public static ReadOnlyStream OpenBuffer(Stream value)
	{
		// The whole content is copied into a byte array first, so the returned stream does not
		// depend on the position or lifetime of the input stream.
		return new ReadOnlyStream(ReadAllBytes(value));
	}

	/// <summary>
	/// Copies the stream content into a memory buffer.
	/// </summary>
	/// <param name="value">Input stream.</param>
	/// <returns>The buffer stream.</returns>
	public static BufferedStreamWriter CopyToMemory(Stream value)
	{
		// A 16 KB (16,384 byte) chunk buffer reused for every read.
		byte[] buffer = new byte[16 * 1024];
		BufferedStreamWriter bufferedStream = new BufferedStreamWriter();

		// Rewinds first so the copy always starts at byte zero whatever the caller's position was;
		// the stream must support seeking or this throws.
		value.Seek(0, SeekOrigin.Begin);
		int read;
		// Copies until Read returns 0; a 40,000-byte stream is read as 16,384, 16,384 and 7,232
		// bytes, and the fourth read ends the loop, leaving the input positioned at its end.
		while ((read = value.Read(buffer, 0, buffer.Length)) > 0)
		{
			bufferedStream.Write(buffer, 0, read);
		}

		return bufferedStream;
	}

	/// <summary>
	/// Reads all bytes of the stream.
	/// </summary>
	/// <param name="value">Input stream.</param>
	/// <returns>The stream content.</returns>
	public static byte[] ReadAllBytes(Stream value)
	{
		// A MemoryStream is copied with ToArray, which returns the whole content regardless of the
		// current Position, so no rewind is needed.
		if (value is MemoryStream)
		{
			return ((MemoryStream)value).ToArray();
		}

		// The buffered writer type supplies its own byte array, so the generic copy loop below is
		// skipped.
		if (value is BufferedStreamWriter)
		{
			return ((BufferedStreamWriter)value).ToByteArray();
		}

		// Any other stream goes through the same chunked copy as CopyToMemory, into a temporary
		// MemoryStream.
		byte[] buffer = new byte[16 * 1024];
		using (MemoryStream ms = new MemoryStream())
		{
			// Requires a seekable stream; a forward-only stream such as a network stream throws
			// here.
			value.Seek(0, SeekOrigin.Begin);
			int read;
			while ((read = value.Read(buffer, 0, buffer.Length)) > 0)
			{
				ms.Write(buffer, 0, read);
			}

			// ToArray returns exactly the bytes written, so an empty input gives a zero-length
			// array rather than null.
			return ms.ToArray();
		}
	}

	/// <summary>
	/// Closes the specified streams.
	/// </summary>
	/// <param name="streamArray">The stream array.</param>
	public static void CloseAll(StreamWrapper[] streamArray)
	{
		// A null array throws here; null elements are not checked and reach CloseQuietly.
		foreach (StreamWrapper stream in streamArray)
		{
			CloseQuietly(stream);
		}
	}

	/// <summary>
	/// Closes the specified stream.
	/// </summary>
	/// <param name="stream">The stream.</param>
	public static void CloseQuietly(StreamWrapper stream)
	{
		try
		{
			// Every exception is swallowed, including the one raised when the element itself is
			// null, so one bad stream never stops the rest of CloseAll.
			stream.Close();
		}
		catch
		{
		}

	}

	/// <summary>
	/// Checks whether the name is empty.
	/// </summary>
	/// <param name="value">The input string.</param>
	/// <returns>True if the name is null or empty.</returns>
	public static bool IsEmptyName(string value)
	{
		// Null and "" count as empty, while a whitespace-only name such as " " does not.
		return string.IsNullOrEmpty(value);
	}

	public static FileFormat ParseFormat(string extension)
	{
		// Only the argument is lowercased with the invariant culture, so ".PDF" and ".pdf" find
		// the same entry; a null extension throws before the lookup.
		if (!formatsByExtension.ContainsKey(extension.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
		{
			// Unknown extensions map to Undefined instead of throwing.
			return FileFormat.Undefined;
		}

		return formatsByExtension[extension.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
	}
}
