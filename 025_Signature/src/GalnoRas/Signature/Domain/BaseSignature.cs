/*
 * Abstract, memberless signature base; its protected constructor lets only derived classes create
 * instances.
 */
namespace GalnoRas.Signature.Domain
{
    using System.Drawing.Drawing2D;
    using GalnoRas.Signature.Options;

    public abstract class BaseSignature
    {
        #region Constructors and Destructors

        protected BaseSignature()
        {
        }

        #endregion
    }
}
