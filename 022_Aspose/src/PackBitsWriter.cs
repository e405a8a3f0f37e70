/*
 * Run-length encodes the bytes of each Write call with a four-state machine. Literal groups and
 * repeated-byte runs go to WritePacket, each capped at 128 bytes, and a trailing 128 byte follows.
 * From the second byte on, each step compares the current byte with the one before it.
 */
using System;
using System.IO;

internal sealed partial class PackBitsWriter : StreamWriterBase
{
	internal PackBitsWriter(Stream stream)
		: base(stream)
	{
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		byte[] literal = new byte[128];
		int length = 0;
		int current = 0;
		int previous = 0;
		// In Pending and Literal, the byte at the current index is held but not yet stored; in
		// Repeat, length counts the run including that byte.
		RunState state = RunState.Initial;
		for (int i = 0; i < count; i++)
		{
			int index = offset + i;
			if (state != RunState.Initial)
			{
				current = buffer[index];
				previous = buffer[index - 1];
			}
			switch (state)
			{
			case RunState.Initial:
				current = buffer[index];
				state = RunState.Pending;
				length = 0;
				break;
			case RunState.Pending:
				// Trace for A A B: the first A starts Pending, the second A opens a run of 2, B
				// flushes that run and becomes pending, and the end of the call writes B as a
				// one-byte literal.
				if (current == previous)
				{
					state = RunState.Repeat;
					length = 2;
				}
				else
				{
					state = RunState.Literal;
					literal[0] = (byte)previous;
					length = 1;
				}
				break;
			case RunState.Literal:
				// A repeat ends the literal: the group is flushed without previous, which becomes
				// the first byte of a new run of 2.
				if (current == previous)
				{
					WritePacket(literal, length);
					state = RunState.Repeat;
					length = 2;
				}
				else
				{
					literal[length] = (byte)previous;
					length++;
					if (length == 128)
					{
						WritePacket(literal, length);
						state = RunState.Pending;
						length = 0;
					}
				}
				break;
			case RunState.Repeat:
				if (current != previous)
				{
					WritePacket(previous, length);
					state = RunState.Pending;
					length = 0;
				}
				else
				{
					length++;
					if (length == 128)
					{
						// A full run of 128 is flushed, and the next byte starts over as if it
						// were the first.
						WritePacket(current, length);
						state = RunState.Initial;
					}
				}
				break;
			default:
				throw new InvalidOperationException(StringTable.DecodeString(2109723802));
			}
		}
		// Flushes whatever is left: the held byte is appended to any literal group, and an open
		// run is written with its count.
		switch (state)
		{
		case RunState.Initial:
			break;
		case RunState.Pending:
		case RunState.Literal:
			literal[length] = (byte)current;
			length++;
			WritePacket(literal, length);
			break;
		case RunState.Repeat:
			WritePacket(current, length);
			break;
		default:
			throw new InvalidOperationException(StringTable.DecodeString(2109723802));
		}
		// A final marker byte of 128 is written after every call, including one with zero count.
		InnerStream.WriteByte(128);
	}
}
