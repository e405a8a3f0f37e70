/*
 * Holds one validity flag, false until code inside this assembly sets it through SetIsValid.
 */
using System.Security.Cryptography.X509Certificates;

namespace GalnoRas.Signature.Domain
{
    public class VerificationResult
    {
        public VerificationResult() { }

        public bool IsValid { get; private set; }

        internal void SetIsValid(bool value)
        {
            this.IsValid = value;
        }

    }
}
