/// <summary>
/// Matches a media query when the dayu() value of the context's resolution exactly equals the float
/// taken from config.GetValue(28) at construction.
/// </summary>
internal sealed class FloatMatchFilter : FormatHandler
{
      private float expectedValue;

      public FloatMatchFilter(string txt, ValueCodeBase config)
            : base(txt, config)
      {
            this.expectedValue = ((MeasureValue)config).GetValue(28);
      }

      public sealed override bool Matches(MediaQueryContext context)
      {
            return context.GetResolution().dayu() == this.expectedValue;
      }
}
