/*
 * Thumbnail resource fixed at level 1033 whose flags are always 4.
 */
#nullable disable
[StringValue]
internal sealed class DefaultOptions : ThumbnailResource
{
  public DefaultOptions() => this.set_Level(1033);

  public override int GetFlags() => 4;
}
