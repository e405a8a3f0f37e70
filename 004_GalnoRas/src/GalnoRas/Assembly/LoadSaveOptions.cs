using System;

namespace GalnoRas.Assembly
{
	/// <summary>
	/// Container for load and save options which can specify the output.
	/// </summary>
	public class LoadSaveOptions : ResourceOptions
	{
		/// <summary>
		/// SaveFormat stays at the default value of FileFormat.
		/// </summary>
		public LoadSaveOptions() { }

		/// <summary>
		/// Initialize new instance of <see cref="LoadSaveOptions"/> class with specified <see cref="FileFormat"/>.
		/// </summary>
		/// <param name="saveFormat">Format of output document.</param>
		public LoadSaveOptions(FileFormat saveFormat)
		{
			_saveFormat = saveFormat;
		}

		/// <summary>
		/// Specifies output format of document.
		/// </summary>
		public FileFormat SaveFormat
		{
			get { return _saveFormat; }
			set { _saveFormat = value; }
		}

		/// <summary>
		/// Gets \ Sets Base Uri of web resource which refer to document content.
		/// </summary>
		public string ResourceLoadBaseUri
		{
			get { return _resourceLoadBaseUri; }
			set
			{
				// Null is rejected; an empty string, the initial value, is allowed.
				if (value == null) throw new ArgumentNullException("value");
				_resourceLoadBaseUri = value;
			}
		}

		/// <summary>
		/// Gets the folder or relative folder path to the exported images.
		/// </summary>
		public string ResourceSaveFolder
		{
			get { return _resourceSaveFolder; }
			set
			{
				// Null is rejected, so the getter never returns null.
				if (value == null) throw new ArgumentNullException("value");
				_resourceSaveFolder = value;
			}
		}

		#region Private Fields
		private FileFormat _saveFormat;
		private string _resourceLoadBaseUri = String.Empty;
		private string _resourceSaveFolder = String.Empty;
		#endregion Private Fields
	}
}
