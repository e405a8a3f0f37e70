/// <summary>
/// Each visit calls b()'s HUziFb(false), then HUziFO(d), then HUziFm(m().O(), null), in that order.
/// </summary>
internal sealed class ResetAndApplyVisitor : PUz
{
 public ResetAndApplyVisitor(HUz d, oUz v) : base(d, v)
 {
 }

 public override void RUziFd(dUt d)
 {
   this.b().HUziFb(false);
   this.b().HUziFO(d);
   dUM cM = this.m().O();
   this.b().HUziFm(cM, null);
 }
}
