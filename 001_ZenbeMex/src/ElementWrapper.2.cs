/// <summary>
/// Holds an anchor value and four double offsets, left, top, right and bottom, through plain get
/// and set pairs on top of what ParagraphStyleInfo supplies. The setters do no checking, so any
/// value, including negatives or NaN, is stored as given, and unset fields read as their defaults.
/// </summary>
internal class ElementWrapper : ParagraphStyleInfo {
   private DrawingDefaults anchor;
   private double left;
   private double top;
   private double right;
   private double bottom;

   public ElementWrapper() {
   }

   internal DrawingDefaults GetAnchor() {
      return this.anchor;
   }

   internal void SetAnchor(DrawingDefaults value) {
      this.anchor = value;
   }

   internal double GetLeft() {
      return this.left;
   }

   internal void SetLeft(double value) {
      this.left = value;
   }

   internal double GetTop() {
      return this.top;
   }

   internal void SetTop(double value) {
      this.top = value;
   }

   internal double GetRight() {
      return this.right;
   }

   internal void SetRight(double value) {
      this.right = value;
   }

   internal double GetBottom() {
      return this.bottom;
   }

   internal void SetBottom(double value) {
      this.bottom = value;
   }
}
