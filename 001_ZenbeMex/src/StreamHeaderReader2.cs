/*
 * Reads a fixed header from dvsi(): an Int32 as BlendMode, a skipped UInt16 and two dayy values,
 * then records the stream position and true. The reads must stay in this order.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class StreamHeaderReader2 : lku 
{
	public StreamHeaderReader2()
	{
	}

	protected override void zfi()
	{
		cowt((BlendMode)dvsi().ReadInt32
		()); 
		dvsi().ReadUInt16(); 
		cowu(dvsi().dayy
		()); 
		cowt(dvsi().dayy()
		); 
		cowt(dvsi().BaseStream
		.Position); 
		cowt(true); 
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool azlc()
	{
		return false; 
	} 
}
