/*
 * Rrb variant fixed to gsb.Blob, forwarding the flag and byte array.
 */
namespace ZenbeMex.Layout
{
    class Srb : Rrb
    {
        public Srb(bool rv, byte[] d)
            : base(gsb.Blob, rv, d)
        {
        }
    }
}
