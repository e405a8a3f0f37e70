/*
 * Represents a Forms 2.0 toggle button control. The constructor sets the toggle kind and a default
 * size. Its state is read from and written to the base Value through J3a conversions.
 */
using Aspose;
using ZenbeMex.Fields;
using ZenbeMex.Drawing.Ole;

internal sealed class ToggleButtonControl : Oia
{
  private readonly Bja defaultSize = Bja.g(36.0, 40.0);

  internal ToggleButtonControl(string classId) : base(classId)
  {
    this.b(Xia.Toggle);
    // The default size is applied in the constructor, so every new control starts at 36 by 40.
    this.Q(this.defaultSize);
  }

  public override Forms2OleControlType Type
  {
    get
    {
      return Forms2OleControlType.ToggleButton;
    }
  }

  internal override Ria nypflhg7vgpvujfr2ufkjue4rldrbrw31RIy()
  {
    return Ria.ToggleButton;
  }

  internal Gs GetState()
  {
    return J3a.E(Value);
  }

  internal void SetState(Gs value)
  {
    this.p(J3a.F(value));
  }

  protected override string ClsidVirtual
  {
    get
    {
      return iEb.i(-613064925);
    }
  }
}
