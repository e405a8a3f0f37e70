/*
 * Attribute for classes, structs and interfaces, at most once per type and not inherited. It
 * stores one ObjectKind given at construction and returns it unchanged, and the field is hidden
 * from the debugger view.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
internal sealed class ObjectHolderAttribute
    : AttributeBase
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly ObjectKind wrappedObject;

  public ObjectHolderAttribute(ObjectKind value)
  {
    this.wrappedObject = value;
  }

  public ObjectKind GetWrappedObject()
  {
    return wrappedObject;
  }
}
