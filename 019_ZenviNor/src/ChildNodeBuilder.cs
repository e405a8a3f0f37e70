/*
 * Builds a selection filter's child matchers from its entry's elements, choosing the matcher kind
 * by each element's size. Every child receives the entry, the shared settings and the factory
 * provider stored at construction.
 */
#nullable enable
internal sealed class ChildNodeBuilder : SelectionFilter
{
  private IFactoryProvider factoryProvider;

  internal ChildNodeBuilder(PaperEntityDefinition definition, EntityHandle2 handle, IFactoryProvider provider)
    : base(definition, handle)
  {
    this.factoryProvider = provider;
  }

  protected override void EnsureChildren()
  {
    // The array is reallocated on each call and sized to the element count, so each child sits at
    // the same index as its element; zero elements leave an empty array.
    this.children = new IMatcher[this.entry.GetElements().Count];
    for (int index = 0; index < this.entry.GetElements().Count; ++index)
    {
      // Size 2 must be a NameProvider and size 3 a TypeNameProvider5. A size/type mismatch raises
      // DwfFormatException, and any other size raises ChildTypeException.
      switch (this.entry.GetElements()[index].GetElementSize())
      {
        case 2:
          if (!(this.entry.GetElements()[index] is NameProvider vils2))
            throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), (object) this.entry.GetName()));
          this.children[index] = (IMatcher) new RuleMatcher(vils2, this.entry, this.settings, this.factoryProvider);
          continue;
        case 3:
          if (!(this.entry.GetElements()[index] is TypeNameProvider5 vils3))
            throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), (object) this.entry.GetName()));
          this.children[index] = (IMatcher) new RunValidator(vils3, this.entry, this.settings, this.factoryProvider);
          continue;
        default:
          throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923716431), (object) this.entry.GetName(), (object) this.entry.GetElements()[index].GetElementSize()));
      }
    }
  }
}
