/*
 * Wraps a time value that is held as either a DateTimeValue or an Asn1GeneralizedTime, and reads
 * its string or DateTime form by checking which of the two it holds. Built from a DateTime, it
 * picks the form from the year. Built from an object, it accepts only those two types.
 */
using System;
using System.Globalization;

internal sealed class Asn1Time2 : AsnEncodable, IAsn1Choice
{
	private readonly PdfObject time;
	public Asn1Time2(PdfObject time)
	{
		// Any other PdfObject is rejected here, so GetTime and GetDate can cast to one of the two
		// types without checking again.
		if (!(time is DateTimeValue) && !(time is Asn1GeneralizedTime))
		{
			throw new ArgumentException("unknown object passed to Time");
		}
		this.time = time;
	}
	public Asn1Time2(DateTime date)
	{
		// For example, 2024-03-01 12:00:00 becomes "20240301120000Z". Its year of 2024 is inside
		// 1950–2049, so DateTimeValue gets "240301120000Z", the two-digit-year form. A year such
		// as 2050 keeps the full string as a generalized time.
		string text = date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "Z";
		int year = int.Parse(text.Substring(0, 4));
		if (year < 1950 || year > 2049)
		{
			time = new Asn1GeneralizedTime(text);
		}
		else
		{
			time = new DateTimeValue(text.Substring(2));
		}
	}
	public static Asn1Time2 GetInstance(Asn1TaggedObject taggedObject, bool isExplicit)
	{
		return GetInstance(taggedObject.GetBaseObject());
	}
	public static Asn1Time2 GetInstance(object obj)
	{
		// A null input returns null, and an existing Asn1Time2 is returned as it is, not copied.
		if (obj == null || obj is Asn1Time2)
		{
			return (Asn1Time2)obj;
		}
		if (obj is DateTimeValue)
		{
			return new Asn1Time2((PdfObject)(DateTimeValue)obj);
		}
		if (obj is Asn1GeneralizedTime)
		{
			return new Asn1Time2((PdfObject)(Asn1GeneralizedTime)obj);
		}
		throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}
	public string GetTime()
	{
		if (time is DateTimeValue)
		{
			return ((DateTimeValue)(object)time).GetTimeString();
		}
		return ((Asn1GeneralizedTime)(object)time).GetTimeString();
	}
	public DateTime GetDate()
	{
		try
		{
			if (time is DateTimeValue)
			{
				return ((DateTimeValue)(object)time).ToDateTime();
			}
			return ((Asn1GeneralizedTime)(object)time).ToDateTime();
		}
		catch (FormatException ex)
		{
			throw new InvalidOperationException("invalid date string: " + ex.Message);
		}
	}
	public override PdfObject GetContent()
	{
		PdfObject result = time;
		return result;
	}
}
