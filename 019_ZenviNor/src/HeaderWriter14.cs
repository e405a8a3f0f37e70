/*
 * Writes a fixed-layout header record from the image's header properties and the dimension data's
 * level and width. Close emits fixed bytes, repeated level and width values, zero and one
 * placeholders, the creation and modification dates and the handle seed, in an order that must not
 * change.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class HeaderWriter14 : CadObjectWriter
{
	private readonly EldeTix image;

	private readonly DimensionData data;

	public HeaderWriter14(BitWriter5 writer, EldeTix image, DimensionData data)
		: base(data)
	{
		SetBuffer(writer);
		this.image = image;
		this.data = data;
	}

	public override void Close()
	{
		// An exception ends the output where it occurred and is not passed on to the caller.
		try
		{
			WriteByte(255);
			WriteByte(119);
			WriteByte(1);
			WriteShortFlagged((short)data.GetLevel());
			WriteSizedValue(data.GetWidth());
			WriteInt64(1L);
			WriteInt64(-1L);
			WriteShortFlagged(1);
			WriteShortFlagged(0);
			WriteInt64(0L);
			WriteShortFlagged((short)data.GetLevel());
			WriteSizedValue(data.GetWidth());
			WriteShortFlagged((short)data.GetLevel());
			WriteSizedValue(data.GetWidth());
			WriteShortFlagged(0);
			WriteShortFlagged(0);
			WriteShortFlagged(0);
			WriteShortFlagged(0);
			WriteShortFlagged(0);
			WriteShortFlagged(1);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteJulianDate(image.Header.PropertiesSummaryInfoWrapper.CreateDateTime);
			WriteJulianDate(image.Header.PropertiesSummaryInfoWrapper.ModifiedDateTime);
			WriteInt64(GetHandleSeed());
			WriteInt64(0L);
			WriteShortFlagged(0);
			WriteShortFlagged(1);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(1L);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(0L);
			WriteInt64(0L);
		}
		catch
		{
		}
	}

	private void WriteSizedValue(int value)
	{
		// When the data label equals the resource string, the value goes out as Int64; otherwise
		// it is cast to short, which truncates values outside that range.
		if (data.GetLabel() == ResourceStrings2.GetString(-923302362))
		{
			WriteInt64(value);
			return;
		}
		WriteShortFlagged((short)value);
	}

	private void WriteJulianDate(DateTime value)
	{
		TimeSpan timeOfDay = value.TimeOfDay;
		long num = (int)timeOfDay.TotalMilliseconds;
		// Subtracting the time of day leaves midnight. For 2000-01-01 12:00 this gives 43200000 ms
		// and OA date 36526, so the day number written is 2451545.
		int num2 = (int)value.AddMilliseconds(-num).ToOADate() + 2415019;
		WriteInt32(num2);
		WriteInt32((int)num);
	}

	private long GetHandleSeed()
	{
		// Parses the first HANDSEED value as hex, so "2F" gives 47; a missing or malformed value
		// throws inside the try in Close.
		return Convert.ToInt64(((CadStringParameter)image.Header.HeaderProperties[CadHeaderAttribute.HANDSEED][0]).Value, 16);
	}
}
