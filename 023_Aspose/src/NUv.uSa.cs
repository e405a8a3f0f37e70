/*
 * Accepts any record and stream without reading either, always reporting success.
 */
using System.IO;
internal sealed class ContextValidator : ValueSerializer
{
	public ContextValidator()
	{
	}

	internal override bool NU8iFd(RecordBase4 d, Stream v)
	{
		return true;
	}
}
