using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Merger.Exceptions
{
    /// <summary>
    /// Password Required exception.
    /// </summary>
    /// <remarks>Thrown if document is encrypted and no password provided or specified password is incorrect.</remarks>
    [ComVisible(false)]
    public class PasswordRequiredException : GalnoRasMergerException
    {
        /// <summary>
        /// For example, the name "b.docx" gives "Unable to open encrypted file 'b.docx'. Please
        /// specify password to load the document."
        /// </summary>
        private static string FormatName(string name)
        {
            var message = "Unable to open encrypted file '{0}'. Please specify password to load the document.";
            if (String.IsNullOrEmpty(message))
            {
                return "PasswordRequiredException";
            }
            return String.Format(message, name);
        }
    }
}
