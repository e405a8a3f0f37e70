/*
 * Leaves the stream untouched for any record, since the override body is empty.
 */
using System.IO;
internal sealed class NullWriter : ReaderBase
{
	public NullWriter()
	{
	}

	internal override void dUkiFd(EmfPlusRecord d, Stream v)
	{
	}
}
