/*
 * Runs one step of a queued scan that moves through the decoder's data one byte at a time from a
 * start offset. Each call queues a TerminalStep and decodes the byte at its offset. It then queues
 * a LookupTableParser or another ScanStep at offset + 1, chosen by the decoder's message.
 */
using System;
using System.Text;

internal sealed class ScanStep : IReadinessCheck
{
	private int offset;
	private IBinaryStringParser source;

	private IStreamDecoder cursor;

	internal ScanStep(IStreamDecoder cursor, IBinaryStringParser source, int offset)
	{
		SetCursor(cursor);
		SetSource(source);
		SetOffset(offset);
	}

	internal int Offset()
	{
		return offset;
	}

	private void SetOffset(int value)
	{
		offset = value;
	}

	internal IBinaryStringParser Source()
	{
		return source;
	}

	private void SetSource(IBinaryStringParser value)
	{
		source = value;
	}

	internal IStreamDecoder Cursor()
	{
		return cursor;
	}

	private void SetCursor(IStreamDecoder value)
	{
		cursor = value;
	}

	public bool IsReady()
	{
		return false;
	}

	public bool TryProcess(ContentProcessor fileImpl, out string errorMessage)
	{
		errorMessage = string.Empty;
		if (fileImpl == null)
		{
			return false;
		}

		// The TerminalStep is queued before any check, so it is queued even when this step then
		// fails.
		fileImpl.Enqueue(new TerminalStep(Cursor(), Source()));

		if (Cursor() == null)
		{
			return false;
		}

		if (Source() == null)
		{
			return false;
		}

		if (!Cursor().TryReadLength(out var dataLength))
		{
			return false;
		}

		// Data of five bytes or fewer is rejected.
		if (dataLength <= 5)
		{
			return false;
		}

		if (dataLength < Offset())
		{
			return false;
		}

		// Landing exactly on the end succeeds with nothing more queued; for example, offset 12
		// with length 12 stops here.
		if (dataLength == Offset())
		{
			return true;
		}

		var firstByteOffset = Offset();
		byte[] followingBytes;
		if (Cursor().ReadAt(firstByteOffset, 1, out followingBytes) == -1)
		{
			return false;
		}

		if (!Source().TryDecode(followingBytes, out errorMessage))
		{
			return false;
		}

		// The decoder's lowercased message picks the next step type rather than signalling
		// failure.
		if (errorMessage.ToLower() == ResourceStrings2.GetString(-923399063))
		{
			fileImpl.Enqueue(new LookupTableParser(Cursor(), Source(), Offset() + 1));
		}
		else
		{
			fileImpl.Enqueue(new ScanStep(Cursor(), Source(), Offset() + 1));
		}

		return true;
	}
}
