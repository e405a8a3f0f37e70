using SelneNo;
using System;

[Tag]
internal sealed class CharacterRecord
{
	private char _character;

	public char GetCharacter()
	{
		return _character;
	}

	public void SetCharacter(char character)
	{
		_character = character;
	}

	public void WriteTo(StreamContainer output, int version)
	{
		if (output == null)
		{
			throw new ArgumentNullException(nameof(output));
		}

		// The (short) cast keeps all 16 bits of the character, written as a big-endian
		// 16-bit value.
		output.Write(ByteOrderConverter.Int16ToBigEndianBytes((short)_character));
		output.Write(new byte[2] { 0, 1 });
	}
}
