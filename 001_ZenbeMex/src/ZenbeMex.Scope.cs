/*
 * Passes its MFJ argument to the sFY constructor together with the fixed value 256.
 */
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime;



internal sealed class rFZ : sFY
{
	public rFZ(MFJ d) : base(d, 256)
	{
	}
}
