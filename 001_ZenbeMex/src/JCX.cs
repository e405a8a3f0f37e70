/*
 * Subclass of oCX whose GC9 result hooks pass keyword 3 to the base and treat every other keyword
 * as 2, resolving results through the GC9 from U().hC9iFd(); it also builds SCX wrappers and new
 * JCX ranges.
 */
using System.Runtime.CompilerServices;

internal class JCX : oCX
{
   public JCX(int index, WC9 wb) : base(index, wb)
   {
   }

   public JCX(int index, int length, WC9 wb) : base(index, length, wb)
   {
   }

   public JCX(bool isStarted, int index, WC9 wb) : base(isStarted, index, wb)
   {
   }

   public JCX(bool isStarted, int index, int length, WC9 wb) : base(isStarted, index, length, wb)
   {
   }

   internal JCX(int index, int length, int options, WC9 nodeStream) : base(index, length, options, nodeStream)
   {
   }

   internal override tC1 GC9iFb(int rtfKeyword)
   {
      if (3 == rtfKeyword)
         return base.GC9iFb(rtfKeyword);

      // Every keyword other than 3 becomes 2, so 0 and 5 both become 2.
      rtfKeyword = 2;
      GC9 memRes = U().hC9iFd();
      // When T() is true, the unranged result is wrapped in an mF4 carrying this range instead of
      // asking memRes for a ranged one.
      if (!T())
         return memRes.GC9iFm(rtfKeyword, VCXiFd(), VCXiFv());
      return new mF4(VCXiFd(), VCXiFv(), memRes.GC9iFb(rtfKeyword));
   }

   internal override tC1 GC9iFm(int rtfKeyword, int index, int length)
   {
      if (3 == rtfKeyword)
         return base.GC9iFm(rtfKeyword, index, length);

      rtfKeyword = 2;
      GC9 memRes = U().hC9iFd();
      if (!T())
         return memRes.GC9iFm(rtfKeyword, index, length);
      return new mF4(index, length, memRes.GC9iFb(rtfKeyword));
   }

   internal override NCX UCXiFA(GC9 rtfKeyword)
   {
      // The cast throws InvalidCastException unless the argument is a WC9.
      return new SCX((WC9)rtfKeyword);
   }

   internal override UCX UCXiFp(int position, int length)
   {
      // The new instance reuses this one's d and t and differs only in position and length.
      return new JCX(this.d, position, length, this.t);
   }
}
