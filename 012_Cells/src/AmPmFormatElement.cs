/*
 * Renders the AM/PM part of a date-time format: AppendValue writes the am string for hours 0
 * through 11 and the pm string for hours 12 through 23, and ignores the numeric value argument.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal sealed class AmPmFormatElement : DateTimeStringValue
{
	private string amText;

	private string pmText;

	internal AmPmFormatElement(FormatContext context, string format, string token, string am, string pm)
		: base(context, format, token)
	{
		amText = am;
		pmText = pm;
	}

	protected override void AppendValue(RenderContext3 context, DateTime dateTime, double value, StringBuilder builder)
	{
		// Noon counts as afternoon, so 12:30 has Hour 12 and gets pmText.
		if (dateTime.Hour < 12)
		{
			builder.Append(amText);
		}
		else
		{
			builder.Append(pmText);
		}
	}
}
