/*
 * Filter whose Flush builds a StyleObject from the inherited Parameters and returns it wrapped in
 * vrl.
 */
using System;

internal sealed class SessionHandler : FilterBase2
{
	public SessionHandler(ByteSource3 d, CipherKey e) : base(d, e)
	{
	}

	public override IStreamAccessor Flush(CharsetKey d)
	{
		// A null charset, or one whose code is anything other than 2055, is rejected before
		// anything is built.
		if (d == null || LanguageCodes.ToCode(d) != 2055)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077822075) + d);
		}
		StyleObject e = new StyleObject();
		e.abjb(true, (ICipherParameters)Parameters);
		return new vrl(e);
	}
}
