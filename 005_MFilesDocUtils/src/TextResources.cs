namespace MFiles.ComplianceKit.Resources
{
	/// <summary>
	/// The compliance kit's texts that this library shows.
	/// </summary>
	internal static class TextResources
	{
		/// <summary>
		/// {0} is the file extension.
		/// </summary>
		public static string UnsupportedFileType
		{
			get { return "Unsupported file type {0}."; }
		}
	}
}
