/*
 * A BinaryWriter2 over the given stream that reports format version 3.
 */
using System.IO;

internal sealed class ProtectedStream2 : BinaryWriter2
{
	internal ProtectedStream2(Stream d, bool e)
		: base(d, e)
	{
	}

	internal override int GetFormatVersion()
	{
		return 3;
	}
}
