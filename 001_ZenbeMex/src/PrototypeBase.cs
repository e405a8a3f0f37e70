/// <summary>
/// Lets derived objects make shallow field-by-field copies through MemberwiseClone.
/// </summary>
internal abstract class PrototypeBase
{
  protected PrototypeBase()
  {
  }

  internal PrototypeBase Clone()
  {
    return (PrototypeBase) MemberwiseClone();
  }
}
