/*
 * Converts between a metadata value stored as an array and the single scalar presented in its
 * place. The interpreted side is the first array element, and the source side is that scalar
 * wrapped in a new one-element array. InterpretedValueType reports the scalar type matching the
 * descriptor's array type.
 */
using System;
using GalnoRas.Metadata.Common;

#nullable disable
internal class EnumInterpreterBase : ValueInterpreter
{
  public override MetadataPropertyType InterpretedValueType
  {
    // With no descriptor, or a descriptor whose type is not one of the four array types, the
    // result is Empty.
    get
    {
      if (this.GetDescriptor() != null)
      {
        switch (this.GetDescriptor().Type)
        {
          case MetadataPropertyType.LongArray:
            return MetadataPropertyType.Long;
          case MetadataPropertyType.IntegerArray:
            return MetadataPropertyType.Integer;
          case MetadataPropertyType.DoubleArray:
            return MetadataPropertyType.Double;
          case MetadataPropertyType.StringArray:
            return MetadataPropertyType.String;
        }
      }
      return MetadataPropertyType.Empty;
    }
  }

  /// <summary>
  /// Only the first element is kept, so long[] {5, 7} becomes 5. A null or empty raw value, or any
  /// other type, returns null. The cast assumes RawValue really has the array type named by
  /// value.Type.
  /// </summary>
  internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
  {
    if (this.IsNonEmptyArray(value.RawValue))
    {
      switch (value.Type)
      {
        case MetadataPropertyType.LongArray:
          return new PropertyValue(((long[]) value.RawValue)[0]);
        case MetadataPropertyType.IntegerArray:
          return new PropertyValue(((int[]) value.RawValue)[0]);
        case MetadataPropertyType.DoubleArray:
          return new PropertyValue(((double[]) value.RawValue)[0]);
        case MetadataPropertyType.StringArray:
          return new PropertyValue(((string[]) value.RawValue)[0]);
      }
    }
    return null;
  }

  /// <summary>
  /// Reverses the conversion, so Long 5 becomes long[] {5}. Any other type, including the array
  /// types, returns null.
  /// </summary>
  internal override PropertyValue ConvertToSourceValue(PropertyValue value)
  {
    switch (value.Type)
    {
      case MetadataPropertyType.Long:
        return new PropertyValue(new long[1]
        {
          (long) value.RawValue
        });
      case MetadataPropertyType.Integer:
        return new PropertyValue(new int[1]
        {
          (int) value.RawValue
        });
      case MetadataPropertyType.Double:
        return new PropertyValue(new double[1]
        {
          (double) value.RawValue
        });
      case MetadataPropertyType.String:
        return new PropertyValue(new string[1]
        {
          (string) value.RawValue
        });
      default:
        return null;
    }
  }

  protected bool IsNonEmptyArray(object value) => value != null && value.GetType().IsArray && ((Array) value).Length > 0;
}
