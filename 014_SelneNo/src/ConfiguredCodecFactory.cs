/*
 * Supplies a builder: a plain new ShapeSettings3 when no ObjectType was given (NONE), otherwise
 * one made by ShapeSettings3.Create for that type.
 */
#nullable disable

[TagAttribute]
internal sealed class ConfiguredCodecFactory : IBuilderProvider
{
  private ObjectType objectType;

  public ConfiguredCodecFactory(ObjectType e) => this.objectType = e;

  public ConfiguredCodecFactory() => this.objectType = ObjectType.NONE;

  public EntityWithChildren GetBuilder()
  {
    return this.objectType != ObjectType.NONE ? (EntityWithChildren) ShapeSettings3.Create(this.objectType) : new ShapeSettings3();
  }
}
