/*
 * A bUi created with 9245 that returns rUZiFg().rUZiFz(), or 0 when rUZiFg returns null.
 */
namespace ZenbeMex.Up
{
    internal sealed class mUi : bUi
    {
        internal mUi() : base(9245)
        {
        }

        internal override int HUQiFcK()
        {
            // The check returns 0 on null so the second rUZiFg call below is never dereferenced as
            // null.
            if (rUZiFg() == null)
            {
                return 0;
            }
            return rUZiFg().rUZiFz();
        }

        internal override HUQ HUQiFL3()
        {
            HUQ clone = new mUi();
            HUQiFAK(clone);
            return clone;
        }
    }
}
