/// <summary>
/// Acts only when d.n() is 5: passes d to v(), then calls B() on v.
/// </summary>
internal sealed class KindFiveHandler : qUt
{
 internal override void qUtiFd(dUD d, hUt v)
 {
   if (d.n() != (MUL)5)
   {
   return;
   }
   this.v(d);
   v.B();
 }
}
