/*
 * Writes the header's summary properties in a fixed order. The order is eight strings, the editing
 * time, the create and modified dates, then a count followed by that many custom key/value pairs.
 * Strings are written in a code page taken from the stream's style when the writer is built, and
 * SetCodePage can replace it later.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.SummaryInfo;

internal class SummaryInfoWriter : CadObjectWriter
{
	protected SummaryInfoData SummaryInfo;

	protected CadHeader Header;

	private CodePages codePage;

	public CodePages GetCodePage()
	{
		return codePage;
	}

	public void SetCodePage(CodePages value)
	{
		codePage = value;
	}

	public override void Close()
	{
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.Title);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.Subject);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.Author);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.Keywords);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.Comments);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.LastSavedBy);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.RevisionNumber);
		WriteStringValue(Header.PropertiesSummaryInfoWrapper.HyperlinkBase);
		WriteTimeSpan(Header.PropertiesSummaryInfoWrapper.EditingTime);
		WriteDateTime(Header.PropertiesSummaryInfoWrapper.CreateDateTime);
		WriteDateTime(Header.PropertiesSummaryInfoWrapper.ModifiedDateTime);
		// The count is cast to short and written before the pairs so a reader knows how many pairs
		// follow.
		WriteShortFlagged((short)Header.GetCustomProperties().Count);
		foreach (KeyValuePair<string, string> item in Header.GetCustomProperties())
		{
			WriteStringValue(item.Key);
			WriteStringValue(item.Value);
		}
	}

	protected virtual void WriteStringValue(string value)
	{
		// Null is written as an empty string, and the text is encoded with the current code page.
		WriteTextRaw(GetCodePage(), value ?? string.Empty, true);
	}

	protected virtual void WriteTimeSpan(TimeSpan value)
	{
		// The span is split into whole days and the remaining milliseconds; 1 day 2 hours is
		// written as 1 and 7,200,000.
		int days = value.Days;
		TimeSpan timeSpan = value - TimeSpan.FromDays(days);
		int value2 = (int)timeSpan.TotalMilliseconds;
		WriteInt32(days);
		WriteInt32(value2);
	}

	protected virtual void WriteDateTime(DateTime value)
	{
		TimeSpan timeOfDay = value.TimeOfDay;
		// The date is split into a day number and milliseconds since midnight; 12:30 gives
		// 45,000,000.
		int num = (int)timeOfDay.TotalMilliseconds;
		DateTime value2 = value.AddMilliseconds(-num);
		// Taking off the time of day leaves a whole OLE date, so the cast drops nothing;
		// 2000-01-01 has OADate 36526 and is written as 2451545.
		int value3 = (int)value2.ToOADate() + 2415019;
		WriteInt32(value3);
		WriteInt32(num);
	}

	/// <summary>
	/// The constructor sets the output buffer, keeps the header and its summary info, and takes the
	/// code page from the stream's style.
	/// </summary>
	public SummaryInfoWriter(BitWriter5 objs, EldeTix cad, DimensionData stream)
		: base(stream)
	{
		SetBuffer(objs);
		SummaryInfo = cad.Header.SummaryInfo;
		Header = cad.Header;
		SetCodePage(stream.GetStyle().GetCodePage());
	}
}
