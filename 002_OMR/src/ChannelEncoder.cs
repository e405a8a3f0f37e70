/*
 * Collects vote bytes in a payload stream and UTF-16 text in an encoded stream, tracking a lead
 * byte, a mark byte and a check counter beside two DataBuffer states. SetSecondaryState must run
 * before RunCheckPass, which compares payload bytes against the secondary state's values.
 */
using System.IO;
using System.Text;

internal sealed class ChannelEncoder
{
	private byte leadByte;

	private MemoryStream payloadStream = new MemoryStream();

	private byte markByte = 255;

	private byte[] markerBytes;

	private int checkCounter;

	private MemoryStream encodedStream = new MemoryStream();

	private DataBuffer primaryState;

	private DataBuffer secondaryState;

	// Constructor
	internal ChannelEncoder(DataBuffer answerSheetProposal, byte[] ocrVotes, bool singlePage, bool singleAnswer)
	{
		if (singlePage != singleAnswer)
		{
			// When exactly one flag is set, the first two vote bytes become the lead and mark
			// bytes, so votes then need at least two entries.
			this.leadByte = ocrVotes[0];
			this.markByte = ocrVotes[1];
		}
		this.payloadStream.Write(ocrVotes, 0, ocrVotes.Length);
		if (this.IsMarkerSet(ocrVotes))
		{
			this.checkCounter = 10;
		}
		if (!answerSheetProposal.GetFlag())
		{
			answerSheetProposal.ComputeOffset(0);
		}
		this.primaryState = answerSheetProposal;
	}

	// Methods
	internal bool IsMarkerSet(byte[] vote)
	{
		// Each marker byte keeps only the vote's high bit and sets bit 1; the result tests bit 3
		// of the first marker, so an empty array throws.
		this.markerBytes = new byte[vote.Length];
		for (int i = 0; i < vote.Length; i++)
		{
			this.markerBytes[i] = (byte)(vote[i] & 128);
			this.markerBytes[i] |= 2;
		}
		return (this.markerBytes[0] & 8) == 8;
	}

	internal bool AppendText(byte[] bytes, string text)
	{
		bytes = Encoding.Unicode.GetBytes(text);
		this.encodedStream.Write(bytes, 0, bytes.Length);
		this.AdvanceCounter();
		// Length is cumulative across calls: after seven two-byte characters it is 14 and this
		// returns true, after eight it is 16 and returns false.
		return this.encodedStream.Length < 16L;
	}

	internal DataBuffer SetSecondaryState(int[] votes, DataBuffer dissent)
	{
		this.secondaryState = dissent;
		return this.primaryState;
	}

	internal void RunCheckPass(bool singleAnswer)
	{
		if (singleAnswer)
		{
			this.leadByte = 0;
		}
		if (this.payloadStream.Length > 0L)
		{
			// Walks back from the last byte over half the length plus one; a 4-byte payload checks
			// indexes 3, 2 and 1.
			int count = (int)this.payloadStream.Length / 2 + 1;
			byte[] array = this.payloadStream.ToArray();
			if (RuntimeState.GetLevel() == 255)
			{
				RuntimeState.SetLevel(128);
			}
			int index = array.Length - 1;
			for (int i = 0; i < count; i++)
			{
				if (array[index] == byte.MaxValue)
				{
					this.checkCounter++;
				}
				if (array[index] != (byte)this.secondaryState.GetValues()[index])
				{
					RuntimeState.SetLastError(128);
				}
				index--;
			}
		}
	}

	internal void ProcessSegment(string className, bool singleAnswer)
	{
		StreamVerifier verifier = new StreamVerifier(this);
		int[] array = verifier.ReadVerifiedValues(
		5u,
		5u
		);
		if (array.Length >= 10)
		{
			this.markByte = (byte)array[9];
		}
	}

	private void AdvanceCounter()
	{
		if (this.checkCounter != 10)
		{
			this.checkCounter += 5;
		}
		// Byte arithmetic wraps, so a lead byte of 0 becomes 255.
		this.leadByte--;
	}

	internal MemoryStream GetPayloadStream()
	{
		return this.payloadStream;
	}

	internal byte GetLeadByte()
	{
		return this.leadByte;
	}

	internal byte GetMarkByte()
	{
		return this.markByte;
	}

	internal MemoryStream GetEncodedStream()
	{
		return this.encodedStream;
	}

	internal DataBuffer GetPrimaryState()
	{
		return this.primaryState;
	}

	internal DataBuffer GetSecondaryState()
	{
		return this.secondaryState;
	}
}
