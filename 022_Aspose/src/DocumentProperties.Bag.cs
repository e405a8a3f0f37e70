/*
 * Holds ten string fields, which start null, and three DateTime fields, which start at
 * DateTime.MinValue.
 */
using System;

internal sealed class DocumentProperties
{
	#region --- Fields ---

	private string stringValue1;

	private string stringValue2;

	private string stringValue3;

	private string stringValue4;

	private string stringValue5;

	private string stringValue6;

	private string stringValue7;

	private string stringValue8;

	private string stringValue9;

	private string stringValue10;

	/// <summary>
	/// DateTime.MinValue equals default(DateTime), so a date never assigned compares equal to its
	/// starting value.
	/// </summary>
	private DateTime dateValue1 = DateTime.MinValue;

	private DateTime dateValue2 = DateTime.MinValue;

	private DateTime dateValue3 = DateTime.MinValue;
	#endregion

	#region --- Constructor ---

	/// <summary>
	/// Default constructor.
	/// </summary>
	public DocumentProperties()
	{
	}
	#endregion
}
