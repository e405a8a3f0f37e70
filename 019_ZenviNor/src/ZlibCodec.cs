/*
 * Wraps a DeflateEngine with input and output buffers, positions and counters that the caller
 * supplies. The constructor starts the engine at level 6 with nowrap set and throws
 * CompressorException if that fails. Deflate, Finish and Reset need an engine, and Finish discards
 * it, so Init must run again before further use.
 */
using System;
using ZenviNor.CadExceptions;

internal sealed class ZlibCodec
{
	public byte[] InputBuffer;

	public int InputPos;

	public int InputRemaining;

	public long InputTotal;

	public byte[] OutputBuffer;

	public int OutputPos;

	public int OutputRemaining;

	public long OutputTotal;

	internal DeflateEngine Engine;

	private long totalIn;

	private int compressionLevel = 6;

	public int WindowBits = 15;

	public int PendingFlush;

	public ZlibCodec()
	{
		if (Init() != 0)
		{
			throw new CompressorException(ResourceStrings2.GetString(-923317282));
		}
	}

	public long GetTotalIn()
	{
		return totalIn;
	}

	public void SetTotalIn(long value)
	{
		totalIn = value;
	}

	public int GetCompressionLevel()
	{
		return compressionLevel;
	}

	public void SetCompressionLevel(int value)
	{
		compressionLevel = value;
	}

	private int Init()
	{
		return InitEngine(nowrap: true);
	}

	public int Init(int level)
	{
		SetCompressionLevel(level);
		return InitEngine(nowrap: true);
	}

	public int Init(int level, bool nowrap)
	{
		SetCompressionLevel(level);
		return InitEngine(nowrap);
	}

	private int InitEngine(bool nowrap)
	{
		Engine = new DeflateEngine();
		Engine.bzbs(nowrap);
		return Engine.bzca(this, GetCompressionLevel());
	}

	public int Deflate(bool finish)
	{
		if (Engine == null)
		{
			throw new CompressorException(ResourceStrings2.GetString(-923317319));
		}
		return Engine.bzbu(finish);
	}

	public int Finish()
	{
		if (Engine == null)
		{
			throw new CompressorException(ResourceStrings2.GetString(-923317319));
		}
		int result = Engine.bzby();
		Engine = null;
		return result;
	}

	public void Reset()
	{
		if (Engine == null)
		{
			throw new CompressorException(ResourceStrings2.GetString(-923317319));
		}
		Engine.bzcb();
	}

	internal void CopyPending()
	{
		// Moves the smaller of Engine.bzav and OutputRemaining bytes from Engine.bzau, starting at
		// Engine.bzaw, into OutputBuffer. For example, bzav 10 with OutputRemaining 4 copies 4
		// bytes, which leaves bzav at 6 and moves bzaw forward by 4. bzaw goes back to 0 once bzav
		// reaches 0.
		int num = Engine.bzav;
		if (num > OutputRemaining)
		{
			num = OutputRemaining;
		}
		if (num == 0)
		{
			return;
		}
		// A copy that would run past either array throws CompressorException before anything is
		// moved.
		if (Engine.bzau.Length <= Engine.bzaw || OutputBuffer.Length <= OutputPos || Engine.bzau.Length < Engine.bzaw + num || OutputBuffer.Length < OutputPos + num)
		{
			throw new CompressorException(string.Format(ResourceStrings2.GetString(-923317359), Engine.bzau.Length, Engine.bzav));
		}
		Array.Copy(Engine.bzau, Engine.bzaw, OutputBuffer, OutputPos, num);
		OutputPos += num;
		Engine.bzaw += num;
		OutputTotal += num;
		OutputRemaining -= num;
		Engine.bzav -= num;
		if (Engine.bzav == 0)
		{
			Engine.bzaw = 0;
		}
	}

	internal int ReadOutput(byte[] dest, int destoffset, int len)
	{
		// Copies at most len bytes, limited by InputRemaining, and returns the number copied, or 0
		// when no input is left.
		int num = InputRemaining;
		if (num > len)
		{
			num = len;
		}
		if (num == 0)
		{
			return 0;
		}
		InputRemaining -= num;
		// When Engine.bzbr() is true, totalIn is replaced by an Adler-32 update over exactly these
		// bytes, computed before InputPos moves past them.
		if (Engine.bzbr())
		{
			SetTotalIn(Adler323.UpdateAdler32((uint)GetTotalIn(), InputBuffer, InputPos, num));
		}
		Array.Copy(InputBuffer, InputPos, dest, destoffset, num);
		InputPos += num;
		InputTotal += num;
		return num;
	}
}
