using System;

/// <summary>
/// Holds three settings whose defaults are enabled, buffer size 220 and retry count 0.
/// </summary>
internal sealed class ThrottleSettings
{
	private int retryCount;

	private bool isEnabled = true;

	private int bufferSize = 220;

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public int GetBufferSize()
	{
		return bufferSize;
	}

	public void SetBufferSize(int value)
	{
		// Zero is rejected here, unlike retry count, which accepts 0. A rejected value leaves the
		// previous setting in place.
		if (value <= 0)
		{
			throw new ArgumentOutOfRangeException("value");
		}
		bufferSize = value;
	}

	public int GetRetryCount()
	{
		return retryCount;
	}

	public void SetRetryCount(int value)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException("value");
		}
		retryCount = value;
	}
}
