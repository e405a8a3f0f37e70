/*
 * Attribute carrying one integer identifier, allowed once per module and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[ir]
internal sealed class ModuleIdAttribute : Attribute
{
  public readonly int Id;

  public ModuleIdAttribute(int id) => this.Id = id;
}
