/*
 * Fills FirstValue and then SecondValue from the reader, and returns a copy of the struct.
 */
using System.IO;

internal struct ValuePair8
{
	public Record FirstValue;

	public Record SecondValue;

	public ValuePair8 ReadFrom(BinaryReader reader)
	{
		FirstValue = new Record().ReadFrom(reader);
		SecondValue = new Record().ReadFrom(reader);
		return this;
	}
}
