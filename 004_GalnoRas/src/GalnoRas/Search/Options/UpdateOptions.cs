using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Options that the user sets before updating an index.
	/// </summary>
	[ComVisible(false)]
	public class UpdateOptions
	{
		private int threads;
		private bool async;
		private Cancellation cancellation;
		private bool autoDetectEncoding;
		private string encoding;
		private bool useRawTextExtraction;
		private SeparateProcessOptions separateProcessOptions;
		private MetadataIndexingOptions metadataIndexingOptions;
		private OcrIndexingOptions ocrIndexingOptions;
		private ImageIndexingOptions imageIndexingOptions;

		#region public

		/// <summary>
		/// Initializes new instance of this class.
		/// </summary>
		public UpdateOptions()
		{
			// default values:
			this.Threads = 1;
			this.IsAsync = false;
			this.Cancellation = null;
			this.AutoDetectEncoding = false;
			this.Encoding = null;
			this.UseRawTextExtraction = false;
			// Every sub-option object is created here, so none of the getters returns null after
			// construction.
			SetSeparateProcessOptions(new SeparateProcessOptions());
			SetMetadataIndexingOptions(new MetadataIndexingOptions());
			SetOcrIndexingOptions(new OcrIndexingOptions());
			SetImageIndexingOptions(new ImageIndexingOptions());
		}

		/// <summary>
		/// Gets or sets the number of threads to use while
		/// updating an index.
		/// </summary>
		public int Threads
		{
			get { return this.threads; }
			set { this.threads = value; }
		}

		/// <summary>
		/// Gets or sets value specifying whether to perform the
		/// updating process either in an asynchronous mode (<b>true</b>)
		/// or in synchronous mode (<b>false</b>).
		/// </summary>
		public bool IsAsync
		{
			get { return this.async; }
			set { this.async = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="GalnoRas.Search.Common.Cancellation">Cancellation</see> that 
		/// allows to stop the updating process.
		/// </summary>
		public Cancellation Cancellation
		{
			get { return this.cancellation; }
			set { this.cancellation = value; }
		}

		/// <summary>
		/// Gets or sets value specifying whether to detect encoding automatically.
		/// </summary>
		public bool AutoDetectEncoding
		{
			get { return this.autoDetectEncoding; }
			set { this.autoDetectEncoding = value; }
		}

		/// <summary>
		/// Gets or sets encoding of the text documents.
		/// </summary>
		public string Encoding
		{
			get { return encoding; }
			set { encoding = value; }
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
		/// Gets options for the indexes that are stored in the separate processes.
		/// </summary>
		public SeparateProcessOptions SeparateProcessOptions { get { return this.separateProcessOptions; } }
		private void SetSeparateProcessOptions(SeparateProcessOptions opt) { this.separateProcessOptions = opt; }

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
		/// Reads in the exact order Serialize writes, so both methods must change together.
		/// Cancellation is never written, so a loaded instance always has none.
		/// </summary>
		internal UpdateOptions(Stream stream)
		{
			//IN: threads
			this.Threads = BinarySerializer.ReadVarInt(stream);

			//IN: async
			this.IsAsync = BinarySerializer.ReadBool(stream);

			//IN: cancellation
			this.Cancellation = null;

			//IN: autoDetectEncoding
			this.AutoDetectEncoding = BinarySerializer.ReadBool(stream);

			//IN: encoding
			this.Encoding = BinarySerializer.ReadNullableString(stream);

			// IN: useRawTextExtraction
			this.UseRawTextExtraction = BinarySerializer.ReadBool(stream);

			// IN: separate process options
			SetSeparateProcessOptions(new SeparateProcessOptions(stream));

			// IN: metadata indexing options
			SetMetadataIndexingOptions(new MetadataIndexingOptions(stream));

			// IN: OCR indexing indexing options
			SetOcrIndexingOptions(new OcrIndexingOptions(stream));

			// IN: image indexing indexing options
			SetImageIndexingOptions(new ImageIndexingOptions(stream));
		}

		/// <summary>
		/// Metadata, OCR, image and separate-process options are cloned, but Cancellation is the
		/// same object in both copies, so changes made through either copy reach the other.
		/// </summary>
		internal UpdateOptions Clone()
		{
			// The sub-option objects built by this constructor are all replaced below.
			UpdateOptions clone = new UpdateOptions();

			// threads
			clone.Threads = this.Threads;

			// async
			clone.IsAsync = this.IsAsync;

			// cancellation
			clone.Cancellation = this.Cancellation;

			// autoDetectEncoding
			clone.AutoDetectEncoding = this.AutoDetectEncoding;

			// encoding
			clone.Encoding = this.Encoding;

			// useRawTextExtraction
			clone.UseRawTextExtraction = this.UseRawTextExtraction;

			// separate process options
			clone.SetSeparateProcessOptions(this.SeparateProcessOptions.Clone());

			// metadata indexing options
			clone.SetMetadataIndexingOptions(this.MetadataIndexingOptions.Clone());

			// OCR indexing indexing options
			clone.SetOcrIndexingOptions(this.OcrIndexingOptions.Clone());

			// image indexing indexing options
			clone.SetImageIndexingOptions(ImageIndexingOptions.Clone());

			return clone;
		}

		/// <summary>
		/// Sub-options, including separate-process options, are cloned, so later edits to this
		/// object do not reach the resolved options. Cancellation is passed by reference.
		/// </summary>
		internal SearchIndexOptions ToResolvedOptions()
		{
			return new SearchIndexOptions(
				this.Threads,
				this.IsAsync,
				this.Cancellation,
				this.AutoDetectEncoding,
				this.Encoding,
				this.UseRawTextExtraction,
				this.SeparateProcessOptions.Clone(),
				this.MetadataIndexingOptions.Clone(),
				this.OcrIndexingOptions.Clone(),
				this.ImageIndexingOptions.Clone());
		}

		/// <summary>
		/// Writes fields directly in the order the stream constructor reads them, and Cancellation
		/// is not written. Encoding uses the nullable string form, so a null value survives a save
		/// and load.
		/// </summary>
		internal void Serialize(Stream stream)
		{
			//OUT: threads
			BinarySerializer.WriteVarInt(threads, stream);

			//OUT: async
			BinarySerializer.Write(async, stream);

			//OUT: autoDetectEncoding
			BinarySerializer.Write(autoDetectEncoding, stream);

			//OUT: encoding
			BinarySerializer.WriteNullableString(encoding, stream);

			// OUT: useRawTextExtraction
			BinarySerializer.Write(this.UseRawTextExtraction, stream);

			// OUT: separate process options
			this.SeparateProcessOptions.WriteTo(stream);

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
