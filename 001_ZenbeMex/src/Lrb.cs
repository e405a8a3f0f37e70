/*
 * Extends Krb only by writing k() through writer.o with Hrb 14.
 */
using System;

internal sealed class Lrb : Krb
{
	internal Lrb(wqb source) : base(source)
	{
	}

	public Lrb(Irb kind, DateTime time, Fqb extra) : base(kind, time, extra)
	{
	}

	public override void Dqb1RIb(yqb writer)
	{
		writer.o((Hrb)14, this.k(), true);
	}
}
