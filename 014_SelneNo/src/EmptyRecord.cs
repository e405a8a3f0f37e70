/*
 * CSS rule whose CssText simply stores and returns the assigned text, hidden in debugger views.
 */
using System.Diagnostics;

internal sealed class EmptyRecord : CssRuleBase, fxm, ICssRule
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string cssText;
	public override string CssText
	{
		get
		{
			return cssText;
		}
		set
		{
			cssText = value;
		}
	}
}
