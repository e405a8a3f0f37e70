/*
 * Builder provider whose every GetBuilder call returns a new CadFilterRegistrar.
 */
#nullable disable

[TagAttribute]
internal sealed class DefaultCodecFactory : IBuilderProvider
{
  public EntityWithChildren GetBuilder() => new CadFilterRegistrar();
}
