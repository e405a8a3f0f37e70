using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata
{
    /// <summary>
    /// Licence implementation
    /// </summary>
    [ComVisible(false)]
    public sealed class License
    {
        private KeyGenerator keyGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class
        /// </summary>
        public License()
        {
			// Every new instance goes through the resource invoker with itself as the only
			// argument.
			MyMethod();
        }

        /// <summary>
        /// Set product license
        /// </summary>
        /// <param name="filePath">Path to license.</param>
        public void SetLicense(string filePath)
        {
			// Both SetLicense overloads pass this instance and the argument to the invoker
			// unchanged, with no argument checks here.
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "JY&L*R@'K5", new object[] {this, filePath});
        }

        /// <summary>
        /// Set product license from the stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        public void SetLicense(Stream stream)
        {
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "Ln:61R@'K:", new object[] {this, stream});
        }

		private void MyMethod()
		{
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "24gG3R@'Jc", new object[] { this });
		}
	}
}
