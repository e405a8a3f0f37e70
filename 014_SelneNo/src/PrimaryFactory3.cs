/// <summary>
/// Supplies a new BlockLinearGripper as the IBuilderProvider builder.
/// </summary>
[Tag]
internal sealed class PrimaryFactory3 : IBuilderProvider
{
  public EntityWithChildren GetBuilder()
  {
    return new BlockLinearGripper();
  }
}
