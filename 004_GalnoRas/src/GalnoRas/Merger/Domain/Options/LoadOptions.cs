using System.Text;

namespace GalnoRas.Merger.Domain.Options
{
	/// <summary>
	/// Represents class holds options for document loading
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class LoadOptions : ILoadOptions
	{
		#region Defaults
		
		/// <summary>
		/// Gets document loading options contains default values
		/// </summary>
		internal static readonly LoadOptions Default = new LoadOptions(FileType.Unknown);
		
		#endregion

		#region Members

		/// <summary>
		/// These fields are set only through Init, so after construction Type and Encoding are
		/// never null and no member changes any of them later.
		/// </summary>
		private FileType fileType;
		public FileType Type => fileType;
		private void SetType(FileType value) => fileType = value;

		private string extension;
		public string Extension => extension;
		private void SetExtension(string value) => extension = value;

		private string password;
		public string Password => password;
		private void SetPassword(string value) => password = value;

		private Encoding encoding;
		public Encoding Encoding => encoding;
		private void SetEncoding(Encoding value) => encoding = value;
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of the file.</param>
		public LoadOptions(FileType fileType)
		{
			// Constructors without an encoding use Encoding.Default, which on .NET Framework is
			// the system ANSI code page. Constructors without a password store string.Empty.
			Init(null, fileType, string.Empty, Encoding.Default);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="password">The password.</param>
		public LoadOptions(string password)
		{
			// Type stays FileType.Unknown here, so Extension becomes FileType.Unknown's extension.
			Init(null, FileType.Unknown, password, Encoding.Default);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="password">The password.</param>
		/// <param name="encoding">Encoding type of the file</param>
		public LoadOptions(string password, Encoding encoding)
		{
			Init(null, FileType.Unknown, password, encoding);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of the file.</param>
		public LoadOptions(FileType fileType, string password)
		{
			Init(null, fileType, password, Encoding.Default);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="fileType">Type of the file.</param>
		/// <param name="password">Password to access the document</param>
		/// <param name="encoding">Encoding type of the file</param>
		public LoadOptions(FileType fileType, string password, Encoding encoding)
		{
			Init(null, fileType, password, encoding);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="extension">The document extension (type) to create (loaded) file</param>
		/// <param name="fileType">Type of the file</param>
		/// <param name="password">Password to access the document</param>
		/// <param name="encoding">Encoding type of the file</param>
		public LoadOptions(string extension, FileType fileType, string password, Encoding encoding)
		{
			Init(extension, fileType, password, encoding);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="iniFileType">The ini type of the file</param>
		/// <param name="fileType">Type of the file</param>
		/// <param name="password">Password to access the document</param>
		/// <param name="encoding">Encoding type of the file</param>
		public LoadOptions(FileType iniFileType, FileType fileType, string password, Encoding encoding)
		{
			// The extension comes from iniFileType while Type comes from fileType, so the two can
			// differ. If iniFileType has an empty extension, Init falls back to fileType's
			// extension.
			if (iniFileType == null)
			{
				throw new System.ArgumentNullException("iniFileType");
			}

			Init(iniFileType.Extension, fileType, password, encoding);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="iniFileType">The ini type of the file</param>
		/// <param name="fileType">Type of the file</param>
		/// <param name="password">Password to access the document</param>
		public LoadOptions(FileType iniFileType, FileType fileType, string password)
		{
			if (iniFileType == null)
			{
				throw new System.ArgumentNullException("iniFileType");
			}
			
			Init(iniFileType.Extension, fileType, password, Encoding.Default);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="iniFileType">>The ini type of the file</param>
		/// <param name="fileType">Type of the file</param>
		public LoadOptions(FileType iniFileType, FileType fileType)
		{
			if (iniFileType == null)
			{
				throw new System.ArgumentNullException("iniFileType");
			}

			Init(iniFileType.Extension, fileType, string.Empty, Encoding.Default);
		}

		#endregion

		#region Methods

		/// <summary>
		/// All constructors share this method. fileType and encoding must be non-null, but password
		/// is stored as given, including null. Both checks run before any field is set.
		/// </summary>
		private void Init(string extension, FileType fileType, string password, Encoding encoding)
		{
			if (fileType == null)
			{
				throw new System.ArgumentNullException("fileType");
			}

			if (encoding == null)
			{
				throw new System.ArgumentNullException("encoding");
			}

			// An explicit extension wins, and null or empty means the file type's own extension.
			// For example, Init(null, t, ...) gives Extension == t.Extension.
			if (string.IsNullOrEmpty(extension))
			{
				this.SetExtension(fileType.Extension);
			}
			else
			{
				this.SetExtension(extension);
			}

			this.SetType(fileType);
			this.SetPassword(password);
			this.SetEncoding(encoding);
		}

		#endregion
	}
}
