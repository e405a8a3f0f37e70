/*
 * Writes records to a stream one after another, each as an encoded header followed by a body from
 * the serializer for its kind. After each record it seeks forward to the size reported by VUciFd,
 * and throws if the record ran past that size.
 */
using System.IO;

internal sealed class RecordWriter3
{
	internal RecordWriter3(Stream d)
	{
		this.stream = d;
	}

	internal void WriteRecords(BoxRecord[] d)
	{
		foreach (BoxRecord record in d)
		{
			long position = this.stream.Position;
			RecordEncoder.d(record, this.stream);
			RecordSerializers.d(record.GetKind()).pUkiFd(record, this.stream);
			int written = (int)(this.stream.Position - position);
			// For example, a reported size of 16 with 12 bytes written skips 4 bytes.
			int padding = record.VUciFd() - written;
			bool flag = padding > 0;
			if (flag)
			{
				this.stream.Seek((long)padding, SeekOrigin.Current);
			}
			else
			{
				bool flag2 = padding < 0;
				if (flag2)
				{
					throw new BadLayoutException(StringTable.d(2013518130));
				}
			}
		}
	}

	private readonly Stream stream;
}
