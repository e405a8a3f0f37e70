/*
 * Visits conversion expressions to find the type each resolves to, and remembers results in a
 * concurrent map keyed by the context's bjnw() type. CacheType fills that map, and CheckDuplicate
 * reads it to throw when its two xgc arguments are equal and the type is cached. Group and list
 * nodes resolve every child and keep the first non-null type. Descriptor nodes pass their context
 * to state.areu before resolving, and ResolveSelf throws when state.areu() already holds a
 * context. Constants, other nodes and delegate requests resolve to null.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

internal sealed partial class TypeResolver : IExpressionVisitor<TypeResolver.ResolutionState, Type>
{
  private readonly ConcurrentDictionary<Type, Type> resolvedTypes = new ConcurrentDictionary<Type, Type>();

  public TypeResolver()
  {
  }

  public void CacheType(ConversionContext2 context)
  {
    Type type = this.bxyx(context, new TypeResolver.ResolutionState());
    // A null result is not stored; a non-null result replaces any earlier entry for the same key.
    if (!(type != (Type) null))
      return;
    this.resolvedTypes[context.bjnw()] = type;
  }

  public void CheckDuplicate(Type type, xgc first, xgc second)
  {
    // Acts only when both xgc values are equal and the type has a cached entry; otherwise it
    // returns without error.
    if (first != second)
      return;
    Type resolved;
    if (!this.resolvedTypes.TryGetValue(type, out resolved))
      return;
    // The message differs depending on whether the type resolved to itself or to another type; in
    // the second case both types are named.
    if (type == resolved)
      throw new InvalidOperationException(ResourceFormatter.asgt(ResourceFormatter.ashf(), (object) type, (object) StringTable2.Lookup(-2076529911).ToLowerInvariant()));
    throw new InvalidOperationException(ResourceFormatter.asgt(ResourceFormatter.ashe(), (object) type, (object) resolved, (object) StringTable2.Lookup(-2076529911).ToLowerInvariant()));
  }

  protected override Type ResolveFromGroup(BlockNode2 node, TypeResolver.ResolutionState state)
  {
    Type type = (Type) null;
    foreach (ConversionContext2 item in node.eisx())
    {
      Type resolved = this.bxyx(item, state);
      // Every child is still resolved, but only the first non-null type is kept, and an empty
      // group gives null.
      if (type == (Type) null)
        type = resolved;
    }
    return type;
  }

  protected override Type ResolveFromList(ArrayNode2 node, TypeResolver.ResolutionState state)
  {
    Type type = (Type) null;
    foreach (ConversionContext2 item in node.daru())
    {
      Type resolved = this.bxyx(item, state);
      if (type == (Type) null)
        type = resolved;
    }
    return type;
  }

  protected override Type ResolveDescriptor(ConversionContext2 context, TypeResolver.ResolutionState state)
  {
    state.areu(context);
    return this.bxyy(context, state);
  }

  protected override Type ResolveSelf(ConversionContext2 context, TypeResolver.ResolutionState state)
  {
    // IDocumentSource resolves to null before the state check, so it never reaches the exception
    // below.
    if (context.bjnw() == typeof (IDocumentSource))
      return (Type) null;
    // Throws when state.areu() already holds a context, and names both that context's type and
    // this one.
    if (state.areu() != (ConversionContext2) null)
      throw new InvalidOperationException(ResourceFormatter.asgt(ResourceFormatter.ashd(), (object) context.bjnw(), (object) state.areu().bjnw(), (object) StringTable2.Lookup(-2076529911).ToLowerInvariant(), (object) StringTable2.Lookup(-2076529916).ToLowerInvariant()));
    this.bxyy(context, state);
    return context.bjnw();
  }

  protected override Type ResolveNone(ConstantExpression2 node, TypeResolver.ResolutionState state) => (Type) null;

  protected override Type ResolveOther(ContextNode node, TypeResolver.ResolutionState state) => (Type) null;

  protected override Type ResolveFallback(DelegateRequest node, TypeResolver.ResolutionState state) => (Type) null;

  internal partial struct ResolutionState
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ConversionContext2 context;
  }
}
