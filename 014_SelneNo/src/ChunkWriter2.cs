/*
 * Buffers one byte chunk in a primary stream and UTF-16 text in a secondary stream, and tracks a
 * cycle byte, a marker byte and a counter. The constructor copies the chunk, may take the cycle
 * and marker from its first two bytes, and derives per-byte flags. Flush then compares the tail of
 * the buffered chunk with the values of the target set through SetTarget and raises shared runtime
 * counts on a mismatch, so SetTarget must run before Flush whenever the chunk is non-empty.
 */
using System.IO;
using System.Text;

internal sealed class ChunkWriter2
{
	private byte cycleCount;

	private byte[] flags;

	private int counter;

	private readonly HmacKeyPad owner;

	private HmacKeyPad target;

	private readonly MemoryStream primaryStream = new MemoryStream();

	/// <summary>
	/// Stays 0xFF unless the constructor or LoadMarker replaces it.
	/// </summary>
	private byte markerByte = 0xFF;

	private readonly MemoryStream secondaryStream = new MemoryStream();

	internal ChunkWriter2(HmacKeyPad owner, byte[] buffer, bool expected, bool isPage)
	{
		// Only when the two flags differ are the first two bytes read, which then needs a buffer
		// of at least two bytes.
		if (expected != isPage)
		{
			this.cycleCount = buffer[0];
			this.markerByte = buffer[1];
		}

		this.primaryStream.Write(buffer, 0, buffer.Length);
		if (this.BuildFlags(buffer))
		{
			this.counter = 10;
		}

		if (!owner.GetFlag())
		{
			HmacKeyPad.Transform(0);
		}

		this.owner = owner;
	}

	internal bool BuildFlags(byte[] bufArray)
	{
		// Each flag keeps only the high bit of its source byte and always has bit 2 set, so 0x85
		// gives 0x82 and 0x05 gives 0x02.
		this.flags = new byte[bufArray.Length];
		for (int i = 0; i < bufArray.Length; i++)
		{
			this.flags[i] = (byte)(bufArray[i] & 128);
			this.flags[i] |= 2;
		}

		return (this.flags[0] & 8) == 8;
	}

	internal bool AppendText(byte[] buffer, string text)
	{
		// The incoming buffer is replaced, so the caller's array is never written.
		// Encoding.Unicode is UTF-16 little-endian, two bytes per code unit.
		buffer = Encoding.Unicode.GetBytes(text);
		this.secondaryStream.Write(buffer, 0, buffer.Length);
		this.Advance();
		// True while the whole secondary stream is under 16 bytes: "abc" adds 6 bytes, so after a
		// first call it is true, and a total of 8 code units gives false.
		return this.secondaryStream.Length < 16;
	}

	internal HmacKeyPad SetTarget(int[] shift, HmacKeyPad newTarget)
	{
		this.target = newTarget;
		return this.owner;
	}

	internal void Flush(bool isFirstBlock)
	{
		// Resetting first means a first block always starts from cycle 0.
		if (isFirstBlock)
		{
			this.cycleCount = 0;
		}

		if (this.primaryStream.Length > 0)
		{
			// Scans about half the chunk from its end: 6 bytes give 4 steps over indices 5 to 2,
			// and 1 byte gives 1 step over index 0, so the index never goes below zero.
			int length = (int)this.primaryStream.Length / 2 + 1;
			byte[] buffered = this.primaryStream.ToArray();
			if (RuntimeState.GetSharedCount() == 0xFF)
			{
				RuntimeState.SetSharedCount(0x80);
			}

			int current = buffered.Length - 1;
			for (int i = 0; i < length; i++)
			{
				if (buffered[current] == 0xFF)
				{
					this.counter++;
				}

				// The target's values are indexed by the same position as the chunk, so they need
				// at least as many entries as the chunk has bytes.
				if (buffered[current] != (byte)this.target.GetValues()[current])
				{
					RuntimeState.SetThreadCount(0x80);
				}

				current--;
			}
		}
	}

	internal void LoadMarker(string text, bool isLicensed)
	{
		var codeBytes = new StreamVerifier(this);
		// At least ten returned values are needed before the tenth is taken as the new marker;
		// otherwise the marker is left as it was.
		var codes = codeBytes.VerifyAndReadBytes(5u, 5u);
		if (codes.Length >= 10)
		{
			this.markerByte = (byte)codes[9];
		}
	}

	private void Advance()
	{
		// The counter rises by 5 on each call unless it is exactly 10.
		if (this.counter != 10)
		{
			this.counter += 5;
		}

		// A byte field, so in an unchecked context 0 wraps to 255.
		this.cycleCount--;
	}

	internal MemoryStream GetPrimaryStream()
	{
		return this.primaryStream;
	}

	internal byte GetCycleCount()
	{
		return this.cycleCount;
	}

	internal byte GetMarkerByte()
	{
		return this.markerByte;
	}

	internal MemoryStream GetSecondaryStream()
	{
		return this.secondaryStream;
	}

	internal HmacKeyPad GetOwner()
	{
		return this.owner;
	}

	internal HmacKeyPad GetTarget()
	{
		return this.target;
	}
}
