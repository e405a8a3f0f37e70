/*
 * Packs a DateTime into a 32-bit integer and back, and reads or writes that integer on binary
 * streams; minute sits in bits 0–5, hour 6–10, day 11–15, month 16–19, years since 1900 in 20–28,
 * and day of week in 29–31, which is written but ignored on read.
 */
using System;
using System.IO;

internal sealed class DttmConverter
{
    public DttmConverter()
    {
    }

    internal static DateTime FromDttm(int dttm)
    {
        if (dttm == 0) return DateTime.MinValue;

        int minute = dttm & 63;
        int hour = (dttm & 1984) >> 6;
        int day = (dttm & 63488) >> 11;
        int month = (dttm & 983040) >> 16;
        return YE.n(((dttm & 535822336) >> 20) + 1900, month, day, hour, minute, 0, 0);
    }

    internal static int ToDttm(DateTime date)
    {
        // Earlier years cannot be stored as an offset, so they pack to 0, which reads back as
        // DateTime.MinValue.
        if (date.Year < 1900) return 0;

        return 0 | date.Minute | date.Hour << 6 | date.Day << 11 | date.Month << 16 | date.Year - 1900 << 20 | (int)date.DayOfWeek << 29;
    }

    internal static DateTime Read(BinaryReader reader)
    {
        return DttmConverter.FromDttm(reader.ReadInt32());
    }

    internal static void Write(DateTime date, BinaryWriter writer)
    {
        writer.Write(DttmConverter.ToDttm(date));
    }

    internal static void WriteLocal(DateTime date, BinaryWriter writer)
    {
        if (date == DateTime.MinValue)
        {
            Write(DateTime.MinValue, writer);
            return;
        }
        Write(date.ToLocalTime(), writer);
    }
}
