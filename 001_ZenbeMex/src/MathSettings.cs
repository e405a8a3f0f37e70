/*
 * Holds one set of math formatting options as fields with paired get and set methods. Defaults
 * come from the field initializers, and HasNonDefaultValues compares every field against them to
 * report whether any differs. Clone gives a separate settings object through MemberwiseClone.
 */
using ZenbeMex.Math;
using System;

internal sealed class MathSettings
{
	private OfficeMathJustification justification = OfficeMathJustification.CenterGroup;

	/// <summary>
	/// Left at the value HasNonDefaultValues treats as its default, Undefined. SetLayout refuses
	/// Undefined, so once set, layout cannot return to the default through the setter.
	/// </summary>
	private ScriptLayout layout;

	private int indent;

	private ScriptLayout limitMode = ScriptLayout.UnderOver;

	private int gapBottom;

	private int spacing;

	private MathFormat format;

	private BorderKind2 mode;

	private bool autoSpacing = true;

	private int gapLeft;

	private string operatorText = string.Empty;

	private int gapRight;

	private int gapTop;

	/// <summary>
	/// Default 1440; HasNonDefaultValues compares against this literal, so changing the default
	/// here means changing it there too.
	/// </summary>
	private int maxWidth = 1440;

	private bool hideFrame;

	private bool fullWidth;

	internal MathSettings Clone()
	{
		return (MathSettings)MemberwiseClone();
	}

	internal bool HasNonDefaultValues()
	{
		// When every other field still holds its default, the result is fullWidth itself, whose
		// default is false. A single changed field, such as indent 1 or maxWidth 1000, makes the
		// result true.
		if (format == MathFormat.None && mode == BorderKind2.None && justification == OfficeMathJustification.CenterGroup && autoSpacing && layout == ScriptLayout.Undefined && indent == 0 && gapLeft == 0 && gapRight == 0 && gapTop == 0 && operatorText == string.Empty && limitMode == ScriptLayout.UnderOver && gapBottom == 0 && spacing == 0 && !hideFrame && maxWidth == 1440)
		{
			return fullWidth;
		}
		return true;
	}

	internal MathFormat GetFormat()
	{
		return format;
	}

	internal void SetFormat(MathFormat value)
	{
		format = value;
	}

	internal BorderKind2 GetMode()
	{
		return mode;
	}

	internal void SetMode(BorderKind2 value)
	{
		mode = value;
	}

	internal OfficeMathJustification GetJustification()
	{
		return justification;
	}

	internal void SetJustification(OfficeMathJustification value)
	{
		justification = value;
	}

	internal bool GetAutoSpacing()
	{
		return autoSpacing;
	}

	internal void SetAutoSpacing(bool value)
	{
		autoSpacing = value;
	}

	internal int GetIndent()
	{
		return indent;
	}

	internal void SetIndent(int value)
	{
		indent = value;
	}

	internal int GetGapLeft()
	{
		return gapLeft;
	}

	internal void SetGapLeft(int value)
	{
		gapLeft = value;
	}

	internal ScriptLayout GetLayout()
	{
		return layout;
	}

	internal void SetLayout(ScriptLayout result)
	{
		if (result == ScriptLayout.Undefined)
		{
			throw new ArgumentException(StringTable.GetString(1247363263));
		}
		layout = result;
	}

	internal int GetGapRight()
	{
		return gapRight;
	}

	internal void SetGapRight(int value)
	{
		gapRight = value;
	}

	internal int GetGapTop()
	{
		return gapTop;
	}

	internal void SetGapTop(int value)
	{
		gapTop = value;
	}

	internal string GetOperatorText()
	{
		return operatorText;
	}

	internal void SetOperatorText(string value)
	{
		// Values that StringHelper.HasText rejects are ignored and the previous text is kept, so
		// this setter cannot clear operatorText back to its empty default.
		if (StringHelper.HasText(value))
		{
			operatorText = value;
		}
	}

	internal ScriptLayout GetLimitMode()
	{
		return limitMode;
	}

	/// <summary>
	/// Same rule as SetLayout: Undefined throws and the current limitMode stays.
	/// </summary>
	internal void SetLimitMode(ScriptLayout result)
	{
		if (result == ScriptLayout.Undefined)
		{
			throw new ArgumentException(StringTable.GetString(1247363263));
		}
		limitMode = result;
	}

	internal int GetGapBottom()
	{
		return gapBottom;
	}

	internal void SetGapBottom(int value)
	{
		gapBottom = value;
	}

	internal int GetSpacing()
	{
		return spacing;
	}

	internal void SetSpacing(int value)
	{
		spacing = value;
	}

	internal bool GetHideFrame()
	{
		return hideFrame;
	}

	internal void SetHideFrame(bool value)
	{
		hideFrame = value;
	}

	internal int GetMaxWidth()
	{
		return maxWidth;
	}

	internal void SetMaxWidth(int value)
	{
		maxWidth = value;
	}

	internal bool GetFullWidth()
	{
		return fullWidth;
	}

	internal void SetFullWidth(bool value)
	{
		fullWidth = value;
	}
}
