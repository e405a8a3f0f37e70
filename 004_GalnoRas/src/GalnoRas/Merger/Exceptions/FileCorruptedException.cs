/*
 * Defines an exception type derived from GalnoRasMergerException whose private helper puts a file
 * name into a load-failure message.
 */
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Merger.Exceptions
{
    /// <summary>
    /// File corrupted exception.
    /// </summary>
    /// <remarks>Thrown if specified file is corrupted.</remarks>
    [ComVisible(false)]
    public class FileCorruptedException : GalnoRasMergerException
    {
        private static string FormatName(string name)
        {
            var message = "Could not load file '{0}'. Specified file is corrupted.";
            if (String.IsNullOrEmpty(message))
            {
                return "FileCorruptedException";
            }
            // The name fills the {0} slot, so "a.docx" yields "Could not load file 'a.docx'.
            // Specified file is corrupted."
            return String.Format(message, name);
        }
    }
}
