/*
 * Holds one int index, which stays zero until SetIndex is called.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal sealed class IndexHolder2
{
	private int index;

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}
}
