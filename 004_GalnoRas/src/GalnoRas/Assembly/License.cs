using System;
using System.IO;

namespace GalnoRas.Assembly
{
	/// <summary>
	/// Allows developers to set GalnoRas.Assembly license.
	/// </summary>
	public class License
	{
		/// <summary>
		/// Sets license by its name.
		/// </summary>
		/// <param name="licenseName">Name of the GalnoRas.Assembly license file.
		/// This file must be embedded as a resource in calling assembly.</param>
		public void SetLicense(string licenseName)
		{
			// The instance itself is passed first, ahead of the license name.
			object[] argsArray = new object[] { this, licenseName };
			Type[] paramsTypes = null;
			Type[] argsTypes = null;
			// The calling assembly is taken here, inside SetLicense, because the license resource
			// is looked up in it. Moving this call into a helper would name this assembly instead.
			object[] genericArgsTypes = new object[] { System.Reflection.Assembly.GetCallingAssembly() };

			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "3h2h6R@'J@",
				argsArray, paramsTypes, argsTypes, genericArgsTypes);
		}

		/// <summary>
		/// Sets license from a stream.
		/// </summary>
		/// <param name="stream">Stream that contains license file.</param>
		public void SetLicense(Stream stream)
		{
            object[] argsArray = new object[] { this, stream };
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "/=`?(R@'JA", argsArray);
		}

		internal void ApplyLicense(object license)
		{
			object[] argsArray = new object[] { this, license };
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "\\=B1_R@'J>", argsArray);
		}

		/// <summary>
		/// Gets a value indicating whether this is a valid license.
		/// </summary>
		/// <returns>True if this is a valid license.</returns>
		public bool IsLicensed
		{
			get
			{
				return IsLicenseValid();
			}
		}

		/// <summary>
		/// The result is unboxed, so a null or non-Boolean result throws.
		/// </summary>
		private static Boolean IsLicenseValid()
		{
			Boolean result = (Boolean)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "c((DtR@'J>", null);
			return  result;
		}
	}
}
