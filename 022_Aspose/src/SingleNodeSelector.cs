/*
 * A stateless selector shared through Instance; it selects just the given node and ignores context
 * and flags.
 */
using System.Collections.Generic;

internal sealed class SingleNodeSelector : TokenNavigator
{
  private SingleNodeSelector()
  {
  }

  public static readonly SingleNodeSelector Instance = new SingleNodeSelector();

  public override IEnumerable<EnumerationItem> SelectNodes(
    EnumerationItem node,
    IEnumerable<EnumerationItem> context,
    FlagHolder flags)
  {
    // Each call returns a new one-element array.
    return new EnumerationItem[1]{ node };
  }
}
