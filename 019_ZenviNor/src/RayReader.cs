/// <summary>
/// Reads a label entity: one byte from the state's header selects a code, and that code is turned
/// into the label's text. It returns false when the state is null, the element is not a LabelNode,
/// the header is missing or any step throws.
/// </summary>
internal sealed class RayReader : CodecBase4
{
  internal override StyledElement CreateEntity() => (StyledElement) new LabelNode();

  internal override bool ReadEntity(IRenderState2 state, StyledElement element)
  {
    if (state == null)
      return false;
    LabelNode labelNode = element as LabelNode;
    if (labelNode == null)
      return false;
    if (state.GetHeader() == null)
      return false;
    try
    {
      int code = (int) state.GetHeader().ReadBytes(1)[0];
      // The two top byte values are escapes: 255 uses the header's default code and 254 its last
      // code. Every other byte is used as the code as it stands.
      if (code == (int) byte.MaxValue)
        code = state.GetHeader().GetDefaultCode();
      else if (code == (int) byte.MaxValue - 1)
        code = state.GetHeader().GetLastCode();
      labelNode.SetLabel(state.GetHeader().GetLabelText(code));
    }
    catch (System.Exception)
    {
      return false;
    }
    return true;
  }
}
