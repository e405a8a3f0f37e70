/// <summary>
/// Declares ushort-to-ushort encode and decode, each with an optional context value, batch encoding
/// of parallel index and ushort arrays into uint codes, and packing between ushort and uint forms.
/// </summary>
internal interface ICodeTable
{
	void Encode(int count, int[] indices, ushort[] high, ushort[] low, ushort[] extra, uint[] codes);

	void Encode(int count, int[] indices, ushort[] high, ushort[] low, uint[] codes);

	ushort Encode(ushort value, ushort context);

	ushort Encode(ushort value);

	ushort Decode(ushort value);

	ushort Decode(ushort value, ushort context);

	uint Pack(ushort high, ushort low);

	ushort Encode(uint value);

	ushort Pack(ushort value);

	uint Unpack(ushort value);
}
