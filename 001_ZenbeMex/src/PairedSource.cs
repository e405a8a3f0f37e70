/*
 * Pairs two curve point sources, which must both be non-null and have equal dyaw() values; First
 * and Second return them unchanged.
 */
using System;

#nullable disable
internal sealed class PairedSource : ICipherParameters2
{
  private readonly CurvePointSource fromSource;
  private readonly CurvePointSource toSource;

  public PairedSource(CurvePointSource from, CurvePointSource to)
  {
    if (from == null)
      throw new ArgumentNullException("from");
    if (to == null)
      throw new ArgumentNullException("to");
    // The values are compared with Equals, so they need only be equal, not the same object.
    if (!from.dyaw().Equals((object) to.dyaw()))
      throw new ArgumentException("from and to protected text must have the same length");
    this.fromSource = from;
    this.toSource = to;
  }

  public CurvePointSource First() => this.fromSource;

  public CurvePointSource Second() => this.toSource;
}
