  /// <summary>
  /// Type code 1 matches enabled options, type code 0 matches disabled ones, and any other code
  /// matches nothing.
  /// </summary>
  internal sealed class ValidityCheck : TypedObjectBase
  {
    public override bool Matches(RenderOptions4 a)
    {
      if (GetTypeCode() == 1 && a.GetEnabled())
      {
        return true;
      }
      if (GetTypeCode() != 0)
      {
        return false;
      }
      return !a.GetEnabled();
    }
  }
