using System;
using ZenviNor;

/// <summary>
/// Pen settings backed by a fill style
/// </summary>
[StringValue]
internal sealed class ColorStyle : IPenSettings
{
	private readonly FillStyle paperMargins;

	/// <summary>
	/// Initializes a new instance of the <see cref="ColorStyle"/> class.
	/// </summary>
	public ColorStyle()
	{
		this.paperMargins = new FillStyle();
		this.paperMargins.SetDashStyle(50);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ColorStyle"/> class.
	/// </summary>
	/// <param name="gridColor">The color.</param>
	/// <param name="gridLineWeight">The width.</param>
	/// <param name="marginPercent">The dash style.</param>
	public ColorStyle(Color gridColor, int gridLineWeight, int marginPercent)
		: this()
	{
		this.SetColor(gridColor);
		this.SetWidth(gridLineWeight);
		this.SetDashStyle(marginPercent);
	}

	internal ColorStyle(FillStyle paperMargins)
	{
		this.paperMargins = paperMargins;
	}

	public Color GetColor()
	{
		return this.paperMargins.GetColor();
	}

	public void SetColor(Color value)
	{
		this.paperMargins.SetColor(value);
	}

	public int GetWidth()
	{
		return this.paperMargins.GetWidth();
	}

	public void SetWidth(int value)
	{
		if (value < 0 || value > 4096)
		{
			throw new ArgumentOutOfRangeException("value",
				"Grid Weight could be in range [" + 0 + ".." + 4096 + "]");
		}

		this.paperMargins.SetWidth(value);
	}

	public int GetDashStyle()
	{
		return this.paperMargins.GetDashStyle();
	}

	public void SetDashStyle(int value)
	{
		if (value < 0 || value > 100)
		{
			throw new ArgumentOutOfRangeException("value",
				"Margin percent has to be integer in range [" + 0 + ".." + 100 + "]");
		}

		this.paperMargins.SetDashStyle(value);
	}
}
