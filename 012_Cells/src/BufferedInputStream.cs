/*
 * Wraps a stream in the PacketWriter3 base, and both constructors call WriteHeader(49) before the
 * instance is returned.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO;

internal sealed class BufferedInputStream : PacketWriter3
{
	public BufferedInputStream(Stream stream) : base(stream)
	{
		WriteHeader(49);
	}
	public BufferedInputStream(Stream stream, int bufferSize, bool leaveOpen) : base(stream, bufferSize, leaveOpen)
	{
		WriteHeader(49);
	}
}
