/*
 * Finds runs of sections whose rectangles alternate between two left edges. It passes each later
 * member of a run a horizontal offset of half the gap, alternating in sign, through bocl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class RectangleSpacingFixer
{
  public RectangleSpacingFixer()
  {
  }

  /// <summary>
  /// Rectangles are read once up front, and after a run is handled the loop resumes after its last
  /// member.
  /// </summary>
  internal void AdjustSpacing(IEnumerable<Section2> d)
  {
    var n = d.ToArray();
    var n2 = n.Select(ifc => ifc.bodd()).ToArray();
    for (int index = 0; index < n.Length - 1; index++)
    {
      if (IsSpacingCandidate(n, n2, index))
      {
        var num1 = CountAlternatingRun(n, n2, index);
        if (num1 >= 4)
        {
          ApplyOffsets(n, n2, index, num1);
        }
        index += num1 - 1;
      }
    }
  }

  /// <summary>
  /// A candidate needs this left edge beyond a tenth of the bocm width, the next one between 0 and
  /// a thirtieth, and equal bocm for both; e.g. width 300 needs a left edge above 30 and a next
  /// edge between 0 and 10.
  /// </summary>
  private bool IsSpacingCandidate(Section2[] d, System.Drawing.RectangleF[] e, int x)
  {
    var n = d[x].bocm();
    var num1 = n.Width / 30f;
    n = d[x].bocm();
    var num2 = n.Width / 10f;
    float left1 = e[x].Left;
    float left2 = e[x + 1].Left;
    if (left1 > num2 && left2 < num1 && left2 > 0f)
    {
      n = d[x].bocm();
      return n.Equals((object) d[x + 1].bocm());
    }
    return false;
  }

  /// <summary>
  /// Members at an even distance from x must stay within 1 of x's left edge, odd ones within 1 of
  /// x+1's, and all must share x's bocm; the count starts from x and is at least 2.
  /// </summary>
  private int CountAlternatingRun(Section2[] d, System.Drawing.RectangleF[] e, int x)
  {
    float[] singleArray = new float[] {e[x].Left, e[x + 1].Left};
    int num = x + 2;
    while (
      num < d.Length &&
      (d[x].bocm().Equals((object) d[num].bocm()) &&
       Math.Abs(singleArray[(num - x)%2] - e[num].Left) <= 1f))
      ++num;
    return num - x;
  }

  /// <summary>
  /// E.g. left edges 40, 5, 40, 5 give -17.5, +17.5 and -17.5 to members 1 to 3, and the first
  /// member gets no offset.
  /// </summary>
  private void ApplyOffsets(Section2[] d, System.Drawing.RectangleF[] e, int x, int y)
  {
    float num = (e[x + 1].Left - e[x].Left)*0.5f;
    for (int i = 1; i < y; ++i)
    {
      d[x + i].bocl(new PointF(num, 0.0f));
      num *= -1f;
    }
  }
}
