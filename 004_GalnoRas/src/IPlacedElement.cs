/*
 * CSS at-rule value linked to a next CompositeNode2, with an emptiness check and a link count.
 */
using System;

internal interface IPlacedElement : AtRule, CssRule, ICssValue, IEquatable<AtRule>
{
  bool IsEmpty();

  CompositeNode2 Next();

  void SetNext(CompositeNode2 p0);

  int CountLinks();
}
