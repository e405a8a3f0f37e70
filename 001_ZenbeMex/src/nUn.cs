/// <summary>
/// Before handing each item to c().HUziFO, starts a new line on c() through HUziFb(false) and then
/// HUziFm when NeedsNewLine decides the item breaks from c().HUziFv().
/// </summary>
internal sealed class nUn : tUn {
  public nUn(HUz context, bUn options)
    : base(context, options) {
  }

  public override void RUziFd(dUt item) {
    if (this.NeedsNewLine(item)) {
      this.c().HUziFb(false);
      this.c().HUziFm(this.t().t(), null);
    }

    this.c().HUziFO(item);
  }

  private bool NeedsNewLine(dUt item) {
    // With no current item, num1 equals the item's own value, so num2 is 0.
    float num1 = this.c().HUziFv()?.j(false) ?? item.j(false);
    // V flips the sign; for example, num1 10 and item 12 give 2, or -2 when V is true.
    float num2 = ((aUj) item).V() ? num1 - item.j(false) : item.j(false) - num1;
    bool related = this.B(item);
    float num3 = this.c().HUziFv()?.Y()?.p(false) ?? 0.0f;
    float num4 = item.Y()?.p(false) ?? 0.0f;
    return !item.e() && this.n(item) || (double) num2 < -1.0 && (!related || !this.c().HUziFv().e() || !item.e() || !iUt.d((double) num3, (double) num4, 2.0));
  }
}
