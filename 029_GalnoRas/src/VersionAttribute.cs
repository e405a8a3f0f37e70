/*
 * Marks a module with one integer version; allowed once and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[MarkerAttribute2]
internal sealed class VersionAttribute : Attribute
{
  public readonly int Version;

  public VersionAttribute(int version) => this.Version = version;
}
