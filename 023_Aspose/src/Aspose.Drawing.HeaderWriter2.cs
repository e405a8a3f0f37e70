/*
 * Writes the shared entry data through EntryWriterBase.d, then the two values of a ZH built from
 * the same context, and always reports success.
 */
using System.IO;

internal sealed class HeaderWriter2 : EntryWriterBase
	{
		public HeaderWriter2()
		{
		}

		internal override bool WriteHeader(ReadContext context, BinaryWriter writer)
		{
			EntryWriterBase.d(context, writer);
			ZH header = new ZH(context);
			writer.Write(header.d());
			writer.Write(header.v());
			return true;
		}
	}
