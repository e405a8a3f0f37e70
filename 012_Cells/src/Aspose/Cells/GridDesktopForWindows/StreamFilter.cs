/*
 * Base for stream decoders. Subclasses supply a filtering output stream and a name, FilterStream
 * runs a buffer through that stream, and two factories map a FilterKind to a concrete filter.
 */
using Aspose.Cells.GridDesktopForWindows;
using System.IO;

namespace Aspose.Cells.GridDesktopForWindows
{
	internal abstract class StreamFilter
	{
		[Toggle(true)]
		protected abstract FilterOutputStream CreateFilter(Stream output);

		protected abstract string GetFilterName();

		/// <summary>
		/// WriteTo copies the whole source buffer regardless of its Position; the stream returned
		/// is the one handed to CreateFilter.
		/// </summary>
		internal virtual MemoryStream FilterStream(MemoryStream source)
		{
			MemoryStream memoryStream = new MemoryStream();
			FilterOutputStream filter = CreateFilter(memoryStream);
			source.WriteTo(filter);
			return memoryStream;
		}

		internal virtual void WriteFilterEntry(ITableWriter writer)
		{
			// Writes a single pair whose value is a pooled prefix followed by GetFilterName().
			writer.boet(StringPool.Lookup(-187853417), StringPool.Lookup(-187744852) + GetFilterName());
		}

		[Toggle(true)]
		internal static StreamFilter CreateDecoder(FilterKind kind, FilterParams parameters)
		{
			// None yields null and unlisted kinds throw InvalidData; only the CCITT fax decoder
			// receives the parameters.
			switch (kind)
			{
			default:
				throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187853077));
			case FilterKind.None:
				return null;
			case FilterKind.RunLengthDecode:
				return new RunLengthFilter();
			case FilterKind.LZWDecode:
				return new LzwFilter();
			case FilterKind.FlateDecode:
				return new StreamReaderFactory();
			case FilterKind.DCTDecode:
				return new DctFilter();
			case FilterKind.CCITTFaxDecode:
				return new CcittFilter2(parameters);
			}
		}

		[Toggle(true)]
		internal static StreamFilter CreateBasicDecoder(FilterKind kind)
		{
			// Same mapping without parameters, limited to four kinds, so DCT and CCITT fax kinds
			// throw here.
			switch (kind)
			{
			default:
				throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187853077));
			case FilterKind.None:
				return null;
			case FilterKind.RunLengthDecode:
				return new RunLengthFilter();
			case FilterKind.LZWDecode:
				return new LzwFilter();
			case FilterKind.FlateDecode:
				return new StreamReaderFactory();
			}
		}
	}
}
