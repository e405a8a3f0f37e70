/*
 * Reads OpenPGP packet framing from an underlying stream, with a one-byte look-ahead. PeekTag
 * reads and holds the next header byte, and the next ReadByte or Read returns that byte before
 * touching the base stream. ReadElement parses a header, wraps the body in a PartialStream limited
 * to the declared length, and returns a packet object chosen by its tag. ReadNonEmptyTag peeks
 * past Marker packets.
 */
using System.Diagnostics;
using System.IO;
internal sealed partial class Connection : wae
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream baseStream;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasPeeked;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int peekedByte;
	private Connection(Stream baseStream)
	{
		this.baseStream = baseStream;
	}
	/// <summary>
	/// An existing Connection is returned unchanged, so each stream has one place holding its
	/// peeked byte.
	/// </summary>
	internal static Connection Wrap(Stream stream)
	{
		Connection obj = stream as Connection;
		if (obj != null)
		{
			return obj;
		}
		return new Connection(stream);
	}
	public override int ReadByte()
	{
		if (hasPeeked)
		{
			hasPeeked = false;
			return peekedByte;
		}
		return baseStream.ReadByte();
	}
	/// <summary>
	/// While a byte is held, only that byte is returned (result 1), or 0 if the peek hit the end,
	/// even when count is larger.
	/// </summary>
	public override int Read(byte[] buffer, int offset, int count)
	{
		if (hasPeeked)
		{
			StreamReader2.dkmn(buffer, offset, count);
			if (peekedByte < 0)
			{
				return 0;
			}
			buffer[offset] = (byte)peekedByte;
			hasPeeked = false;
			return 1;
		}
		return baseStream.Read(buffer, offset, count);
	}
	public byte[] ReadToEnd()
	{
		return StreamReader2.dkmp(this);
	}
	public void ReadExactly(byte[] buffer, int offset, int count)
	{
		cuw.aqyl((Stream)this, buffer, offset, count);
	}
	public void ReadExactly(byte[] buffer)
	{
		cuw.aqyl((Stream)this, buffer);
	}
	public byte ReadExactlyByte()
	{
		return cuw.aqyl((Stream)this);
	}
	/// <summary>
	/// A -1 read and an EndOfStreamException are both held as -1 and returned as a negative tag.
	/// New-format headers keep the low six bits. Old-format headers also drop the two length-type
	/// bits, so 0x99 gives 0x19 &gt;&gt; 2 = 6.
	/// </summary>
	public vbr PeekTag()
	{
		if (!hasPeeked)
		{
			try
			{
				peekedByte = baseStream.ReadByte();
			}
			catch (EndOfStreamException)
			{
				peekedByte = -1;
			}
			hasPeeked = true;
		}
		if (peekedByte < 0)
		{
			return (vbr)peekedByte;
		}
		int num = peekedByte & 0x3F;
		if ((peekedByte & 0x40) == 0)
		{
			num >>= 2;
		}
		return (vbr)num;
	}
	/// <summary>
	/// Returns null at the end of input and throws when the top bit of the header is clear.
	/// Old-format length type 3, and a zero-length partial new-format body, read straight from this
	/// connection instead of a bounded body.
	/// </summary>
	public Peer ReadElement()
	{
		int header = ReadByte();
		if (header < 0)
		{
			return null;
		}
		if ((header & 0x80) == 0)
		{
			throw new IOException(StringTable.cgza(1246076691));
		}
		bool newFormat = (header & 0x40) != 0;
		vbr tag;
		uint length;
		Connection content;
		bool partial = false;
		if (newFormat)
		{
			tag = (vbr)(header & 0x3F);
			cuw.cux flags;
			length = cuw.aqym((Stream)this, out flags);
			partial = (flags & cuw.cux.Partial) == cuw.cux.Partial;
		}
		else
		{
			int lengthType = header & 3;
			tag = (vbr)((header & 0x3F) >> 2);
			switch (lengthType)
			{
			case 0:
				length = cuw.aqyl((Stream)this);
				break;
			case 1:
				length = cuw.aqym((Stream)this);
				break;
			case 2:
				length = cuw.aqyn(this);
				break;
			case 3:
				length = 0u;
				partial = true;
				break;
			default:
				throw new IOException(StringTable.cgza(1246076658));
			}
		}
		if (length == 0u && partial)
		{
			content = this;
		}
		else
		{
			// PartialStream stops at the declared length, so the packet object reads into the next
			// header only if the partial chain continues.
			content = new Connection(new BufferedStream(new PartialStream(this, partial, length)));
		}
		switch (tag)
		{
		case vbr.Reserved:
			return new snv(content);
		case vbr.PublicKeyEncryptedSession:
			return new fwh(content);
		case vbr.Signature:
			return new Channel(content);
		case vbr.SymmetricKeyEncryptedSessionKey:
			return new lbi(content);
		case vbr.OnePassSignature:
			return new sfj(content);
		case vbr.SecretKey:
			return new sla(content);
		case vbr.PublicKey:
			return new ucm(content);
		case vbr.SecretSubkey:
			return new wap(content);
		case vbr.CompressedData:
			return new wud(content);
		case vbr.SymmetricKeyEncryptedData:
			return new omr(content);
		case vbr.Marker:
			return new kzo(content);
		case vbr.LiteralData:
			return new oks(content);
		case vbr.Trust:
			return new edu(content);
		case vbr.UserId:
			return new ogw(content);
		case vbr.UserAttribute:
			return new vwi(content);
		case vbr.PublicSubkey:
			return new xop(content);
		case vbr.SymmetricEncryptedIntegrityProtected:
			return new hop(content);
		case vbr.ModificationDetectionCode:
			return new ebj(content);
		// Tags that are neither listed nor in the experimental range fall through to an
		// IOException naming the tag.
		default:
			if (tag >= vbr.Experimental1 && tag <= vbr.Experimental4)
			{
				return new xae(tag, content);
			}
			break;
		}
		throw new IOException(StringTable.cgza(1246076628) + tag.ToString());
	}
	/// <summary>
	/// Marker packets are read and discarded. The returned tag stays held as peeked, so the next
	/// ReadElement starts at that packet.
	/// </summary>
	public vbr ReadNonEmptyTag()
	{
		vbr val;
		while ((val = PeekTag()) == vbr.Marker)
		{
			ReadElement();
		}
		return val;
	}
	/// <summary>
	/// Disposing a Connection also disposes the stream it wraps.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			baseStream.Dispose();
		}
		base.Dispose(disposing);
	}
	private sealed partial class PartialStream : wae
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Connection source;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isPartial;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private uint remaining;
		internal PartialStream(Connection source, bool isPartial, uint remaining)
		{
			this.source = source;
			this.isPartial = isPartial;
			this.remaining = remaining;
		}
		/// <summary>
		/// Throws if the source ends while remaining is non-zero. With nothing remaining it returns
		/// -1, unless isPartial holds and csip() returns true, after which remaining is checked
		/// again.
		/// </summary>
		public override int ReadByte()
		{
			do
			{
				if (remaining > 0u)
				{
					int value = source.ReadByte();
					if (value < 0)
					{
						throw new EndOfStreamException(StringTable.cgza(1246076751));
					}
					remaining--;
					return value;
				}
			}
			while (isPartial && csip());
			return -1;
		}
		/// <summary>
		/// Reads at most min(count, remaining): with 10 remaining and count 4 it reads up to 4,
		/// leaving 6 or more. A read of 0 from the source while bytes are still owed throws.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			StreamReader2.dkmn(buffer, offset, count);
			do
			{
				if (remaining > 0u)
				{
					int toRead = (int)(((uint)count < remaining) ? (uint)count : remaining);
					int read = source.Read(buffer, offset, toRead);
					if (read < 1)
					{
						throw new EndOfStreamException(StringTable.cgza(1246076751));
					}
					remaining -= (uint)read;
					return read;
				}
			}
			while (isPartial && csip());
			return 0;
		}
	}
}
