/*
 * Recognizes TIFF data and creates a TiffPageReader for it. CanDecode reads the first eight bytes
 * and requires a defined byte order followed by the number 42. It then rejects input whose next
 * bytes, at most 32, contain either of two marker strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;


internal sealed class TiffCodec : BitmapCodecBase2, IDirectoryProvider
{
	// Methods
	public TiffCodec()
	{
	}
	[SpecialName]
	public ImageFormat2 GetDirectory()
	{
		return ImageFormat2.Tiff;
	}
	public bool CanDecode(ByteSource source, DecodeOptions options)
	{
		if (source.KziFv() < 8L)
		{
			return false;
		}
		source.KziFd(0L);
		byte[] header = new byte[8];
		if (source.KziFd(header, 0, header.Length) < header.Length)
		{
			return false;
		}
		int tailLength;
		byte[] tail;
		ByteOrder byteOrder = (ByteOrder)((ushort)BitConverter.ToInt16(header, 0));
		int tailRead;
		short magic = (byteOrder == ByteOrder.BigEndian) ? BigEndianConverter.ReadInt16(header, 2) : BitConverter.ToInt16(header, 2);
		// Both checks must hold: the byte order must be a defined value, and the magic number read
		// in that order must equal 42. Otherwise the result is false.
		if (!(!Enum.IsDefined(typeof(ByteOrder), byteOrder) ? false : magic == 42))
		{
			return false;
		}
		if (source.KziFv() > 8L)
		{
			// For example, a 20-byte source scans 12 bytes after the header, and a 100-byte source
			// scans 32.
			tailLength = (int)Math.Min(32L, source.KziFv() - 8L);
			if (tailLength > 0)
			{
				source.KziFd(8L);
				tail = new byte[tailLength];
				tailRead = source.KziFd(tail, 0, tailLength);
				byte[] firstMarker = Encoding.ASCII.GetBytes(XUt.GetString(-1405831448));
				byte[] secondMarker = Encoding.ASCII.GetBytes(XUt.GetString(-1405831431));
				if (ArrayHelpers.ContainsSequence(tail, tailRead, firstMarker) || ArrayHelpers.ContainsSequence(tail, tailRead, secondMarker))
				{
					return false;
				}
			}
		}
		return true;
	}
	public FileReaderBase CreateDecoder()
	{
		return new TiffPageReader();
	}
}
