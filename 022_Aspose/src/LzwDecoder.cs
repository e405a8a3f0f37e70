/*
 * Decodes LZW codes supplied by the subclass's ReadSymbol. Each Decode call fills at most
 * maxOutputLength bytes and returns the byte count in Id, with IsValid and an error Label. The
 * first call must see a clear code, which allocates the dictionary, or an end code. An entry
 * stores its phrase's last byte (Kind), its length minus one (Length), a backward step to its
 * parent (Offset) and its first byte (Flags). A phrase that doesn't fit is kept in pendingPhrase
 * and pendingLength for the next call.
 */
using System.Collections.Generic;
internal abstract class LzwDecoder : LzwCodeTableBase
{
	private int pendingLength;
	private int pendingPhrase;
	private int nextEntryIndex;
	private int previousCode;
	private RecordHeader2[] entries;
	private int firstPhraseCode;
	private bool isFirstCall = true;
	protected LzwDecoder(int identifierBits, BitStream bitStream)
		: base(identifierBits, bitStream)
	{
	}
	public abstract TaggedValue ReadSymbol();
	public TaggedValue Decode(IList<byte> output, int maxOutputLength)
	{
		int code;
		bool success;
		string error = null;
		success = true;
		int bytesWritten = 0;
		if (isFirstCall)
		{
			TaggedValue firstSymbol = ReadSymbol();
			if (!firstSymbol.IsValid)
			{
				success = false;
				error = firstSymbol.Label;
			}
			else
			{
				code = firstSymbol.Id;
				if (code == GetClearCode())
				{
					ResetCodeSize();
					// The table holds codes only up to 4096, so its size is 4096 minus the first
					// free code. Later clear codes reuse the table and only reset the index.
					entries = new RecordHeader2[4096 - GetFirstFreeCode()];
					nextEntryIndex = 0;
					previousCode = -1;
					firstPhraseCode = 1 << GetMinimumCodeSize();
				}
				else if (code == GetEndCode())
				{
					// An immediate end code leaves nothing to decode, so the call returns zero
					// bytes as a success.
					maxOutputLength = 0;
				}
				else
				{
					success = false;
					error = StringTable.DecodeString(2109576554);
				}
			}
			isFirstCall = false;
		}
		else
		{
			// Later calls first write the part of the previous call's phrase that did not fit.
			FlushPending(output, ref bytesWritten, maxOutputLength);
		}
		if (success)
		{
			while (bytesWritten < maxOutputLength)
			{
				if (nextEntryIndex >= GetCodeLimit())
				{
					IncreaseCodeSize();
				}
				TaggedValue symbol = ReadSymbol();
				if (!symbol.IsValid)
				{
					success = false;
					error = symbol.Label;
					break;
				}
				code = symbol.Id;
				if (code == GetClearCode())
				{
					ResetCodeSize();
					previousCode = -1;
					nextEntryIndex = 0;
					continue;
				}
				if (code == GetEndCode())
				{
					break;
				}
				if (code < GetClearCode())
				{
					byte literal = (byte)code;
					output[bytesWritten++] = literal;
					// previousCode holds either a literal byte below firstPhraseCode or
					// firstPhraseCode plus an entry index; AddEntry extends that phrase with the
					// new byte.
					AddEntry(literal, entries, ref nextEntryIndex, previousCode, firstPhraseCode);
					previousCode = code;
					continue;
				}
				int phrase = code - GetFirstFreeCode();
				if (phrase < nextEntryIndex)
				{
					byte firstByte = WritePhrase(phrase, output, ref bytesWritten, maxOutputLength);
					AddEntry(firstByte, entries, ref nextEntryIndex, previousCode, firstPhraseCode);
				}
				else
				{
					phrase = nextEntryIndex;
					if (previousCode >= firstPhraseCode)
					{
						RecordHeader2 previousEntry = entries[previousCode - firstPhraseCode];
						AddEntry(previousEntry.Flags, entries, ref nextEntryIndex, previousCode, firstPhraseCode);
					}
					else if (previousCode >= 0)
					{
						AddEntry((byte)previousCode, entries, ref nextEntryIndex, previousCode, firstPhraseCode);
					}
					else
					{
						success = false;
						error = StringTable.DecodeString(2109576413);
						break;
					}
					WritePhrase(nextEntryIndex - 1, output, ref bytesWritten, maxOutputLength);
				}
				previousCode = firstPhraseCode + phrase;
			}
		}
		TaggedValue result;
		result.IsValid = success;
		result.Id = bytesWritten;
		result.Label = error;
		return result;
	}
	private static void AddEntry(byte symbol, RecordHeader2[] dictionaryEntries, ref int nextAvailableEntryIndex, int phrase, int nextAvailablePhraseIndex)
	{
		// Once the table is full it stops growing without error, and codes already in it still
		// decode.
		if (nextAvailableEntryIndex >= dictionaryEntries.Length)
		{
			return;
		}
		if (phrase >= nextAvailablePhraseIndex)
		{
			int entryIndex = phrase - nextAvailablePhraseIndex;
			RecordHeader2 parent = dictionaryEntries[entryIndex];
			RecordHeader2 entry = default(RecordHeader2);
			entry.Kind = symbol;
			entry.Length = parent.Length + 1;
			// Offset is the step back to the parent, so entry 7 built on entry 3 stores 4. A root
			// stores nextIndex+literal+1, so stepping back from it always goes negative and ends
			// the walk.
			entry.Offset = nextAvailableEntryIndex - entryIndex;
			entry.Flags = parent.Flags;
			dictionaryEntries[nextAvailableEntryIndex++] = entry;
		}
		else if (phrase >= 0)
		{
			RecordHeader2 entry = default(RecordHeader2);
			entry.Kind = symbol;
			entry.Offset = nextAvailableEntryIndex + phrase + 1;
			entry.Length = 1;
			entry.Flags = (byte)phrase;
			dictionaryEntries[nextAvailableEntryIndex++] = entry;
		}
	}
	private void FlushPending(IList<byte> output, ref int bytesOutput, int maxOutputLength)
	{
		if (pendingLength <= 0)
		{
			return;
		}
		RecordHeader2[] array = entries;
		RecordHeader2 entry = array[pendingPhrase];
		int remaining = 0;
		int index = pendingPhrase;
		// If the leftover still exceeds maxOutputLength, the walk skips its trailing bytes and
		// keeps their count in remaining: 5 pending bytes with room for 3 write the first 3 now
		// and the last 2 on the next call.
		while (pendingLength > maxOutputLength)
		{
			pendingLength--;
			index -= entry.Offset;
			remaining++;
			if (index < 0)
			{
				break;
			}
			entry = array[index];
		}
		bytesOutput = pendingLength - 1;
		while (bytesOutput >= 0)
		{
			output[bytesOutput--] = entry.Kind;
			index -= entry.Offset;
			if (index < 0)
			{
				break;
			}
			entry = array[index];
		}
		bytesOutput = pendingLength;
		pendingLength = remaining;
	}
	private byte WritePhrase(int phrase, IList<byte> output, ref int outputOffset, int maxOutputLength)
	{
		RecordHeader2 entry = entries[phrase];
		// position is the output index of the phrase's last byte. Bytes are written backwards from
		// there, and the first byte comes from Flags.
		int position = outputOffset + entry.Length;
		int written = entry.Length + 1;
		if (position >= maxOutputLength)
		{
			// With outputOffset 6, a five-byte phrase (Length 4) and maxOutputLength 8, position
			// is 10, so 3 bytes are pending and 2 are written now.
			pendingLength = position - maxOutputLength + 1;
			written -= pendingLength;
			pendingPhrase = phrase;
			while (position >= maxOutputLength)
			{
				position--;
				phrase -= entry.Offset;
				if (phrase < 0)
				{
					break;
				}
				entry = entries[phrase];
			}
		}
		else
		{
			pendingLength = 0;
			output[position--] = entry.Kind;
			phrase -= entry.Offset;
		}
		while (phrase >= 0)
		{
			entry = entries[phrase];
			output[position--] = entry.Kind;
			phrase -= entry.Offset;
		}
		output[outputOffset] = entry.Flags;
		outputOffset += written;
		return entry.Flags;
	}
}
