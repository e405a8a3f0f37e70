/*
 * Mutable holder for two strings and a flag, set together by the constructor and changed one at a
 * time through setters.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class LabelEntry
{
	private string primaryText;

	private bool isFlagged;

	private string secondaryText;

	/// <summary>
	/// Arguments come in the order primary, secondary, flag, which differs from the field order.
	/// </summary>
	internal LabelEntry(string primaryText, string secondaryText, bool isFlagged)
	{
		this.primaryText = primaryText;
		this.secondaryText = secondaryText;
		this.isFlagged = isFlagged;
	}

	internal string GetPrimaryText()
	{
		return primaryText;
	}

	internal void SetPrimaryText(string value)
	{
		primaryText = value;
	}

	internal bool GetIsFlagged()
	{
		return isFlagged;
	}

	internal void SetIsFlagged(bool value)
	{
		isFlagged = value;
	}

	internal string GetSecondaryText()
	{
		return secondaryText;
	}

	internal void SetSecondaryText(string value)
	{
		secondaryText = value;
	}
}
