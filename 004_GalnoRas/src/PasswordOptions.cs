/*
 * Password request message that is built from a string or from a stream. It writes its message
 * type first and then the password.
 */
using System.IO;

#pragma warning disable
internal sealed class PasswordOptions : EnumWriterBase
{
	private string password;

	public PasswordOptions(string value) : base(WorkerMessageType.PasswordRequest) => SetPassword(value);

	/// <summary>
	/// This reads only the password string, so the stream must already be positioned past the
	/// message type that WriteFields writes first.
	/// </summary>
	public PasswordOptions(Stream stream) : base(WorkerMessageType.PasswordRequest) => SetPassword(BinarySerializer.ReadString(stream));

	public string GetPassword()
	{
		return password;
	}

	private void SetPassword(string value) => password = value;

	public override void WriteFields(Stream stream)
	{
		BinarySerializer.WriteVarInt((int)GetMessageType(), stream);
		BinarySerializer.Write(GetPassword(), stream);
	}
}
#pragma warning restore
