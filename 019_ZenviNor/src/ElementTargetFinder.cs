/*
 * Creates OpenBraceMarker elements. After base processing succeeds, it attaches the first state
 * element whose name matches the marker's label, ignoring case, to the children of the top stack
 * entry.
 */
using System;

#nullable disable
internal sealed class ElementTargetFinder : ValueParser
{
  internal override StyledElement CreateElement() => (StyledElement) new OpenBraceMarker();

  internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
  {
    if (!base.ProcessEntity(state, element))
      return false;
    if (state == null || !(element is OpenBraceMarker marker))
      return false;
    // With an empty stack or no matching name nothing is attached, yet the method still returns
    // true.
    if (state.GetStack().Count > 0)
    {
      foreach (WhipNode r in state.GetElements())
      {
        if (string.Compare(r.GetName(), marker.GetLabel(), StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          state.GetStack().Peek().GetChildren().Add(r);
          break;
        }
      }
    }
    return true;
  }
}
