/*
 * Supplies a fixed default value of 89.0 together with a label read from resources.
 */
#nullable disable
internal sealed class DefaultScaleInfo : RegisteredEntity
{
  internal override double GetDefaultValue()
  {
    return 89.0;
  }

  internal override string GetLabel()
  {
    return ResourceStrings2.GetString(-923453176);
  }
}
