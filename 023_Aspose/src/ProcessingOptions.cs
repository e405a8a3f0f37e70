/*
 * Holds mutable processing settings whose defaults are set in the constructor; CreateDefault only
 * returns a fresh instance.
 */
using System;

internal sealed class ProcessingOptions
{
	private readonly int version;

	private int count;

	private double ratio;

	private int limit;

	private int maxValue;

	private int timeoutMs;

	private int channelCount;

	private int bitDepth;

	private bool isEnabled;

	public int Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
		}
	}

	public double Ratio
	{
		get
		{
			return ratio;
		}
		set
		{
			ratio = value;
		}
	}

	public int Limit
	{
		get
		{
			return limit;
		}
		set
		{
			limit = value;
		}
	}

	/// <summary>
	/// Version is readonly and fixed at 1 by the constructor. MaxValue and TimeoutMs have private
	/// setters, so only the constructor sets them, to 255 and 60.
	/// </summary>
	public int Version => version;

	public int MaxValue
	{
		get
		{
			return maxValue;
		}
		private set
		{
			maxValue = value;
		}
	}

	public int TimeoutMs
	{
		get
		{
			return timeoutMs;
		}
		private set
		{
			timeoutMs = value;
		}
	}

	/// <summary>
	/// Truncates Count times Ratio toward zero: the defaults give 1000, and a Ratio of 0.3337 gives
	/// 333.
	/// </summary>
	public int ScaledCount => (int)((double)Count * Ratio);

	internal int ChannelCount
	{
		get
		{
			return channelCount;
		}
		set
		{
			channelCount = value;
		}
	}

	internal int BitDepth
	{
		get
		{
			return bitDepth;
		}
		set
		{
			bitDepth = value;
		}
	}

	internal bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
		}
	}

	public ProcessingOptions()
	{
		ChannelCount = 3;
		MaxValue = 255;
		Count = 1000;
		Limit = 100;
		version = 1;
		IsEnabled = false;
		TimeoutMs = 60;
		Ratio = 1.0;
		BitDepth = 12;
	}

	public static ProcessingOptions CreateDefault()
	{
		return new ProcessingOptions();
	}
}
