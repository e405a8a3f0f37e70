using System.Drawing;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Brush class
    /// </summary>
    public abstract class Brush
    {
        #region	Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Brush" /> class.
        /// </summary>
        protected Brush()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Instance of the brush</returns>
        internal virtual System.Drawing.Brush CreateBrush(SignatureConfig setting, int width, int height)
        {
            // The base returns null, so callers must handle null from a subtype that does not
            // override this. A non-null result is a disposable System.Drawing brush that the
            // caller owns.
            return null;
        }
        #endregion
    }
}
