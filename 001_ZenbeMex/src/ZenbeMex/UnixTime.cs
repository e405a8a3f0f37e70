/*
 * Converts between DateTime and milliseconds since the Unix epoch, rejecting values before the
 * epoch or past DateTime.MaxValue. It also rounds DateTime values down to coarser tick boundaries.
 */
using System;

namespace ZenbeMex
{
    internal static class UnixTime
    {
        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly long MaxUnixEpochMilliseconds;
        public static readonly long MinUnixEpochMilliseconds = 0;
        /// <summary>
        /// Field initializers run before this body, so UnixEpoch is already set. Integer division
        /// makes the bound 253402300799999 ms.
        /// </summary>
        static UnixTime()
        {
            var result = (DateTime.MaxValue.Ticks - UnixEpoch.Ticks) / TimeSpan.TicksPerMillisecond;
            MaxUnixEpochMilliseconds = result;
        }

        public static long ToUnixMilliseconds(DateTime value)
        {
            // Unspecified-kind values are treated as local time. Division truncates, so 1.2345678
            // s after the epoch gives 1234.
            var value2 = value.ToUniversalTime();
            if (value2.CompareTo(UnixEpoch) < 0)
                throw new ArgumentOutOfRangeException(YFP.O(-744886375), YFP.O(-744886388));
            return (value2.Ticks - UnixEpoch.Ticks) / TimeSpan.TicksPerMillisecond;
        }
        public static DateTime FromUnixMilliseconds(long value)
        {
            // The range check keeps value * 10000 plus the epoch ticks within
            // DateTime.MaxValue.Ticks, so neither the arithmetic nor the constructor can overflow.
            if (value < MinUnixEpochMilliseconds || value > MaxUnixEpochMilliseconds)
                throw new ArgumentOutOfRangeException(YFP.O(-744886435));
            return new DateTime(value * TimeSpan.TicksPerMillisecond + UnixEpoch.Ticks, DateTimeKind.Utc);
        }

        public static long UtcNowToUnixMilliseconds()
        {
            return ToUnixMilliseconds(DateTime.UtcNow);
        }
        /// <summary>
        /// A tick is 100 ns, so 100000 ticks is 10 ms, 1000000 is 100 ms, 10000 is 1 ms and
        /// 10000000 is 1 s. AddTicks keeps the Kind.
        /// </summary>
        public static DateTime TruncateToTenMilliseconds(DateTime value) =>
            value.AddTicks(-(value.Ticks % 100000));
        public static DateTime TruncateToHundredMilliseconds(DateTime value) =>
            value.AddTicks(-(value.Ticks % 1000000));
        public static DateTime TruncateToMilliseconds(DateTime value) =>
            value.AddTicks(-(value.Ticks % 10000));
        public static DateTime TruncateToSeconds(DateTime value) =>
            value.AddTicks(-(value.Ticks % 10000000));
    }
}
