/*
 * Options whose OptionsBase is built around a new fts instance; nothing else is added.
 */
#nullable disable

internal sealed class DefaultProvider : OptionsBase
{
  public DefaultProvider()
    : base(new fts())
  {
  }
}
