/// <summary>
/// Once the base step has run, if B() is zero and the Y() rectangle is not the default RectangleF,
/// sets m() to that rectangle's height.
/// </summary>
internal sealed class BoundsHeightItem : EUv
{
 internal BoundsHeightItem(kUp d, GUp v, lUv c, FUj t) : base(d, v, c, t)
 {
 }

 internal override EUv EUviFg()
 {
   base.EUviFg();
   if (this.B() == 0f)
   {
   System.Drawing.RectangleF cr = this.Y();
   System.Drawing.RectangleF br;
   br = default(System.Drawing.RectangleF);
   if (!(cr != br))
   {
    return this;
   }
   br = this.Y();
   float num = br.Height;
   this.m(num);
   }
   return this;
 }
}
