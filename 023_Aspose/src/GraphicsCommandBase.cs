/*
 * Defines an abstract pixel-access surface with a fixed origin, per-pixel and per-channel read and
 * write hooks, transform hooks that return a surface, and a list of pending records created on
 * demand. Block access and value-array access throw NotImplementedException unless a subclass
 * overrides them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

internal abstract class GraphicsCommandBase
{
	private int originX;

	private int originY;

	private List<PropertyRecord> pendingRecords;

	public int OriginX()
	{
		return originX;
	}

	public int OriginY()
	{
		return originY;
	}

	protected GraphicsCommandBase(int originX, int originY)
	{
		this.originX = originX;
		this.originY = originY;
	}

	public abstract void SetComponents(byte first, byte second, byte third, byte fourth);

	public virtual void WriteValues(int[] values)
	{
		throw new NotImplementedException();
	}

	public virtual void ReadValues(int[] values)
	{
		throw new NotImplementedException();
	}

	public abstract void WriteChannel(int x, int y, Channel channel);

	public abstract void ReadChannel(int x, int y, Channel channel);

	public virtual void WriteBlock(int x, int y, int count, nint buffer, int stride)
	{
		throw new NotImplementedException(ResourceStrings.GetString(-1405786764));
	}

	public virtual void ReadBlock(int x, int y, int count, nint buffer, int stride)
	{
		throw new NotImplementedException(ResourceStrings.GetString(-1405786488));
	}

	public abstract GraphicsCommandBase Apply(BlendOperation operation);

	public abstract GraphicsCommandBase Apply(FlipType flip);

	public virtual List<PropertyRecord> GetPendingRecords()
	{
		// The list is created on the first call and the same instance is returned afterwards, so
		// records that callers add accumulate across calls.
		return pendingRecords ?? (pendingRecords = new List<PropertyRecord>());
	}

	public abstract int GetValue(int x, int y);

	/// <summary>
	/// Copies from the source's current position to its end in 81920-byte chunks, then rewinds the
	/// result to 0 for reading. The source is left at its end and is not disposed.
	/// </summary>
	public static MemoryStream CopyToMemoryStream(Stream source)
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] array = new byte[81920];
		int count;
		while ((count = source.Read(array, 0, array.Length)) > 0)
		{
			memoryStream.Write(array, 0, count);
		}
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}
}
