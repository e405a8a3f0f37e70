/*
 * Turns a WMF record's Size, counted in 16-bit words, into bytes; a null record throws
 * ArgumentNullException.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal static class RecordHelpers
{
	public static long GetSizeInBytes(WmfRecord record)
	{
		if (record == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312921160));
		}
		return (long)record.Size * 2L;
	}
}
