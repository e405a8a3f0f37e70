    /// <summary>
    /// Holds a brush, the value in the pen field and four independent boolean flags, each with a
    /// plain getter and setter and no checks or side effects. A new instance starts with null
    /// references and all flags false. Nothing here ties the flags to one another or to the brush
    /// and pen.
    /// </summary>
    internal sealed class RenderState3
    {
      private BrushInfo brush;
      private FontMetricsFactory pen;
      private bool locked;
      private bool hidden;
      private bool dirty;
      private bool selected;
      public RenderState3() { }
      public BrushInfo GetBrush() {
        return brush;
      }
      public void SetBrush(BrushInfo value) {
        brush = value;
      }
      public FontMetricsFactory GetPen() {
        return pen;
      }
      public void SetPen(FontMetricsFactory value) {
        pen = value;
      }
      public bool IsLocked() {
        return locked;
      }
      public void SetLocked(bool value) {
        locked = value;
      }
      public bool IsHidden() {
        return hidden;
      }
      public void SetHidden(bool value) {
        hidden = value;
      }
      public bool IsDirty() {
        return dirty;
      }
      public void SetDirty(bool value) {
        dirty = value;
      }
      public bool IsSelected() {
        return selected;
      }
      public void SetSelected(bool value) {
        selected = value;
      }
    }
