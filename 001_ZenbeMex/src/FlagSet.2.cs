/*
 * Wraps an int bit mask with a get and set method for each named single-bit value. Every setter
 * goes through SetFlag, which stores BitOperations2.SetOrClearBits applied to the current mask.
 * GetFlags and SetFlags read or replace the whole mask at once, bypassing the per-bit methods.
 */
using ZenbeMex;

internal sealed class FlagSet
{
	internal FlagSet()
	{
		// 20516 is 16384 + 4096 + 32 + 4, so the bits 16384, 4096, 32 and 4 start set and the
		// other named bits start clear.
		this.flags = 20516;
	}

	internal FlagSet(int flags)
	{
		// The value is stored as given with no check, so any int, negative included, is accepted.
		this.flags = flags;
	}

	internal int GetFlags()
	{
		return this.flags;
	}

	internal void SetFlags(int value)
	{
		// Replaces every bit, including ones the named setters would leave alone.
		this.flags = value;
	}

	internal bool HasFlag1()
	{
		return BitOperations2.AnyBitSet(this.flags, 1);
	}

	internal void SetFlag1(bool value)
	{
		this.SetFlag(1, value);
	}

	internal bool HasFlag2()
	{
		return BitOperations2.AnyBitSet(this.flags, 2);
	}

	internal void SetFlag2(bool value)
	{
		this.SetFlag(2, value);
	}

	internal bool HasFlag4()
	{
		return BitOperations2.AnyBitSet(this.flags, 4);
	}

	internal void SetFlag4(bool value)
	{
		this.SetFlag(4, value);
	}

	internal bool HasFlag8()
	{
		return BitOperations2.AnyBitSet(this.flags, 8);
	}

	internal void SetFlag8(bool value)
	{
		this.SetFlag(8, value);
	}

	internal bool HasFlag32()
	{
		return BitOperations2.AnyBitSet(this.flags, 32);
	}

	internal void SetFlag32(bool value)
	{
		this.SetFlag(32, value);
	}

	internal bool HasFlag64()
	{
		return BitOperations2.AnyBitSet(this.flags, 64);
	}

	internal void SetFlag64(bool value)
	{
		this.SetFlag(64, value);
	}

	internal bool HasFlag128()
	{
		return BitOperations2.AnyBitSet(this.flags, 128);
	}

	internal void SetFlag128(bool value)
	{
		this.SetFlag(128, value);
	}

	internal bool HasFlag256()
	{
		return BitOperations2.AnyBitSet(this.flags, 256);
	}

	internal void SetFlag256(bool value)
	{
		this.SetFlag(256, value);
	}

	internal bool HasFlag512()
	{
		return BitOperations2.AnyBitSet(this.flags, 512);
	}

	internal void SetFlag512(bool value)
	{
		this.SetFlag(512, value);
	}

	internal bool HasFlag1024()
	{
		return BitOperations2.AnyBitSet(this.flags, 1024);
	}

	internal void SetFlag1024(bool value)
	{
		this.SetFlag(1024, value);
	}

	internal bool HasFlag2048()
	{
		return BitOperations2.AnyBitSet(this.flags, 2048);
	}

	internal void SetFlag2048(bool value)
	{
		this.SetFlag(2048, value);
	}

	internal bool HasFlag4096()
	{
		return BitOperations2.AnyBitSet(this.flags, 4096);
	}

	internal void SetFlag4096(bool value)
	{
		this.SetFlag(4096, value);
	}

	internal bool HasFlag8192()
	{
		return BitOperations2.AnyBitSet(this.flags, 8192);
	}

	internal void SetFlag8192(bool value)
	{
		this.SetFlag(8192, value);
	}

	internal bool HasFlag16384()
	{
		return BitOperations2.AnyBitSet(this.flags, 16384);
	}

	internal void SetFlag16384(bool value)
	{
		this.SetFlag(16384, value);
	}

	internal bool HasFlag32768()
	{
		return BitOperations2.AnyBitSet(this.flags, 32768);
	}

	internal void SetFlag32768(bool value)
	{
		this.SetFlag(32768, value);
	}

	/// <summary>
	/// This is the single write path for all named setters, so any change to how bits are written
	/// belongs here.
	/// </summary>
	private void SetFlag(int flag, bool value)
	{
		this.flags = BitOperations2.SetOrClearBits(this.flags, flag, value);
	}

	private int flags;
}
