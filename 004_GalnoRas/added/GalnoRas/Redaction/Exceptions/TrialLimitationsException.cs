using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Exceptions
{
    /// <summary>
    /// Thrown when an operation goes beyond what the unlicensed (trial) mode allows.
    /// </summary>
    [ComVisible(false)]
    public class TrialLimitationsException : GalnoRasRedactionException
    {
        public TrialLimitationsException(string message) : base(message)
        {
        }
    }
}
