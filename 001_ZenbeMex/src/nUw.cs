/*
 * oUAiFv needs a non-null ZCriFB(B()) result, plus m() passing its O/u check.
 */
using ZenbeMex;

internal sealed class nUw : cUw {
  internal nUw(OU1 owner, string name)
    : base(owner, name, (nUi) null, (paR) null) {
  }

  internal override bool oUAiFv(ZCr source, GU9 context) {
    return (!this.m().O() || this.m().u()) && source.ZCriFB(this.B()) != null;
  }
}
