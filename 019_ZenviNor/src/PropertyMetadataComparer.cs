/*
 * Orders PropertyInfo objects by ascending metadata token. If either argument is not a
 * PropertyInfo, including null, the pair compares as equal.
 */
using System.Collections;
using System.Reflection;

#nullable enable
internal sealed class PropertyMetadataComparer : IComparer
{
  public int Compare(object? x, object? y)
  {
    if (!(x is PropertyInfo propertyInfo1) || !(y is PropertyInfo propertyInfo2))
      return 0;
    if (propertyInfo1.MetadataToken < propertyInfo2.MetadataToken)
      return -1;
    return propertyInfo1.MetadataToken > propertyInfo2.MetadataToken ? 1 : 0;
  }
}
