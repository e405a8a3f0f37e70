/*
 * Base for extensions that can be copied. Clone makes a shallow copy, so any reference-type fields
 * stay shared between the copies.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public abstract class SignatureExtension : ICloneable
    {
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        internal virtual void Initialize()
        {
        }
    }
}
