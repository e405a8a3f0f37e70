/*
 * Abstract ATa subclass whose overrides take their answers from the aUa state returned by P, and
 * give false at once when Lma1RIi holds.
 */
namespace aspose
{
    using System.Runtime.CompilerServices;

  internal abstract class BTa : ATa
  {
    protected BTa(WTa writeInfo, int header) : base(writeInfo, header, int.MaxValue)
    {
    }

    internal override bool ATa1RIk(ATa other)
    {
      if (this.Lma1RIi())
        return false;
      int ownKey = this.ATa1RIL();
      int otherKey = other.ATa1RIL();
      if (ownKey != otherKey)
        return false;
      // States 1 and 3 qualify, so 0, 2 and any other value give false.
      aUa state = this.P();
      return state == (aUa) 1 || state == (aUa) 3;
    }

    [SpecialName]
    internal override bool ATa1RIE() => this.P() != (aUa) 0;

    [SpecialName]
    internal override VTa ATa1RIM() => (VTa) (-2147483647);

    [SpecialName]
    internal override VTa ATa1RIN() => (VTa) int.MinValue;

    [SpecialName]
    protected override bool ATa1RII()
    {
      if (this.Lma1RIi())
        return false;
      // State 3 passes both this check and the state test in ATa1RIk.
      aUa state = this.P();
      return state == (aUa) 2 || state == (aUa) 3;
    }
  }
}
