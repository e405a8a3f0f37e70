/*
 * Builds the metadata root for a word-processing document from a stream and exposes Dublin Core,
 * inspection and statistics packages through named factories that the base class resolves on
 * demand. The constructor creates one shared DocumentContext and hands it to the property mapper,
 * packager and statistics extractor, so all of them work on the same loaded document. Every public
 * package getter throws unless the document is loaded, and each factory returns null in that case
 * instead. When resources are re-initialized, inspection comments are pushed back to the packager,
 * then the stream is emptied and handed to the context.
 */
namespace GalnoRas.Metadata.Formats.Document
{
	using GalnoRas.Metadata.Standards.DublinCore;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using GalnoRas.Metadata.Common;
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Options;
	using System.Diagnostics;
	using System.Drawing;

	/// <summary>
	/// Represents top-level document package.
	/// </summary>
	[ComVisible(false)]
	public class WordProcessingRootPackage : DocumentRootPackage<WordProcessingPackage>, IDublinCore
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly DocumentContext metadataProvider;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly DocumentPropertyMapper packageLoader;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly DocumentPackager inspectionLoader;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly WordStatisticsExtractor statisticsLoader;

		#endregion Fields

		#region Constructors

		internal WordProcessingRootPackage(Stream fileStream, LoadSettings packageAccess, LoadOptions options)
			: base(fileStream)
		{
			// The context must exist before the three helpers below, since each takes it; it is
			// also the only object yielded for disposal.
			metadataProvider = new DocumentContext(fileStream, packageAccess, options);
			// GetIsLoaded() is passed as a bool value, so the mapper keeps the state from
			// construction time and does not see later changes.
			packageLoader = new DocumentPropertyMapper(metadataProvider, GetIsLoaded());
			inspectionLoader = new DocumentPackager(metadataProvider);
			statisticsLoader = new WordStatisticsExtractor(metadataProvider);

			// These keys must match the strings used in GetValue and GetPropertyMap checks
			// elsewhere in this class; a mismatch leaves a getter with no factory behind it.
			AddPropertyFactory("DublinCore", LoadDublinCorePackage, true);
			AddPropertyFactory("InspectionPackage", LoadInspectionPackage, true);
			AddPropertyFactory("DocumentStatistics", LoadStatisticsPackage, true);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the file type package;
		/// </summary>
		public new WordProcessingTypePackage FileType => (WordProcessingTypePackage)base.FileType;

		/// <summary>
		/// Dublin core package;
		/// </summary>
		public DublinCorePackage DublinCorePackage
		{
			get
			{
				// The check runs before GetValue, so an unloaded document raises the inspection
				// exception rather than yielding the factory's null.
				Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
				return GetValue("DublinCore").ToClass<DublinCorePackage>();
			}
		}

		/// <summary>
		/// Document inspection package;
		/// </summary>
		public WordProcessingInspectionPackage InspectionPackage
		{
			get
			{
				Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
				return GetValue("InspectionPackage").ToClass<WordProcessingInspectionPackage>();
			}
		}

		/// <summary>
		/// Word Processing document statistics package;
		/// </summary>
		public DocumentStatistics DocumentStatistics
		{
			get
			{
				Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
				return GetValue("DocumentStatistics").ToClass<DocumentStatistics>();
			}
		}

		#endregion Properties

		/// <summary>
		/// Recalculates document word processing statistics.
		/// </summary>
		public void UpdateDocumentStatistics()
		{
			// Each argument is the package only when aktc accepts its key, otherwise null, so the
			// DocumentStatistics getter is not invoked for a key the map rejects.
			statisticsLoader.ExportProperties(GetPropertyMap().aktc("DocumentProperties") ? DocumentProperties : null, GetPropertyMap().aktc("DocumentStatistics") ? DocumentStatistics : null);
		}

		#region Overrides

		internal override bool PackageNeedsFixing => metadataProvider.appl().IsEnabled();

		internal override FileTypePackage GetFileTypePackage()
		{
			var savedFormat = new FormatResolver(metadataProvider.appl()).brrx();
			var documentType = new MimeTypeResolver(metadataProvider.appl()).GetMimeType();
			return new WordProcessingTypePackage(documentType, savedFormat, GetFileExtension());
		}

		internal override void InitializeResources(Stream fileStream)
		{
			base.InitializeResources(fileStream);

			// Guarding on the key avoids calling the InspectionPackage getter, and so its factory,
			// when the map does not report it.
			if (GetPropertyMap().aktc("InspectionPackage"))
			{
				inspectionLoader.AddComments(InspectionPackage.Comments);
			}

			metadataProvider.adgu();
			// Truncating first means the stream holds none of its earlier bytes when it is handed
			// to the context.
			fileStream.SetLength(0);
			metadataProvider.appk(fileStream);
		}

		internal override WordProcessingPackage CreateProperties()
		{
			var metaPackage = packageLoader.ReadProperties();
			// CommitStore runs before the package goes back to the base class.
			metaPackage.CommitStore();
			return metaPackage;
		}

		internal override void ApplyProperties(WordProcessingPackage package)
		{
			packageLoader.WriteProperties(package);
		}

		internal override IEnumerable<IDisposable> EnumerateDisposables()
		{
			yield return metadataProvider;
		}

		internal override PreviewGenerator4 GeneratePreview(PreviewOptions previewOptions)
		{
			return new WordsPageRenderer(previewOptions, metadataProvider.adgn());
		}

		internal override ReadOnlyList<PageInfo> GetPages()
		{
			var list = new ReadOnlyList<PageInfo>();
			// Page numbers are one-based and sizes are truncated by the int cast, e.g. index 0 at
			// 595.3 x 841.9 points becomes page 1 at 595 x 841.
			for (int i = 0; i < metadataProvider.adgn().PageCount; i++)
			{
				SizeF sizeInPoints = metadataProvider.adgn().GetPageInfo(i).SizeInPoints;
				list.AddItem(new PageInfo((int)sizeInPoints.Width, (int)sizeInPoints.Height, i + 1));
			}

			return list;
		}

		#endregion Overrides

		#region Private methods

		DublinCorePackage LoadDublinCorePackage()
		{
			// Returning null here, rather than throwing, leaves the loaded-state error to the
			// public getters.
			if (GetIsLoaded())
			{
				return new DublinCoreFactory().aifp(this);
			}

			return null;
		}

		WordProcessingInspectionPackage LoadInspectionPackage()
		{
			if (GetIsLoaded())
			{
				return inspectionLoader.GetPackage(InspectionKind.All);
			}

			return null;
		}

		DocumentStatistics LoadStatisticsPackage()
		{
			if (GetIsLoaded())
			{
				return statisticsLoader.GetStatistics();
			}

			return null;
		}

		#endregion Private methods
	}
}
