using System;

/// <summary>
/// Tracks a time allowance that is used up as time passes.
/// </summary>
internal sealed class RateLimiter
{
	internal RateLimiter(long allowance)
		: this(allowance, UnixTime.NowUnixMilliseconds())
	{
	}

	internal RateLimiter(long allowance, long now)
	{
		this.period = Math.Max(0, allowance);
		this.time = Math.Max(0, now);
	}

	/// <summary>
	/// Returns the allowance that remains at the specified time.
	/// </summary>
	internal long Consume(long now)
	{
		lock (this)
		{
			if (time > now)
			{
				time = now;
				return this.period;
			}

			long elapsed = now - this.time;
			long result = this.period - elapsed;
			if (result <= 0)
			{
				this.period = 0;
				return 0;
			}
			return result;
		}
	}

	/// <summary>
	/// Limits the requested count by the allowance of the limiter.
	/// </summary>
	internal static int GetLimitedCount(int count, RateLimiter limiter, long now)
	{
		if (count < 0)
			return -1;

		int result = GetAllowance(limiter, now);
		if (result < 0)
			return -1;
		if (count == 0)
			return result;
		if (result == 0)
			return count;

		return Math.Min(count, result);
	}

	/// <summary>
	/// Creates a limiter that starts at the current time.
	/// </summary>
	internal static RateLimiter Create(int limit)
	{
		return CreateWithWindow(limit, UnixTime.NowUnixMilliseconds());
	}

	/// <summary>
	/// Creates a limiter with the specified allowance, or null when the allowance is zero.
	/// </summary>
	internal static RateLimiter CreateWithWindow(int limit, long now)
	{
		if (limit < 0)
			throw new ArgumentException("Content export's speed limit actually means throttling limit and must be non-negative.", "limit_in_bytes_per_second");
		return limit > 0 ? new RateLimiter((long)limit, now) : null;
	}

	/// <summary>
	/// Returns the remaining allowance at the specified time.
	/// </summary>
	internal static int GetAllowance(RateLimiter limiter, long now)
	{
		if (limiter == null)
			return 0;

		long size = limiter.Consume(now);

		if (size < 1)
			return -1;

		return size > Int32.MaxValue ? int.MaxValue : (int)size;
	}

	/// <summary>
	/// Returns true if the limiter has no allowance left at the current time.
	/// </summary>
	internal static bool IsExhausted(RateLimiter limiter)
	{
		return IsExhaustedAt(limiter, UnixTime.NowUnixMilliseconds());
	}

	/// <summary>
	/// Returns true if the limiter has no allowance left at the specified time.
	/// </summary>
	internal static bool IsExhaustedAt(RateLimiter limiter, long now)
	{
		return limiter != null && limiter.Consume(now) < 1;
	}

	private long period;
	private long time;
}
