/*
 * Subclass whose only code is a constructor handing MGa a looked-up key, true, MIa.Cc and a
 * two-item MIa array.
 */
namespace aspose {
    internal sealed class BJa : MGa {

        internal BJa() : base(iEb.i(-613125239), true, MIa.Cc, mMa.o(new MIa[] { MIa.Dc, MIa.Cc })) {
        }
    }
}
