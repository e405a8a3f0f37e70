/// <summary>
/// Closes the current figure of the state's path, but only when a path exists.
/// </summary>
internal sealed class FigureCloser:FigureClosingBase {
  public FigureCloser() {
  }
  public override void CloseFigure2(Record2 record, GraphicsState3 state) {
    if (state.GetPath()!=null)
      state.GetPath().CloseFigure();
  }
}
