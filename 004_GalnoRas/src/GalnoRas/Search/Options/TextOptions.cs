using System;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Options that users sets before extracting textual content from documents.
	/// </summary>
	/// <example>
	/// This method shows how to use custom fields in the search.
	/// <code source="..\Examples\DotNet\Default.aspx.cs" region="Use custom fields in the search" lang="C#" />
	/// </example>
	/// <example>
	/// This method shows how to use custom fields in the search.
	/// <code source="..\Examples\VBNet\Default.aspx.vb" region="Use custom fields in the search" lang="VB.NET" />
	/// </example>
	/// <example>
	/// This method shows how to use custom fields in the search.
	/// <code source="..\Examples\CSharp\SearchTheIndex.cs" region="Use custom fields in the search" lang="C#" />
	/// </example>
	/// <example>
	/// This method shows how to use custom fields in the search.
	/// <code source="..\Examples\VisualBasic\SearchTheIndex.vb" region="Use custom fields in the search" lang="Visual Basic" />
	/// </example>
	[ComVisible(false)]
	public class TextOptions
	{
		private IFieldExtractor customExtractor;
		private DocumentField[] additionalFields;
		private Cancellation cancellation;
		private bool generateHead;
		private bool useRawTextExtraction;
		private MetadataIndexingOptions metadataIndexingOptions;
		private OcrIndexingOptions ocrIndexingOptions;
		private ImageIndexingOptions imageIndexingOptions;

		#region public

		/// <summary>
		/// Initializes new instance of <see cref="TextOptions" /> class.
		/// </summary>
		public TextOptions()
		{
			this.CustomExtractor = null;
			this.AdditionalFields = null;
			this.Cancellation = null;
			this.GenerateHead = true;
			this.UseRawTextExtraction = false;
			// The sub-option objects are created only here and in the stream constructor, so their
			// getters never return null.
			SetMetadataIndexingOptions(new MetadataIndexingOptions());
			SetOcrIndexingOptions(new OcrIndexingOptions());
			SetImageIndexingOptions(new ImageIndexingOptions());
		}

		/// <summary>
		/// Gets or sets custom field extractor that allows to use custom document
		/// field extraction rules within indexing process.
		/// </summary>
		public IFieldExtractor CustomExtractor
		{
			get { return this.customExtractor; }
			set { this.customExtractor = value; }
		}

		/// <summary>
		/// Gets or sets array of additional document fields that are stored
		/// in the index.
		/// </summary>
		public DocumentField[] AdditionalFields
		{
			get { return this.additionalFields; }
			set { this.additionalFields = value; }
		}

		/// <summary>
		/// Gets or sets the cancellation that allows to stop an indexing process.
		/// </summary>
		public Cancellation Cancellation
		{
			get { return this.cancellation; }
			set { this.cancellation = value; }
		}

		/// <summary>
		/// Gets or sets value specifying whether to allow or prohibit generating a document head
		/// while extracting textual content from it.
		/// </summary>
		public bool GenerateHead
		{
			get { return this.generateHead; }
			set { this.generateHead = value; }
		}

		/// <summary>
		/// Gets or sets value specifying whether to use raw text extraction instead of formatted 
		/// if file type supports it.
		/// </summary>
		public bool UseRawTextExtraction
		{
			get { return this.useRawTextExtraction; }
			set { this.useRawTextExtraction = value; }
		}

		/// <summary>
		/// Gets metadata indexing options.
		/// </summary>
		public MetadataIndexingOptions MetadataIndexingOptions { get { return this.metadataIndexingOptions; } }
		private void SetMetadataIndexingOptions(MetadataIndexingOptions opt) { this.metadataIndexingOptions = opt; }

		/// <summary>
		/// Gets optical character recogniton (OCR) options.
		/// </summary>
		public OcrIndexingOptions OcrIndexingOptions { get { return this.ocrIndexingOptions; } }
		private void SetOcrIndexingOptions(OcrIndexingOptions opt) { this.ocrIndexingOptions = opt; }

		/// <summary>
		/// Gets image indexing options.
		/// </summary>
		public ImageIndexingOptions ImageIndexingOptions { get { return this.imageIndexingOptions; } }
		private void SetImageIndexingOptions(ImageIndexingOptions opt) { this.imageIndexingOptions = opt; }

		#endregion public

		#region internal

		/// <summary>
		/// Fields are read in the exact order Serialize writes them, and changing either method
		/// alone breaks loading saved data. CustomExtractor and Cancellation are never written, so
		/// they always come back null.
		/// </summary>
		internal TextOptions(Stream stream)
		{
			// IN: customExtractor
			this.CustomExtractor = null;

			// IN: additionalFields
			if (BinarySerializer.ReadBool(stream))
			{
				// The flag read above separates null from empty: a saved empty array comes back as
				// an empty array, not null.
				int count = BinarySerializer.ReadVarInt(stream);
				this.AdditionalFields = new DocumentField[count];
				for (int i = 0; i < this.AdditionalFields.Length; i++)
					this.AdditionalFields[i] = new DocumentField(stream);
			}

			// IN: cancellation
			this.Cancellation = null;

			// IN: generateHead
			this.GenerateHead = BinarySerializer.ReadBool(stream);

			// IN: useRawTextExtraction
			this.UseRawTextExtraction = BinarySerializer.ReadBool(stream);

			// IN: metadata indexing options
			this.SetMetadataIndexingOptions(new MetadataIndexingOptions(stream));

			// IN: OCR indexing indexing options
			this.SetOcrIndexingOptions(new OcrIndexingOptions(stream));

			// IN: image indexing indexing options
			this.SetImageIndexingOptions(new ImageIndexingOptions(stream));
		}

		/// <summary>
		/// Threads, async mode, cancellation, encoding and separate-process settings come from
		/// SearchDefaults. Only raw text extraction and the three sub-options come from this
		/// instance, and AdditionalFields, GenerateHead and CustomExtractor are not passed on. The
		/// sub-options are cloned so the result does not share them with this object.
		/// </summary>
		internal SearchIndexOptions ToResolvedOptions()
		{
			return new SearchIndexOptions(
				SearchDefaults.DefaultIndexingOptions.Threads,
				SearchDefaults.DefaultIndexingOptions.IsAsync,
				SearchDefaults.DefaultCancellation,
				SearchDefaults.DefaultIndexingOptions.AutoDetectEncoding,
				SearchDefaults.DefaultIndexingOptions.Encoding,
				this.useRawTextExtraction,
				SearchDefaults.DefaultIndexingOptions.SeparateProcessOptions,
				this.MetadataIndexingOptions.Clone(),
				this.OcrIndexingOptions.Clone(),
				this.ImageIndexingOptions.Clone());
		}

		/// <summary>
		/// All three unsupported-property checks run before anything is written, so a refused call
		/// leaves the stream untouched rather than half-written.
		/// </summary>
		internal virtual void Serialize(Stream stream)
		{
			// OUT: customExtractor
			if (this.CustomExtractor != null)
				throw new ArgumentException("Serialization of the CustomExtractor property is not supported.");

			// OUT: cancellation
			if (this.Cancellation != null)
				throw new ArgumentException("Serialization of the Cancellation property is not supported.");

			// OUT: OCR connector
			if (this.OcrIndexingOptions.OcrConnector != null)
				throw new ArgumentException("Serialization of the OcrConnector property is not supported.");

			// OUT: additionalFields
			BinarySerializer.Write(this.AdditionalFields != null, stream);
			// A null array writes only the false flag, while an empty one writes true followed by
			// a zero count.
			if (this.AdditionalFields != null)
			{
				BinarySerializer.WriteVarInt(this.AdditionalFields.Length, stream);
				for (int i = 0; i < this.AdditionalFields.Length; i++)
					this.AdditionalFields[i].WriteTo(stream);
			}

			// OUT: generateHead
			BinarySerializer.Write(this.GenerateHead, stream);

			// OUT: useRawTextExtraction
			BinarySerializer.Write(this.UseRawTextExtraction, stream);

			// OUT: metadata indexing options
			this.MetadataIndexingOptions.Serialize(stream);

			// OUT: OCR indexing indexing options
			this.OcrIndexingOptions.Serialize(stream);

			// OUT: image indexing indexing options
			this.ImageIndexingOptions.Serialize(stream);
		}
        
		#endregion internal
	}
}
