/*
 * Exposes a presentation's metadata through a package tree built on one PresentationDocument,
 * which the inspector and the statistics provider share. The constructor opens the document and
 * registers lazy factories for the inspection and statistics packages. The overrides do the
 * format-specific work: reading built-in and custom document properties into a
 * PresentationPackage, writing them back, rewriting the stream on metadata removal, rendering
 * previews and listing slides as pages. Most reads depend on GetIsLoaded: when it is false, the
 * getters throw and property reading is cut short.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Document
{
	/// <summary>
	/// Contains presentation document metadata.
	/// </summary>
	[ComVisible(false)]
	public class PresentationRootPackage : DocumentRootPackage<PresentationPackage>
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PresentationDocument document;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PackageInspector inspection;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PresentationStatisticsProvider statistics;
		#endregion

		#region Init

		/// <summary>
		/// Both helpers take the same document instance, so they see one loaded presentation.
		/// </summary>
		internal PresentationRootPackage(Stream stream, PresentationLoadInfo actualFormat, LoadOptions loadOptions)
			: base(stream)
		{
			document = new PresentationDocument(stream, actualFormat, loadOptions);
			inspection = new PackageInspector(document);
			statistics = new PresentationStatisticsProvider(document);

			// The factory runs only when "InspectionPackage" is first requested, and it returns
			// null if the document is not loaded.
			AddPropertyFactory(
				"InspectionPackage",
				() => GetInspectionPackage(),
				true);

			AddPropertyFactory(
				"DocumentStatistics",
				() => GetStatisticsPackage(),
				true);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the document file type package.
		/// </summary>
		public new PresentationTypePackage FileType => (PresentationTypePackage)base.FileType;

		/// <summary>
		/// Gets the document inspection package.
		/// </summary>
		public PresentationInspectionPackage InspectionPackage
		{
			get
			{
				// Throws before the lazy value is built, so callers never receive the factory's
				// null result.
				Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
				return GetValue("InspectionPackage")
					.ToClass<PresentationInspectionPackage>();
			}
		}

		/// <summary>
		/// Gets the document statistics.
		/// </summary>
		public DocumentStatistics DocumentStatistics
		{
			get
			{
				Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
				return GetValue("DocumentStatistics")
					.ToClass<DocumentStatistics>();
			}
		}
		#endregion

		#region Overrides

		internal override bool ValidateAccess()
		{
			return document.GetDocumentOptions().IsTemplate();
		}

		internal override FileTypePackage GetFileTypePackage()
		{
			return new PresentationTypePackage(
				document.GetDocumentOptions().GetMimeType(),
				document.GetDocumentOptions().ToPresentationFormat(),
				GetFileExtension());
		}

		/// <summary>
		/// Copies the built-in fields under fixed lowercase keys, then appends every custom
		/// property under its own name. When the document is not loaded, the built-in loop stops
		/// after five entries. Because the schema holds 22 entries, processed is already 5 when the
		/// custom loop starts, so no custom properties are read.
		/// </summary>
		internal override PresentationPackage CreateProperties()
		{
			Aspose.Slides.IDocumentProperties properties = document.GetDocumentProperties();

			Dictionary<string, object> schema = new Dictionary<string, object>();
			schema.Add("author", properties.Author);
			schema.Add("appversion", properties.AppVersion);
			schema.Add("applicationtemplate", properties.ApplicationTemplate);
			schema.Add("category", properties.Category);
			schema.Add("comments", properties.Comments);
			schema.Add("company", properties.Company);
			schema.Add("contentstatus", properties.ContentStatus);
			schema.Add("contenttype", properties.ContentType);
			schema.Add("hyperlinkbase", properties.HyperlinkBase);
			schema.Add("keywords", properties.Keywords);
			schema.Add("lastsavedby", properties.LastSavedBy);
			schema.Add("lastsavedtime", properties.LastSavedTime);
			schema.Add("manager", properties.Manager);
			schema.Add("nameofapplication", properties.NameOfApplication);
			schema.Add("presentationformat", properties.PresentationFormat);
			schema.Add("revisionnumber", properties.RevisionNumber);
			schema.Add("shareddoc", properties.SharedDoc);
			schema.Add("subject", properties.Subject);
			schema.Add("title", properties.Title);
			schema.Add("createdtime", properties.CreatedTime);
			schema.Add("lastprinted", properties.LastPrinted);
			schema.Add("totaleditingtime", properties.TotalEditingTime);

			int processed = 0;
			PresentationPackage package = new PresentationPackage();

			foreach (KeyValuePair<string, object> property in schema)
			{
				if (!GetIsLoaded() && processed >= 5)
					break;

				package.SetValue(property.Key, property.Value);
				processed++;
			}

			for (int i = 0; i < properties.CountOfCustomProperties; i++)
			{
				if (!GetIsLoaded() && processed >= 5)
					break;

				string name = properties.GetCustomPropertyName(i);
				// Reads the custom property value by its name, using the library's indexer.
				object value = properties[name];
				package.SetValue(name, value);
			}

			package.CommitStore();

			return package;
		}

		internal override void RemoveMetadata(Stream stream)
		{
			// Base cleanup runs first; then the document is loaded and saved over the caller's
			// stream.
			base.RemoveMetadata(stream);

			document.Load();
			// Truncating first keeps the tail of a longer original from surviving after a shorter
			// save.
			stream.SetLength(0);
			document.Save(stream);
		}

		internal override void ApplyProperties(PresentationPackage package)
		{
			// Clearing custom properties first means any custom property missing from the package
			// is dropped instead of kept.
			Aspose.Slides.IDocumentProperties properties = document.GetValue().DocumentProperties;
			properties.ClearCustomProperties();

			// NotNull makes absent strings become empty strings when they are written.
			properties.Author = NotNull(package.Author);
			properties.ApplicationTemplate = NotNull(package.ApplicationTemplate);
			properties.Category = NotNull(package.Category);
			properties.Comments = NotNull(package.Comments);
			properties.Company = NotNull(package.Company);
			properties.ContentStatus = NotNull(package.ContentStatus);
			properties.ContentType = NotNull(package.ContentType);
			properties.HyperlinkBase = NotNull(package.HyperlinkBase);
			properties.Keywords = NotNull(package.Keywords);
			properties.LastSavedBy = NotNull(package.LastSavedBy);
			properties.Manager = NotNull(package.Manager);
			properties.RevisionNumber = package.RevisionNumber;
			properties.SharedDoc = package.SharedDoc;
			properties.Subject = NotNull(package.Subject);
			properties.Title = NotNull(package.Title);
			properties.CreatedTime = package.CreatedTime;
			properties.LastPrinted = package.LastPrintedDate;
			properties.TotalEditingTime = package.TotalEditingTime;

			foreach (MetadataProperty item in package)
			{
				// Built-in tagged items were already written through the typed setters above.
				if (item.Tags.Contains(Tags.Document.BuiltIn))
					continue;

				// A missing value is written as an empty string.
				PropertyValue value = item.Value ?? new PropertyValue(string.Empty);
				// Each custom value is stored with its typed setter, passing a default of false,
				// MinValue or 0. Unknown types fall back to their string form.
				switch (value.Type)
				{
					case MetadataPropertyType.Boolean:
						properties.SetCustomPropertyValue(item.Name, value.ToStruct<bool>(false));
						break;

					case MetadataPropertyType.DateTime:
						properties.SetCustomPropertyValue(item.Name, value.ToStruct<DateTime>(DateTime.MinValue));
						break;

					case MetadataPropertyType.Double:
						properties.SetCustomPropertyValue(item.Name, value.ToStruct<double>(0d));
						break;

					case MetadataPropertyType.Integer:
						properties.SetCustomPropertyValue(item.Name, value.ToStruct<int>(0));
						break;

					case MetadataPropertyType.String:
						properties.SetCustomPropertyValue(item.Name, value.ToClass<string>());
						break;

					default:
						properties.SetCustomPropertyValue(item.Name, value.ToString());
						break;
				}
			}
		}

		internal override IEnumerable<IDisposable> EnumerateDisposables()
		{
			// Hands the document to the base class for disposal.
			yield return document;
		}

		internal override PreviewGenerator4 GeneratePreview(PreviewOptions options)
		{
			return new SlideThumbnailRenderer2(
				options,
				document.GetValue());
		}

		/// <summary>
		/// Builds one PageInfo per slide, numbered from 1, all using the presentation's single
		/// slide size. Width and height are truncated to int, so a 960.5 by 540.0 size becomes 960
		/// by 540.
		/// </summary>
		internal override ReadOnlyList<PageInfo> GetPages()
		{
			ReadOnlyList<PageInfo> list = new ReadOnlyList<PageInfo>();
			SizeF size;

			for (int i = 0; i < document.GetValue().Slides.Count; i++)
			{
				size = document.GetValue().SlideSize.Size;

				list.AddItem(new PageInfo(
					(int)size.Width, (int)(size = document.GetValue().SlideSize.Size).Height,
					i + 1));
			}

			return list;
		}
		#endregion

		#region GetPackage

		private PresentationInspectionPackage GetInspectionPackage()
		{
			if (GetIsLoaded())
			{
				// Builds the inspection result with the default InspectionMode value.
				return inspection.GetPackage(default(InspectionMode));
			}

			return null;
		}

		private DocumentStatistics GetStatisticsPackage()
		{
			if (GetIsLoaded())
			{
				return statistics.GetStatistics();
			}

			return null;
		}
		#endregion

		#region Utils

		private string NotNull(string value)
		{
			return value ?? string.Empty;
		}
		#endregion
	}
}
