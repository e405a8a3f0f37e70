/*
 * Width and height, each readable and settable, plus size comparisons against another
 * IMeasurable2; WidthMatches also takes a list of IPointSet.
 */
using System.Collections.Generic;

internal interface IMeasurable2
{
  double Width();

  void SetWidth(double p0);

  double Height();

  void SetHeight(double p0);

  bool IsWiderThan(IMeasurable2 p0);

  bool IsTallerThan(IMeasurable2 p0);

  bool IsSmallerThan(IMeasurable2 p0);

  bool IsLargerThan(IMeasurable2 p0);

  bool IsEqualSize(IMeasurable2 p0);

  bool IsNarrowerThan(IMeasurable2 p0);

  bool IsShorterThan(IMeasurable2 p0);

  bool FitsWithin(IMeasurable2 p0);

  bool WidthMatches(IMeasurable2 p0, List<IPointSet> p1);
}
