/*
 * Writes a 16-bit unsigned value to the wrapped stream high byte first, e.g. 0x1234 as 0x12 then
 * 0x34, after a disposal check.
 */
using System.IO;
using SelneNo;

internal sealed class BigEndianWriter3 : StreamContainer
{
    #region Constructors
	
    internal BigEndianWriter3(Stream stream)
        : base(stream)
    {
    }

    internal BigEndianWriter3(Stream stream, bool ownStream)
        : base(stream, ownStream)
    {
    }
	
	#endregion

	public void WriteUInt16BigEndian(ushort number)
	{
		this.VerifyNotDisposed();

		this.Stream.WriteByte((byte)(number >> 8));
		this.Stream.WriteByte((byte)(0xFF & number));
	}
}
