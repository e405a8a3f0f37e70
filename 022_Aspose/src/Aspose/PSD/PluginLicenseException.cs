using System;
using System.Runtime.InteropServices;

namespace Aspose.PSD
{
    /// <summary>
    /// The exception that is thrown when Plugin license is not valid or expired.
    /// This exception is being thrown for 3rd party plugins
    /// </summary>
    [ComVisible(false)]
    public class PluginLicenseException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginLicenseException"/> class.
        /// </summary>
        public PluginLicenseException()
            : base("Plugin license is not valid or expired")
        {
            
        }
    }
}
