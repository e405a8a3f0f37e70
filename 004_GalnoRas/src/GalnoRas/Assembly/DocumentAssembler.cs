/*
 * Fills a Word template from data sources and writes the result. The public overloads check their
 * arguments, wrap paths or streams in StreamSource4 and StreamWrapper, and pass everything to the
 * private AssembleDocument. That method splits the DataSourceInfo array into index-aligned source
 * and name arrays. It replaces any IContentProvider2 source with its loaded result, supplies
 * default LoadSaveOptions, and passes one context holding this assembler's shared settings to
 * DocumentConverter3. The converter's return value is returned unchanged.
 */
using System;
using System.IO;

namespace GalnoRas.Assembly
{
	/// <summary>
	/// Assembles documents in Word format.
	/// </summary>
	public class DocumentAssembler
	{
		readonly KnownTypeSet knownTypes;
		readonly BarcodeSettings barcodeSettings;
		DocumentAssemblyOptions options;
		/// <summary>
		/// Set only through SetContextData and passed into every later assembly context, with null
		/// until then.
		/// </summary>
		object barcodeGenerator;

		public DocumentAssembler()
		{
			this.knownTypes = new KnownTypeSet();
			this.barcodeSettings = new BarcodeSettings();
		}

		public bool AssembleDocument(string sourcePath, string targetPath, params DataSourceInfo[] dataSourceInfos)
		{
			return AssembleDocument(sourcePath, targetPath, null, dataSourceInfos);
		}

		public bool AssembleDocument(string sourcePath, string targetPath, LoadSaveOptions loadSaveOptions, params DataSourceInfo[] dataSourceInfos)
		{
			if (sourcePath == null)
				throw new ArgumentNullException("sourcePath");
			if (targetPath == null)
				throw new ArgumentNullException("targetPath");
			StreamSource4 sourceStream = new StreamSource4(sourcePath);
			try
			{
				StreamWrapper destinationStream = new StreamWrapper(targetPath, false);
				try
				{
					return AssembleDocument(sourceStream, sourcePath, destinationStream, targetPath, loadSaveOptions, dataSourceInfos);
				}
				finally
				{
					// The target is closed before the source, and both closes run even if assembly
					// throws.
					destinationStream.GetStream().Close();
				}
			}
			finally
			{
				sourceStream.GetStream().Close();
			}
		}

		public bool AssembleDocument(Stream sourceStream, Stream targetStream, params DataSourceInfo[] dataSourceInfos)
		{
			return AssembleDocument(sourceStream, targetStream, null, dataSourceInfos);
		}

		public bool AssembleDocument(Stream sourceStream, Stream targetStream, LoadSaveOptions loadSaveOptions, params DataSourceInfo[] dataSourceInfos)
		{
			if (sourceStream == null)
				throw new ArgumentNullException("sourceStream");
			if (targetStream == null)
				throw new ArgumentNullException("targetStream");
			StreamSource4 sourceStreamContainer = new StreamSource4(sourceStream);
			StreamWrapper targetStreamContainer = new StreamWrapper(targetStream);
			// Null paths go down here; the caller's streams are wrapped but not closed by this
			// method.
			return AssembleDocument(sourceStreamContainer, null, targetStreamContainer, null, loadSaveOptions, dataSourceInfos);
		}

		internal bool ThrowInvalidOperation(object[] dataSources)
		{
			throw new InvalidOperationException();
		}

		bool AssembleDocument(StreamSource4 sourceStream, string sourcePath, StreamWrapper destinationStream, string targetPath, LoadSaveOptions loadSaveOptions, DataSourceInfo[] dataSourceInfos)
		{
			// The array is new, so replacing entries in RefreshOptions does not change the
			// caller's DataSourceInfo objects. A null info array gives null, and a null entry
			// leaves a null slot, so sources and names stay index-aligned.
			object[] dataSources = DataSourceInfo.GetDataSources(dataSourceInfos);
			RefreshOptions(dataSources);
			string[] dataSourceNames = DataSourceInfo.GetNames(dataSourceInfos);
			// A missing options object becomes a default LoadSaveOptions, so the context never
			// receives null here.
			if (loadSaveOptions == null)
				loadSaveOptions = new LoadSaveOptions();
			DocumentAssemblyContext documentAssemblerSettings = new DocumentAssemblyContext(dataSources, dataSourceNames, knownTypes, barcodeSettings, options, loadSaveOptions, sourcePath, targetPath, barcodeGenerator);
			return DocumentConverter3.AssembleDocument(sourceStream, sourcePath, destinationStream, targetPath, documentAssemblerSettings);
		}

		static void RefreshOptions(object[] dataSources)
		{
			if (dataSources == null)
				return;
			for (int i = 0; i < dataSources.Length; i++)
			{
				IContentProvider2 ls = dataSources[i] as IContentProvider2;
				// Example: for sources { a DataSet, a JsonDataSource }, index 0 is kept and index
				// 1 becomes the result of the JSON loader's GetResult.
				if (ls != null)
					dataSources[i] = ls.GetContent().GetResult();
			}	
		}

		/// <summary>
		/// Document assembly options.
		/// </summary>
		public DocumentAssemblyOptions Options
		{
			get { return options; }
			set { options = value; }
		}

		/// <summary>
		/// Barcode generation options.
		/// </summary>
		public BarcodeSettings BarcodeSettings
		{
			get { return barcodeSettings; }
		}

		internal void SetContextData(object value)
		{
			barcodeGenerator = value;
		}

		/// <summary>
		/// This property is static and stores nothing in the instance; reads and writes go to
		/// DocumentConverter3's getter and setter.
		/// </summary>
		public static bool UseReflectionOptimization
		{
			get { return DocumentConverter3.GetDotReplacementEnabled(); }
			set { DocumentConverter3.SetDotReplacementEnabled(value); }
		}

		/// <summary>
		/// The set of types well known to the document assembler.
		/// </summary>
		public KnownTypeSet KnownTypes
		{
			// Created once in the constructor, and the same set is passed into every assembly
			// context this assembler builds.
			get { return knownTypes; }
		}
	}
}
