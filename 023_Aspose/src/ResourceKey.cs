/*
 * Identifies a resource by a colour kind and a name, with value equality over both fields and a
 * two-line text description.
 */
using System;
using System.Text;

internal sealed class ResourceKey : FormatBase, IEquatable<ResourceKey>
{
  private ColorKind kind;
  private string name;

  public ResourceKey(ColorKind kind, string name)
  {
    this.Kind = kind;
    this.Name = name;
  }

  public ColorKind Kind
  {
    get => this.kind;
    set => this.kind = value;
  }

  public string Name
  {
    get => this.name;
    set => this.name = value;
  }

  public override string GetDescription()
  {
    StringBuilder stringBuilder = new StringBuilder();
    // Each line formats a looked-up label and its value, followed by a newline, through the same
    // looked-up format string.
    stringBuilder.AppendFormat(ResourceCache.Lookup(596776933), (object) ResourceCache.Lookup(596778404), (object) this.Kind.ToString(), (object) '\n');
    stringBuilder.AppendFormat(ResourceCache.Lookup(596776933), (object) ResourceCache.Lookup(596778399), (object) this.Name, (object) '\n');
    return stringBuilder.ToString();
  }

  public bool Equals(ResourceKey other)
  {
    if (other == null)
      return false;
    // Names compare ordinally and case-sensitively, and two null names count as equal.
    return (object) this == (object) other || object.Equals((object) this.Kind, (object) other.Kind) && string.Equals(this.Name, other.Name);
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    return (object) this == obj || this.Equals(obj as ResourceKey);
  }

  public override int GetHashCode()
  {
    // Multiplies the kind hash by 397 and combines it with the name hash by XOR, using 0 for a
    // null name, so keys that are equal under Equals hash alike.
    return ((object) this.Kind != null ? this.Kind.GetHashCode() : 0) * 397 ^ (this.Name != null ? this.Name.GetHashCode() : 0);
  }
}
