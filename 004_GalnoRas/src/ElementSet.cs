/// <summary>Represents a set of tagged packets.</summary>
internal sealed class ElementSet
{
  private readonly TaggedPacket[] elements;

  internal ElementSet(TaggedPacket[] elements)
  {
    this.elements = elements;
  }

  /// <summary>Finds the first element with the specified tag.</summary>
  /// <param name="kind">The tag to look for.</param>
  /// <returns>The element found, or <b>null</b>.</returns>
  public TaggedPacket FindElement(PacketKind kind)
  {
    // This is a linear scan, so with duplicate tags the first one wins. A null entry throws.
    for (int index = 0; index != this.elements.Length; ++index)
    {
      if (this.elements[index].GetTag() == kind)
        return this.elements[index];
    }
    return null;
  }

  /// <summary>Finds the primary element.</summary>
  /// <returns>The element found, or <b>null</b>.</returns>
  public PackedRecord FindPrimaryElement()
  {
    TaggedPacket element = this.FindElement(PacketKind.Primary);
    // The cast assumes the Primary-tagged element is a PackedRecord. Any other type throws
    // InvalidCastException.
    if (element != null)
      return (PackedRecord) (object) element;
    return null;
  }

  internal TaggedPacket[] Elements()
  {
    return this.elements;
  }

  public override bool Equals(object obj)
  {
    if (obj == (object) this)
      return true;
    ElementSet other = obj as ElementSet;
    if (other == null)
      return false;
    // Equality depends on order, while the hash ignores order. That is consistent, since equal
    // sets hold the same elements.
    if (other.elements.Length != this.elements.Length)
      return false;
    for (int index = 0; index != this.elements.Length; ++index)
    {
      if (!other.elements[index].Equals((object) this.elements[index]))
        return false;
    }
    return true;
  }

  public override int GetHashCode()
  {
    int hashCode = 0;
    // Under XOR, two equal elements cancel out, so {a, a, b} hashes like {b}.
    foreach (object element in this.elements)
      hashCode ^= element.GetHashCode();
    return hashCode;
  }
}
