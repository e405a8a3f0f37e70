/*
 * Base for TIFF readers. It keeps the strip decoder, the directory cursor, some flags, and the
 * recovery mode and background ARGB color taken from LoadOptions. ReportError handles a decoding
 * error according to the recovery mode fixed at construction.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using System;

internal abstract class TiffReaderBase
{
	protected readonly TiffStripDecoder stripDecoder;

	private readonly DataRecoveryMode dataRecoveryMode;

	private readonly int backgroundColor;

	private bool valid;

	private Group3Options group3Options;

	private ChangeCursor directory;

	private bool isIfdLoaded = true;

	protected TiffReaderBase(TiffStripDecoder source, ChangeCursor target, LoadOptions options)
	{
		stripDecoder = source;
		SetDirectory(target);
		// With null options, the recovery mode and background color keep their default values.
		if (options != null)
		{
			dataRecoveryMode = options.DataRecoveryMode;
			backgroundColor = options.DataBackgroundColor.ToArgb();
		}
	}

	public bool GetValid()
	{
		return valid;
	}

	public void SetValid(bool value)
	{
		valid = value;
	}

	public bool GetIsIfdLoaded()
	{
		return isIfdLoaded;
	}

	public void SetIsIfdLoaded(bool value)
	{
		isIfdLoaded = value;
	}

	public Group3Options GetGroup3Options()
	{
		return group3Options;
	}

	public void SetGroup3Options(Group3Options value)
	{
		group3Options = value;
	}

	protected ChangeCursor GetDirectory()
	{
		return directory;
	}

	private void SetDirectory(ChangeCursor value)
	{
		directory = value;
	}

	public virtual void UpdateDirectory(ChangeCursor target)
	{
		SetDirectory(target);
	}

	public void ReadStrip(int position)
	{
		stripDecoder.SetStripIndexChecked(position);
	}

	protected void ReportError(string description)
	{
		HandleRecoveryError(dataRecoveryMode, description);
	}

	protected void HandleRecoveryError(DataRecoveryMode mode, string description)
	{
		switch (mode)
		{
		case DataRecoveryMode.MaximalRecover:
		{
			// Passes one more than the value __nd099a0d4f15d72d6c09bd8c9 returns, together with
			// the background color, to __n65c3ae6a849515bacc6a4298.
			int num = GetDirectory().__nd099a0d4f15d72d6c09bd8c9() + 1;
			GetDirectory().__n65c3ae6a849515bacc6a4298(num, backgroundColor);
			break;
		}
		case DataRecoveryMode.ConsistentRecover:
		{
			// Passes the code LookupCode gives for that value, instead of the value plus one.
			int num2 = stripDecoder.LookupCode(GetDirectory().__nd099a0d4f15d72d6c09bd8c9());
			GetDirectory().__n65c3ae6a849515bacc6a4298(num2, backgroundColor);
			break;
		}
		case DataRecoveryMode.None:
			// With no recovery, the error becomes a TiffImageException carrying the strip index
			// and the description. Any other mode raises an ArgumentException.
			throw new TiffImageException(StringDecoder.DecodeString(312879296) + stripDecoder.StripIndex.ToString() + StringDecoder.DecodeString(312879335) + description);
		default:
			throw new ArgumentException(StringDecoder.DecodeString(312879349));
		}
	}
}
