/// <summary>
/// Matches when bsts().dayu() is at least the context's device width.
/// </summary>
internal sealed class FitWidthElement : WidthMatchFilter
{
   public FitWidthElement(string name, ValueCodeBase value) : base(name, value) { }

   public override bool Matches(MediaQueryContext context)
   {
      return bsts().dayu() >= context.GetDeviceSize().Width;
   }
}
