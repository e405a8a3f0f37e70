/*
 * Holds one boolean as the byte data of a Flags record.
 */
using System;

internal sealed class BitFlags
	: BinaryRecord5
{

	public BitFlags(bool d, bool e, byte[] x)
		: base(RecordKind2.Flags, d, e, x)
	{
	}
	/// <summary>
	/// The third base argument is always false here.
	/// </summary>
	public BitFlags(bool d, bool e)
		: base(RecordKind2.Flags, d, false, BoolConverter.Convert(e))
	{
	}


	public bool ReadFlag()=>BoolConverter.Convert(this.Data);
}
