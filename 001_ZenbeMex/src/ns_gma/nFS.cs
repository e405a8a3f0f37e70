/*
 * Wraps a byte array for a cFS descriptor, passing it through xFt.k both when it is stored and
 * each time v, or c, which returns the same, hands it out.
 */
namespace ns_gma
{
    internal sealed class nFS : dFS
    {
        #region Constructors

        public nFS(cFS descriptor, byte[] bytes) : base(false, descriptor)
        {
            _bytes = xFt.k(bytes);
        }

        #endregion

        #region Methods

        public byte[] v()
        {
            return xFt.k(_bytes);
        }

        public byte[] c()
        {
            return v();
        }

        #endregion

        #region Fields

        internal readonly byte[] _bytes;

        #endregion
    }
}
