/*
 * Wraps a locked BitmapData and copies single rows out of its unmanaged memory into managed byte
 * arrays.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal class BitmapDataReader
{
	public BitmapDataReader(BitmapData d)
	{
		this.bitmapData = d;
	}

	public byte[] ReadRow(int d)
	{
		byte[] h = new byte[this.GetStride()];
		// Row d starts d times the stride past Scan0, and the whole stride, padding included, is
		// copied.
		Marshal.Copy(new IntPtr(this.GetScan0().ToInt64() + (long)d * this.GetStride()), h, 0, this.GetStride());
		return h;
	}

	public int GetWidth()
	{
		return this.bitmapData.Width;
	}

	public int GetHeight()
	{
		return this.bitmapData.Height;
	}

	public int GetStride()
	{
		return this.bitmapData.Stride;
	}

	protected IntPtr GetScan0()
	{
		return this.bitmapData.Scan0;
	}

	protected BitmapData bitmapData;
}
