namespace Aspose.PSD
{
    internal sealed partial class StreamCopier
    {
        #region Constructor
        public StreamCopier()
        {
        }
        #endregion

        #region Public Methods

        #region Streams

        /// <summary>
        /// Copies starting at the current positions of both containers, passing the bytes
        /// left in a as the count argument.
        /// </summary>
        public static void CopyStream(StreamContainer a, StreamContainer b)
        {
            CopyStream(a, a.Position, a.Length - a.Position, b, b.Position);
        }
        #endregion

        #endregion
    }
}
