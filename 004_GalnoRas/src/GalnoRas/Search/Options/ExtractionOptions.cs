using System;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Represents the <see cref="T:GalnoRas.Search.SearchIndex" /> extraction options.
	/// </summary>
	[ComVisible(false)]
	public class ExtractionOptions
	{
		private IFieldExtractor customExtractor;
		private bool autoDetectEncoding;
		private string encoding;
		private bool useRawTextExtraction;
		private MetadataIndexingOptions metadataIndexingOptions;
		private OcrIndexingOptions ocrIndexingOptions;
		private ImageIndexingOptions imageIndexingOptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Search.Options.ExtractionOptions" /> class.
		/// </summary>
		public ExtractionOptions()
		{
			CustomExtractor = null;
			AutoDetectEncoding = false;
			Encoding = null;
			UseRawTextExtraction = false;
			// Default construction always creates all three nested option sets, so their getters
			// never return null on a new instance.
			SetMetadataIndexingOptions(new MetadataIndexingOptions());
			SetOcrIndexingOptions(new OcrIndexingOptions());
			SetImageIndexingOptions(new ImageIndexingOptions());
		}

		/// <summary>
		/// Reads fields in exactly the order Serialize writes them. The custom extractor is never
		/// stored in the stream, so it is always null after a restore.
		/// </summary>
		internal ExtractionOptions(Stream stream)
		{
			CustomExtractor = null;
			AutoDetectEncoding = BinarySerializer.ReadBool(stream);
			Encoding = BinarySerializer.ReadNullableString(stream);
			UseRawTextExtraction = BinarySerializer.ReadBool(stream);
			SetMetadataIndexingOptions(new MetadataIndexingOptions(stream));
			SetOcrIndexingOptions(new OcrIndexingOptions(stream));
			SetImageIndexingOptions(new ImageIndexingOptions(stream));
		}

		/// <summary>
		/// The three nested option sets are stored as returned by the IndexingOptions getters. The
		/// extractor and OCR connector come from the arguments.
		/// </summary>
		internal ExtractionOptions(IndexingOptions options, IFieldExtractor extractor, IOcrConnector ocrConnector)
		{
			CustomExtractor = extractor;
			AutoDetectEncoding = options.AutoDetectEncoding;
			Encoding = options.Encoding;
			UseRawTextExtraction = options.UseRawTextExtraction;
			SetMetadataIndexingOptions(options.MetadataIndexingOptions);
			SetOcrIndexingOptions(options.OcrIndexingOptions);
			// This must follow SetOcrIndexingOptions. Before that call the OCR options field is
			// still null here, so setting the connector earlier would throw a
			// NullReferenceException.
			OcrIndexingOptions.OcrConnector = ocrConnector;
			SetImageIndexingOptions(options.ImageIndexingOptions);
		}

		/// <summary>
		/// The custom extractor is shared by reference. The nested option sets go through their own
		/// Clone methods. The defaults created by the parameterless constructor are replaced at
		/// once.
		/// </summary>
		internal ExtractionOptions Clone()
		{
			ExtractionOptions extractionOptions = new ExtractionOptions();
			extractionOptions.CustomExtractor = CustomExtractor;
			extractionOptions.AutoDetectEncoding = AutoDetectEncoding;
			extractionOptions.Encoding = Encoding;
			extractionOptions.UseRawTextExtraction = UseRawTextExtraction;
			extractionOptions.SetMetadataIndexingOptions(MetadataIndexingOptions.Clone());
			extractionOptions.SetOcrIndexingOptions(OcrIndexingOptions.Clone());
			extractionOptions.SetImageIndexingOptions(ImageIndexingOptions.Clone());
			return extractionOptions;
		}

		/// <summary>
		/// Threads, async mode, cancellation and separate-process options always come from
		/// SearchDefaults, not from this object. The custom extractor is not passed on. The nested
		/// option sets are cloned before being handed over.
		/// </summary>
		internal SearchIndexOptions ToSettings()
		{
			int threads = SearchDefaults.DefaultIndexingOptions.Threads;
			bool isAsync = SearchDefaults.DefaultIndexingOptions.IsAsync;
			Cancellation cancellation = SearchDefaults.DefaultCancellation;
			bool autoDetectEncoding = AutoDetectEncoding;
			string encoding = Encoding;
			return new SearchIndexOptions(threads, isAsync, cancellation, autoDetectEncoding, encoding, UseRawTextExtraction, SearchDefaults.DefaultIndexingOptions.SeparateProcessOptions, MetadataIndexingOptions.Clone(), OcrIndexingOptions.Clone(), ImageIndexingOptions.Clone());
		}

		/// <summary>
		/// Gets or sets <see cref="T:GalnoRas.Search.Common.IFieldExtractor">custom field extarctor</see>.
		/// </summary>
		public IFieldExtractor CustomExtractor
		{
			get
			{
				return customExtractor;
			}
			set
			{
				customExtractor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that text extractor will automatically detect encoding of the text document.
		/// When calling the <see cref="M:GalnoRas.Search.SearchIndex.Add(System.String,GalnoRas.Search.Options.ExtractionOptions)">SearchIndex.Add</see> method you can apply these options to one document only. 
		/// To apply to all documents in the index use 
		/// <see cref="P:GalnoRas.Search.Options.IndexingOptions.ExtractionOptions">IndexingOptions.ExtractionOptions</see> option.
		/// </summary>
		/// <value><strong>true</strong> for automatic detect encoding; <strong>false</strong> for use only documents encoding.
		/// The default value is <strong>false</strong>.</value>
		public bool AutoDetectEncoding
		{
			get
			{
				return autoDetectEncoding;
			}
			set
			{
				autoDetectEncoding = value;
			}
		}

		/// <summary>
		/// Gets or sets encoding of the text document. 
		/// When calling the <see cref="M:GalnoRas.Search.SearchIndex.Add(System.String,GalnoRas.Search.Options.ExtractionOptions)">SearchIndex.Add</see> method you can apply these options to one document only. 
		/// To apply to all documents in the index use 
		/// <see cref="P:GalnoRas.Search.Options.IndexingOptions.ExtractionOptions">IndexingOptions.ExtractionOptions</see> option.
		/// </summary>
		/// <value>The encoding of the text document. The default is <strong>null</strong>. 
		/// If text encoding is <strong>null</strong> default extractor will check the
		/// document BOM for text encoding. If BOM is absent or custom extractor is being used
		/// text document will be processed in the UTF-8 encoding.
		/// If the <see cref="P:GalnoRas.Search.Options.ExtractionOptions.AutoDetectEncoding" /> property
		/// is set to <strong>true</strong> this property is ignored.
		/// </value>
		public string Encoding
		{
			get
			{
				return encoding;
			}
			set
			{
				encoding = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that text extractor will be used instead of the highlighting text extractor for faster extraction.
		/// When calling the <see cref="M:GalnoRas.Search.SearchIndex.Add(System.String,GalnoRas.Search.Options.ExtractionOptions)">SearchIndex.Add</see> method you can apply these options to one document only. 
		/// To apply to all documents in the index use 
		/// <see cref="P:GalnoRas.Search.Options.IndexingOptions.ExtractionOptions">IndexingOptions.ExtractionOptions</see> option.
		/// When file is indexed with this option it cannot be highlighted by the <see cref="M:GalnoRas.Search.SearchIndex.Highlight(System.String,System.Collections.Generic.List{GalnoRas.Search.SearchResults})">SearchIndex.Highlight</see> or <see cref="M:GalnoRas.Search.SearchIndex.Highlight(System.String,System.Collections.Generic.List{GalnoRas.Search.SearchResults},GalnoRas.Search.Options.HighlightOptions)">SearchIndex.Highlight</see> methods.
		/// </summary>
		/// <value><strong>true</strong> to use raw text extraction, <strong>false</strong> to use highlighting extractor.
		/// The default value is <strong>false</strong>.</value>
		public bool UseRawTextExtraction
		{
			get
			{
				return useRawTextExtraction;
			}
			set
			{
				useRawTextExtraction = value;
			}
		}

		/// <summary>
		/// Gets the options for indexing file properties.
		/// When calling the <see cref="M:GalnoRas.Search.SearchIndex.Add(System.String,GalnoRas.Search.Options.ExtractionOptions)">SearchIndex.Add</see> method you can apply these options to one document only. 
		/// To apply to all documents in the index use 
		/// <see cref="P:GalnoRas.Search.Options.IndexingOptions.ExtractionOptions">IndexingOptions.ExtractionOptions</see> option.
		/// </summary>
		public MetadataIndexingOptions MetadataIndexingOptions
		{
			get
			{
				return metadataIndexingOptions;
			}
		}

		private void SetMetadataIndexingOptions(MetadataIndexingOptions value)
		{
			metadataIndexingOptions = value;
		}

		/// <summary>
		/// Gets the options for OCR indexing.
		/// When calling the <see cref="M:GalnoRas.Search.SearchIndex.Add(System.String,GalnoRas.Search.Options.ExtractionOptions)">SearchIndex.Add</see> method you can apply these options to one document only. 
		/// To apply to all documents in the index use 
		/// <see cref="P:GalnoRas.Search.Options.IndexingOptions.ExtractionOptions">IndexingOptions.ExtractionOptions</see> option.
		/// </summary>
		public OcrIndexingOptions OcrIndexingOptions
		{
			get
			{
				return ocrIndexingOptions;
			}
		}

		private void SetOcrIndexingOptions(OcrIndexingOptions value)
		{
			ocrIndexingOptions = value;
		}

		/// <summary>
		/// Gets the options for image indexing.
		/// When calling the <see cref="M:GalnoRas.Search.SearchIndex.Add(System.String,GalnoRas.Search.Options.ExtractionOptions)">SearchIndex.Add</see> method you can apply these options to one document only. 
		/// To apply to all documents in the index use 
		/// <see cref="P:GalnoRas.Search.Options.IndexingOptions.ExtractionOptions">IndexingOptions.ExtractionOptions</see> option.
		/// </summary>
		public ImageIndexingOptions ImageIndexingOptions
		{
			get
			{
				return imageIndexingOptions;
			}
		}

		private void SetImageIndexingOptions(ImageIndexingOptions value)
		{
			imageIndexingOptions = value;
		}

		/// <summary>
		/// Both checks run before anything is written. A set extractor or connector therefore
		/// throws ArgumentException without this method writing any bytes. The write order must
		/// match the stream constructor.
		/// </summary>
		internal void Serialize(Stream stream)
		{
			if (CustomExtractor != null)
			{
				throw new ArgumentException("Serialization of the CustomExtractor property is not supported.");
			}
			if (OcrIndexingOptions.OcrConnector != null)
			{
				throw new ArgumentException("Serialization of the OcrConnector property is not supported.");
			}
			BinarySerializer.Write(AutoDetectEncoding, stream);
			BinarySerializer.WriteNullableString(Encoding, stream);
			BinarySerializer.Write(UseRawTextExtraction, stream);
			MetadataIndexingOptions.Serialize(stream);
			OcrIndexingOptions.Serialize(stream);
			ImageIndexingOptions.Serialize(stream);
		}
	}
}
