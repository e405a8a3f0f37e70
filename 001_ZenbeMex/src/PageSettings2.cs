/*
 * Holds three settings with defaults of visible, a maximum height of 220 and a minimum width of 0;
 * setters throw ArgumentOutOfRangeException unless the height is positive and the width
 * non-negative.
 */
using System;

internal sealed class PageSettings2
{
	public PageSettings2()
	{
	}
	public bool GetIsVisible()
	{
		return this.isVisible;
	}
	public void SetIsVisible(bool value)
	{
		this.isVisible = value;
	}
	public int GetMaximumHeight()
	{
		return this.maximumHeight;
	}
	public void SetMaximumHeight(int value)
	{
		if (value <= 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1247094145));
		}
		this.maximumHeight = value;
	}
	public int GetMinimumWidth()
	{
		return this.minimumWidth;
	}
	public void SetMinimumWidth(int value)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1247094142));
		}
		this.minimumWidth = value;
	}
	private int minimumWidth;
	private bool isVisible = true;
	private int maximumHeight = 220;
}
