/*
 * Reads a byte buffer as a reader owned by the LAYER_FLAGS_INDEX record type. Initialize reads one
 * UInt32 into counterValue, and two checks compare that value with uint.MaxValue and uint.MaxValue
 * − 1.
 */
using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;



[Label]
internal sealed class SequenceCounter : BinaryBufferReader
{
	public SequenceCounter(byte[] data) : base(data)
	{
		this.SetOwner(BinaryRecordType.LAYER_FLAGS_INDEX);
	}

	private uint counterValue;

	public UInt32 GetCounterValue()
	{
		return this.counterValue;
	}

	public void SetCounterValue(UInt32 value)
	{
		this.counterValue = value;
	}

	private bool IsReserved()
	{
		return this.GetCounterValue() == 4294967294u;
	}

	private bool IsUnset()
	{
		return this.GetCounterValue() == 4294967295u;
	}

	public override void Initialize()
	{
		this.SetCounterValue(this.ReadUInt32());
	}
}
