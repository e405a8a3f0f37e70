/*
 * Reads objects whose strings are kept in a separate buffer ahead of the owner handle. LoadStrings
 * fills that buffer before the base body is read, and ReadText then hands out its strings one
 * after another through a running index.
 */
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.Enums;
using System;

/// <summary>
/// String table reader for R13+ format.
/// </summary>
internal class StringTableReader : ScaledPreview
{
	public override void ReadBody()
	{
		LoadStrings();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		int num = GetColorIndex();
		// Returns the string at the current index and moves the index on by one, so the strings
		// must be read in their stored order.
		string result = GetColor()[GetColorIndex()];
		SetColorIndex(num + 1);
		return result;
	}

	internal override void WriteText(string value)
	{
		WriteString(value);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}

	/// <summary>
	/// Loads the string data stored before the owner handle.
	/// </summary>
	private void LoadStrings()
	{
		SetColor(new CompressedDataBuffer());
		SetColorIndex(0);
		long num = GetOwnerHandle() - 1;
		// The buffer is opened only when the stream test at the position before the owner handle
		// is true; otherwise it stays empty.
		if (GetStream()[num])
		{
			GetColor().Open(GetStream(), num, GetEncoding());
			GetColor().ReadStrings();
		}
	}
}
