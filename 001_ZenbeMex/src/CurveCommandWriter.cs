/*
 * Turns a flat list of numbers into crps calls on the decode state's position, four values per
 * segment plus an optional leading value. Forward and Reverse are the only instances, because the
 * constructor is private; they differ only in which crps arguments receive the values.
 */
using System.Collections.Generic;

internal sealed class CurveCommandWriter : ListTrimmerBase
{
  private readonly bool isForward;
  private CurveCommandWriter(bool d)
  {
    this.isForward = d;
  }

  public static readonly CurveCommandWriter Forward = new CurveCommandWriter(true);
  public static readonly CurveCommandWriter Reverse = new CurveCommandWriter(false);

  public override void WriteCurves(DecodeState d, IList<BigNumber> e)
  {
    if (d.GetPosition() == null)
    {
      return;
    }
    int j = 0;
    double i = 0;
    // An odd count makes the first value an extra coordinate that only the first segment uses
    // before it is reset to 0. E.g. forward with [p, a, c1, c2, b] calls crps(a, p, c1, c2, b, 0),
    // while reverse calls crps(p, a, c1, c2, 0, b).
    if (e.Count % 2 == 1)
    {
      i = e[j++].dazz();
    }

    // Trailing values that do not fill a group of four are ignored.
    while (j + 3 < e.Count)
    {
      double a = e[j++].dazz();
      double x = this.isForward ? a : i;
      double y = this.isForward ? i : a;
      double cx1 = e[j++].dazz();
      double cy1 = e[j++].dazz();
      double b = e[j++].dazz();
      double c = this.isForward ? b : 0.0;
      double d2 = this.isForward ? 0.0 : b;
      d.GetPosition().crps(x, y, cx1, cy1, c, d2);
      i = 0;
    }
  }

  /// <summary>
  /// Matches the four values read per loop pass in WriteCurves.
  /// </summary>
  protected override int ArgumentsPerSegment()
  {
    return 4;
  }
}
