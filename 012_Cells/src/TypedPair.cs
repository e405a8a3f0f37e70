/*
 * Pairs a LabelProperty with an ElementListBase as one Element and can flatten the pair back into
 * a two-item list.
 */
using System;

internal sealed class TypedPair : Element
{
  private LabelProperty label;
  private ElementListBase elements;

  public TypedPair(ArgumentList arguments)
  {
    this.label = (LabelProperty) arguments[0];
    this.elements = (ElementListBase) arguments[1];
  }

  public TypedPair(LabelProperty label, ElementListBase elements)
  {
    this.label = label;
    this.elements = elements;
  }

  public static TypedPair FromObject(object value)
  {
    // Null and existing pairs pass through unchanged, and an ArgumentList is read as the label at
    // index 0 and the elements at index 1. Anything else throws ArgumentException.
    if (value == null || value is TypedPair)
      return (TypedPair) value;
    if (value is ArgumentList)
      return new TypedPair((ArgumentList) value);
    throw new ArgumentException(StringTable.buhs(-1670114424) + Constants2.bzcm(value), StringTable.buhs(-1670114390));
  }

  public LabelProperty GetFirst()
  {
    return this.label;
  }

  public ElementListBase GetSecond()
  {
    return this.elements;
  }

  public override ArgumentListBase ToArrayValue()
  {
    // The order matches the ArgumentList constructor: label first, elements second.
    Element[] items = new Element[2];
    items[0] = this.label;
    items[1] = this.elements;
    return new EnvelopeWriter(items);
  }
}
