/*
 * Fills v table entries rising from 0 to c along a power curve, rounded.
 */
using System;

namespace ZenbeMex.Instr.Ss;

internal sealed class SCt : kCt
{
	public SCt(nCD d, int v, int c)
		: base(d, v, c)
	{
		double exponent = nCD.b(d.O(0));
		for (int i = 0; i < v; i++)
		{
			this.v[i] = (int)Math.Floor(Math.Pow((double)i / (double)(v - 1), exponent) * (double)c + 0.5);
		}
	}
}
