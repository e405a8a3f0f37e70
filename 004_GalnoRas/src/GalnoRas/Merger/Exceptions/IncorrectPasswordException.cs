using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Merger.Exceptions
{
    /// <summary>
    /// Incorrect password exception.
    /// </summary>
    /// <remarks>Thrown if specified password for an encrypted document is incorrect.</remarks>
    [ComVisible(false)]
    public class IncorrectPasswordException : GalnoRasMergerException
    {
        /// <summary>
        /// The name goes into {0}. A null name gives empty quotes, because String.Format prints
        /// null as nothing.
        /// </summary>
        private static string FormatName(string name)
        {
            var message = "Unable to decrypt file '{0}'. Specified password is incorrect.";
            if (String.IsNullOrEmpty(message))
            {
                return "IncorrectPasswordException";
            }
            return String.Format(message, name);
        }
    }
}
