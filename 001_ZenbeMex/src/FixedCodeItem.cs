/*
 * Passes its MFJ source to the sFY base, always with 255.
 */
using System.Runtime.CompilerServices;
internal sealed class FixedCodeItem : sFY
{
	public FixedCodeItem(MFJ source) : base(source, 255)
	{
	}
}
