/// <summary>
/// A base for visitable entities that expose a value and offer a memberwise shallow copy.
/// </summary>
internal abstract class ShallowCloneable : BaseEntity
{
  internal abstract void Apply(INodeVisitor2 visitor);

  internal abstract ResultValue GetValue();

  internal virtual ShallowCloneable ShallowClone() => (ShallowCloneable) this.MemberwiseClone();
}
