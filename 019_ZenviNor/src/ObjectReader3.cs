/*
 * Reads nine Int32 values into a new ThreeSlotKey. Each slot gets a fresh Node5 that receives
 * three values through diyp, diyr and diyt, filling the first slot, then the second, then the
 * third. The stream must hold the values in exactly this call order.
 */
using System.IO;

internal sealed class ObjectReader3 : EntityReader
{
	internal override ShallowCloneable ReadEntity(BinaryReader reader)
	{
		ThreeSlotKey key = new ThreeSlotKey();
		key.SetFirstSlot(new Node5());
		key.GetFirstSlot().diyp(reader.ReadInt32());
		key.GetFirstSlot().diyr(reader.ReadInt32());
		key.GetFirstSlot().diyt(reader.ReadInt32());
		key.SetSecondSlot(new Node5());
		key.GetSecondSlot().diyp(reader.ReadInt32());
		key.GetSecondSlot().diyr(reader.ReadInt32());
		key.GetSecondSlot().diyt(reader.ReadInt32());
		key.SetThirdSlot(new Node5());
		key.GetThirdSlot().diyp(reader.ReadInt32());
		key.GetThirdSlot().diyr(reader.ReadInt32());
		key.GetThirdSlot().diyt(reader.ReadInt32());
		return key;
	}
}
