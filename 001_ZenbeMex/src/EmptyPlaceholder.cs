/*
 * Declares a sealed class with only an empty public constructor and no state.
 */
using System.Windows.Forms;

internal sealed class EmptyPlaceholder
{
	public EmptyPlaceholder()
	{
	}
}
