/*
 * Records an owner, a replace flag and a replacement, builds its converter from the owner and
 * dataType during construction, and passes the container to the ScopeBinder base.
 */
using System;

#nullable disable
internal sealed partial class ValueBinding : ScopeBinder
{
  private readonly IObjectHolder owner;
  private readonly ValueBinding.ValueConverter converter;
  private readonly bool useReplace;
  private readonly object replacement;

  internal ValueBinding(ObjectPair diagramContainer, IObjectHolder owner, Type dataType, bool useReplace, object replacement)
    : base(diagramContainer)
  {
    this.owner = owner;
    this.converter = this.CreateConverter(owner, dataType);
    this.useReplace = useReplace;
    this.replacement = replacement;
  }
}
