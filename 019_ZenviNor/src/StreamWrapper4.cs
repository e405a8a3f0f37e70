/*
 * Create builds a new StreamWrapper4 around the given CssStyle, a new instance on each call.
 */
#nullable disable
#pragma warning disable

#nullable disable
internal sealed partial class StreamWrapper4 : StyleBase
{
  internal static StreamWrapper4 Create(CssStyle collection)
  {
    return new StreamWrapper4(collection);
  }
}
