/*
 * Wraps the byte array passed to the constructor and returns that same array rather than a copy,
 * so changes through either side are shared.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class BinaryPayload : BinaryBase
{
	private byte[] data;

	public BinaryPayload(byte[] data)
	{
		this.data = data;
	}

	public byte[] GetData()
	{
		return this.data;
	}
} // class BinaryPayload
