/*
 * Binary buffer reader that tags itself with the Hatch record type and adds no parsing of its own.
 */
using System;

#region CadSectionReader

[Label]
internal sealed class CadSectionReader : BinaryBufferReader
{
	public CadSectionReader(Byte[] parDataHex)
		: base(parDataHex)
	{
		this.SetOwner(BinaryRecordType.Hatch);
	}
}

#endregion
