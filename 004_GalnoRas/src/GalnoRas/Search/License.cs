using GalnoRas.Search.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search
{
	/// <summary>
	/// Allows to set license.
	/// </summary>
	[ComVisible(false)]
	public sealed class License
	{
		#region Fields

		/// <summary>
		/// Static, so the bytes are shared by every License instance. It starts as an empty array,
		/// so GetLicenseData never returns null.
		/// </summary>
		static byte[] licenseBytes = new byte[0];
		readonly KeyGenerator keyGenerator;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="License"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Excluded")]
		public License()
		{
			keyGenerator = new KeyGenerator();
		}
		#endregion

        #region Methods

        /// <summary>
        /// Sets GalnoRas.Search license.
        /// </summary>
        /// <param name="filePath">License file path.</param>
        /// <exception cref="FileNotFoundException">License file is not found.</exception>
        /// <exception cref="SecurityException">FileIOPermission is not allowed.</exception>
        public void SetLicense(string filePath)
        {
			// The file is opened read-only and closed once the stream overload returns.
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				SetLicense(stream);
			}
        }

		/// <summary>
		/// Sets GalnoRas.Search license.
		/// </summary>
		/// <param name="stream">Stream that must contain a valid license.</param>
		/// <exception cref="System.IO.FileNotFoundException">License file is not found.</exception>
		/// <exception cref="System.Security.SecurityException">FileIOPermission is not allowed.</exception>
		public void SetLicense(Stream stream)
		{
			// The instance and the stream are handed to the invoker together as its arguments.
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "YFM5VR@'IU", new object[] { this, stream });
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The stream is rewound both before and after reading, so the bytes are read from the
		/// start and later readers also start there. This needs a seekable stream with a known
		/// Length.
		/// </summary>
		static void LoadLicenseFile(Stream stream)
		{
			stream.Seek(0, SeekOrigin.Begin);
			licenseBytes = new byte[stream.Length];
			stream.Read(licenseBytes, 0, licenseBytes.Length);
			stream.Seek(0, SeekOrigin.Begin);
		}

		static void ApplyLicense()
		{
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "9:VWGR@'I]", null);
		}

		static void ValidateLicense()
		{
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "_jm?jR@'I\\", null);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns the shared array itself, not a copy.
		/// </summary>
		internal static byte[] GetLicenseData()
		{
			return licenseBytes;
		}

		#endregion
	}
}
