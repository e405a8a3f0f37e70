/*
 * Assembly attribute carrying a build date, given either as a yyyy.MM.dd string or as year, month
 * and day numbers.
 */
using System;
using System.Diagnostics;
using System.Globalization;

[AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
internal sealed class BuildDateAttribute : Attribute
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private DateTime date;
public BuildDateAttribute(string value)
{
DateTime parsed = DateTime.MaxValue;
DateTime.TryParseExact(value, "yyyy.MM.dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out parsed);
SetDate(parsed);
}
public BuildDateAttribute(int year, int month, int day)
{
try
{
SetDate(new DateTime(year, month, day));
}
catch (ArgumentException)
{
SetDate(DateTime.MaxValue);
}
}
public DateTime GetDate()
{
return date;
}
private void SetDate(DateTime value)
{
date = value;
}
}
