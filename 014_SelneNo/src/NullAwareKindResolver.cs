/// <summary>
/// Returns bvie when stat's unnamed query returns 12, otherwise uses base resolution.
/// </summary>
internal abstract class NullAwareKindResolver : IListItemBase2
{
  public override ValueBase ResolveKind(Context2 stat, ParseContext media)
  {
    if (stat.__n80708e398471d57e748d29e4() == 12)
      return ValueCatalog.StandardProperties.bvie;
    return base.ResolveKind(stat, media);
  }
}
