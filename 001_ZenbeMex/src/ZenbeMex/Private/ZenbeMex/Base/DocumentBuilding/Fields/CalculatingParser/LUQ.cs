/*
 * Supplies an integer taken from the oU7iFg() value, or 0 when that is null, and makes copies of
 * itself.
 */
namespace ZenbeMex.Private.ZenbeMex.Base.DocumentBuilding.Fields.CalculatingParser
{
    internal sealed class LUQ : rUQ
    {
        internal LUQ() : base(9245)
        {
        }

        internal override int cUQiFcK()
        {
            // Returns 0 instead of calling oU7iFz() on a null value.
            if (oU7iFg() == null)
            {
                return 0;
            }

            return oU7iFg().oU7iFz();
        }

        internal override cUQ cUQiFL3()
        {
            // The copy is built here so it stays an LUQ; cUQiFAK then fills it from this instance.
            cUQ copy = new LUQ();
            cUQiFAK(copy);
            return copy;
        }
    }
}
