using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Settings of the text storage.
	/// </summary>
	[Serializable]
	[ComVisible(false)]
	public class TextStorageSettings
	{
		private IndexSettings indexSettings;
		private Compression compression = Compression.Normal;

		/// <summary>
		/// Initializes new instance of <see cref="TextStorageSettings" /> class.
		/// </summary>
		/// <param name="compression">Degree of the compression of the documents stored in the text storage.</param>
		public TextStorageSettings(Compression compression)
		{
			this.compression = compression;
		}

		/// <summary>
		/// Gets or sets degree of the compression of the documents stored in the text storage.
		/// </summary>
		public Compression Compression
		{
			get { return this.compression; }
			set
			{
				// Once attached index settings report read-only, new values are ignored silently
				// rather than rejected. Before settings are attached, the value can always change.
				if (indexSettings == null || !indexSettings.IsReadOnly())
					this.compression = value;
			}
		}

		internal IndexSettings GetIndexSettings() { return this.indexSettings; }
		/// <summary>
		/// Attaching settings here is what makes the Compression setter honour read-only mode.
		/// </summary>
		internal void SetIndexSettings(IndexSettings settings) { this.indexSettings = settings; }
	}
}
