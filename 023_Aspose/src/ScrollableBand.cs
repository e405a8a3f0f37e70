/// <summary>
/// Tracks a band with a fixed start and length plus a movable anchor, span and velocity; anchor and
/// span start out equal to start and length. JhiFd tests whether a point lies in the band, widened
/// on both sides by GlobalOptions.d().t(), for either sign of length. ClampToRange adds velocity
/// and then keeps the result inside anchor to anchor+span, or anchor+span to anchor when span is
/// not positive, nudging it inward by GlobalOptions.d().c(). For example, with anchor 10, span 5
/// and velocity 3, an input of 14 gives 17, which is pulled back to 15 minus c.
/// </summary>
internal sealed class ScrollableBand : RangeBase2, IBoundedValue
{
   private double start;
   private double anchor;
   private double span;
   private double velocity;
   private double length;

   public ScrollableBand(double X, double width)
   {
      this.start = X;
      this.length = width;
      this.anchor = X;
      this.span = width;
   }

   public double Start()
   {
      return this.start;
   }

   public double Length()
   {
      return this.length;
   }

   public double Anchor()
	{
      return this.anchor;
   }

   public void Anchor(double value)
   {
      this.anchor = value;
   }

   public double Velocity()
	{
      return this.velocity;
   }

   public void Velocity(double value)
   {
      this.velocity = value;
   }

   public double Span()
	{
      return this.span;
   }

   public void Span(double value)
   {
      this.span = value;
   }

   public bool JhiFd(double v4)
	{
      return (v4 >= this.start - GlobalOptions.d().t() && v4 <= this.start + this.length + GlobalOptions.d().t()) || (v4 <= this.start + GlobalOptions.d().t() && v4 >= this.start + this.length - GlobalOptions.d().t());
	}

   public double ClampToRange(double v6)
   {
      double num = v6 + this.velocity;
      if (this.span > 0.0)
      {
         if (num > this.anchor + this.span)
         {
            num = this.anchor + this.span - GlobalOptions.d().c();
         }
         else if (num < this.anchor)
         {
            num = this.anchor + GlobalOptions.d().c();
         }
      }
      else
      {
         if (num < this.anchor + this.span)
         {
            num = this.anchor + this.span + GlobalOptions.d().c();
         }
         if (num > this.anchor)
         {
            num = this.anchor - GlobalOptions.d().c();
         }
      }
      return num;
   }
}
