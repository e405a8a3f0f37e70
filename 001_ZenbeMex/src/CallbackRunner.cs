/*
 * Acts as a Callback-kind attribute with value 0; running it hands evpu().cfgf a new cig built
 * from evpu().cfgh().dptz().
 */
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class CallbackRunner : AttributeBase
{
	public CallbackRunner(AttributeSource2 source)
		: base(AttributeKind.Callback, source, 0)
	{
	}

	internal override void RunCallback()
	{
		evpu().cfgf(new cig(evpu().cfgh().dptz()));
	}
}
