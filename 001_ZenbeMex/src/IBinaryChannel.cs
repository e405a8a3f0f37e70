/// <summary>
/// Declares byte-level read, write, copy, skip, peek and flush operations, plus a Configure call
/// that takes a direction flag and cipher parameters; several of these methods return an int.
/// </summary>
internal interface IBinaryChannel
{
	string ReadString();

	void Configure(bool forWriting, ICipherParameters2 parameters);

	void WriteByte(byte value);

	void WriteBytes(byte[] buffer, int offset, int count);

	int ReadInto(byte value, byte[] output, int offset);

	int Copy(byte[] input, int inputOffset, int count, byte[] output, int outputOffset);

	int Read(byte[] buffer, int offset);

	byte[] ReadBytes();

	int Skip(int count);

	int Peek(int count);

	void Flush();
}
