/*
 * Supplies codes of cgzl() bits from a stream laid out as sub-blocks, each a length byte followed
 * by that many data bytes. Bytes enter the bnrx accumulator least significant first, and bnry
 * counts the bits it holds. bnrz and bnsa mark the unread part of bnrw. bnsb remembers the stream
 * position, so each block read resumes where the last one stopped even if the shared stream has
 * moved.
 */
using System;
using ZenviNor;

internal partial class SubBlockReader : BitDecoderBase
{
	public SubBlockReader(StreamContainer stream, int codeSize) : this(stream, codeSize, DecoderMode.Default, 1)
	{
	}

	protected SubBlockReader(StreamContainer stream, int codeSize, DecoderMode mode, int bufferOffset) : base(codeSize, mode)
	{
		this.bnsb = 0L;
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933985183));
		}
		lock (stream.SyncRoot)
		{
			this.bnrv = stream;
			this.bnsb = this.bnrv.Position;
		}
		this.bnru = bufferOffset;
		// The buffer fits a 255-byte block after bufferOffset spare bytes. The read and end
		// indexes start equal, so the first code request reads a block.
		this.bnrw = new byte[255 + this.bnru];
		this.bnsa = this.bnru;
		this.bnrz = this.bnru;
	}

	protected byte[] GetBuffer()
	{
		byte[] buffer = this.bnrw;
		return buffer;
	}

	protected void SetBuffer(byte[] buffer)
	{
		this.bnrw = buffer;
	}

	protected StreamContainer GetStream()
	{
		StreamContainer stream = this.bnrv;
		return stream;
	}

	protected override BitReadResult __n51544b44ffb4efce219f1bfe()
	{
		BitReadResult result = default(BitReadResult);
		result.dozq = true;
		int code = this.cgzh();
		while (this.bnry < this.cgzl())
		{
			bool hasBufferedBytes = this.bnrz < this.bnsa;
			if (hasBufferedBytes)
			{
				// Each new byte goes above the bits already held, so codes are built least
				// significant bit first.
				this.bnrx = this.bnrw[this.bnrz++] << this.bnry | this.bnrx;
				this.bnry += 8;
			}
			else
			{
				BitReadResult block = this.ReadBlock();
				bool failed = !block.dozq;
				if (failed)
				{
					return block;
				}
				this.bnsa = block.dozr;
				// A zero-length block ends the data, and the loop stops with whatever bits are
				// held.
				bool endOfData = this.bnsa <= 0;
				if (endOfData)
				{
					break;
				}
				// ReadBlock puts the length at index 0 and data from index 1. With the default
				// bnru of 1, a length of 3 gives bnsa 4 and bytes 1 to 3 are read next.
				this.bnsa += this.bnru;
				this.bnrz = this.bnru;
			}
		}
		// If the last block read had no data, the code keeps the cgzh() value instead of taking
		// bits from bnrx.
		bool hasData = this.bnsa > 0;
		if (hasData)
		{
			code = (this.bnrx & this.cgzn());
			this.bnrx >>= this.cgzl();
			this.bnry -= this.cgzl();
		}
		result.dozr = code;
		return result;
	}

	protected virtual BitReadResult ReadBlock()
	{
		BitReadResult result = default(BitReadResult);
		result.dozq = false;
		lock (this.bnrv.SyncRoot)
		{
			try
			{
				// The saved position is restored under the stream's lock, so reads by other users
				// of the same StreamContainer between calls do not move this reader.
				this.bnrv.Position = this.bnsb;
				bool lengthMissing = this.bnrv.Read(this.bnrw, 0, 1) != 1;
				if (lengthMissing)
				{
					result.dozs = StringTable.GetString(-934184013);
				}
				else
				{
					int length = (int)this.bnrw[0];
					bool complete = this.bnrv.Read(this.bnrw, 1, length) == length;
					if (complete)
					{
						result.dozq = true;
						result.dozr = length;
					}
					else
					{
						result.dozs = StringTable.GetString(-934184013);
					}
				}
			}
			finally
			{
				// The position is saved in finally, so even a failed or short read makes the next
				// read start past whatever was consumed.
				this.bnsb = this.bnrv.Position;
			}
		}
		return result;
	}
}
