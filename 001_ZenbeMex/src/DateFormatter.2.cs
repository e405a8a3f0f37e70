/*
 * Packs a DateTime into one int and back: minute in bits 0–5, hour 6–10, day 11–15, month 16–19,
 * years since 1900 from bit 20, plus the day of week at bit 29 on packing, which Unpack masks
 * away. Zero stands for DateTime.MinValue both ways, and WriteLocal converts other values to local
 * time first.
 */
using System;
using System.IO;

internal sealed class DateFormatter
{
    internal static DateTime Unpack(int value)
    {
        if (value == 0)
        {
            return DateTime.MinValue;
        }
        int minute = value & 0x3F;
        int hour = (value & 0x7C0) >> 6;
        int day = (value & 0xF800) >> 11;
        int month = (value & 0xF0000) >> 16;
        return DateHelper.Create(((value & 0x1FF00000) >> 20) + 1900, month, day, hour, minute, 0, 0);
    }

    internal static int Pack(DateTime value)
    {
        // Years before 1900 cannot be stored and pack to 0, which Unpack reads back as
        // DateTime.MinValue; seconds are dropped. Hour 14 and minute 30 give 14 << 6 | 30 = 926 in
        // the low bits.
        if (value.Year - 1900 < 0)
        {
            return 0;
        }
        int minute = value.Minute;
        int hour = value.Hour;
        int num = hour << 6;
        int day = value.Day;
        int num2 = day << 11;
        int month = value.Month;
        int num3 = month << 16;
        int year = value.Year;
        int num4 = year - 1900;
        int num5 = num4 << 20;
        int num6 = (int)value.DayOfWeek << 29;
        return 0 | minute | num | num2 | num3 | num5 | num6;
    }

    internal static DateTime Read(BinaryReader reader)
    {
        return Unpack(reader.ReadInt32());
    }

    internal static void Write(DateTime value, BinaryWriter writer)
    {
        writer.Write(Pack(value));
    }

    internal static void WriteLocal(DateTime value, BinaryWriter writer)
    {
        if (value == DateTime.MinValue)
        {
            Write(DateTime.MinValue, writer);
        }
        else
        {
            Write(value.ToLocalTime(), writer);
        }
    }
}
