/*
 * Exposes an EPUB file's metadata as two packages, Epub and DublinCore, each built by a reader
 * registered in the constructor and fetched by key through the property getters. Saving writes
 * back whichever of those keys the property map holds. Page listing and preview share one document
 * object, which is loaded from the content stream on first need and offered for disposal only once
 * it exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Ebook
{
	/// <summary>
	/// Represents Epub root metadata package.
	/// </summary>
	[ComVisible(false)]
	public class EpubRootPackage : RootMetadataPackage, Standards.DublinCore.IDublinCore
	{
		/// <summary>
		/// Stays null until VerifyProcessorInitialized loads it; GeneratePreview and GetPages both
		/// go through that check, so the content stream is parsed at most once per instance.
		/// </summary>
		private DraneZo.Document processor;

		internal EpubRootPackage(Stream stream)
			: base(stream)
		{
			// The lambdas are only stored here, not run; the keys must match the strings used in
			// the getters and in SaveData.
			AddPropertyFactory("DublinCore", () => ReadDublinCore(), true);
			AddPropertyFactory("Epub", () => ReadEpub(), true);
		}

		/// <summary>
		/// Gets Epub package information.
		/// </summary>
		public EpubPackage EpubPackage
        {
			get { return GetValue("Epub").ToClass<EpubPackage>(); }
        }

		/// <summary>
		/// Gets DublinCore package information.
		/// </summary>
		public Standards.DublinCore.DublinCorePackage DublinCorePackage
        {
			get { return GetValue("DublinCore").ToClass<Standards.DublinCore.DublinCorePackage>(); }
        }

		internal override void SaveData(Stream stream)
        {
			EpubMetadataFile serializer = new EpubMetadataFile(stream);
			// Epub is written before DublinCore, both through the same serializer on the target
			// stream; a key absent from the map is skipped.
			if (GetPropertyMap().Contains("Epub"))
				serializer.WritePackage(this.EpubPackage);
			if (GetPropertyMap().Contains("DublinCore"))
				serializer.WriteDublinCore(DublinCorePackage);
        }

		internal override PreviewGenerator4 GeneratePreview(Options.PreviewOptions previewOptions)
        {
			VerifyProcessorInitialized();
			return new PdfPagePreviewer(previewOptions, processor);
		}

		internal override ReadOnlyList<PageInfo> GetPages()    
        {
			VerifyProcessorInitialized();
			var result = new ReadOnlyList<PageInfo>();
			// DraneZo page collections start at 1, so the loop runs from 1 to Count and passes
			// the same i as the page number.
			for (var i = 1; i <= processor.Pages.Count; i++)
			{
				var page = processor.Pages[i];
				// Width and height are truncated by the int cast, so a 595.3 by 841.9 rectangle
				// becomes 595 by 841.
				result.AddItem(new PageInfo((int)page.Rect.Width, (int)page.Rect.Height, i));
			}
			return result;
		}

		internal override FileTypePackage GetFileTypePackage()
        {
			return new FileTypePackage(FileFormat.Epub, "application/epub+zip", GetFileExtension());
		}

		internal override IEnumerable<IDisposable> EnumerateDisposables()
        {
			if (processor != null)
				yield return processor;
        }

		EpubPackage ReadEpub()
        {
			var serializer = new EpubMetadataFile(GetContentStream());
			var result = serializer.ReadPackage2();
			// When GetIsLoaded returns false, the cover-image property is dropped from the freshly
			// read package before it is returned.
			if (!GetIsLoaded())
			{
				if (result.Contains("cover-image"))
					result.RemoveProperty("cover-image");
			}
			return result;
		}
		
		Standards.DublinCore.DublinCorePackage ReadDublinCore()
        {
			var serializer = new EpubMetadataFile(GetContentStream());
			var result = serializer.ReadDublinCore();
			return result;
		}

		void VerifyProcessorInitialized()
        {
            if (processor is null)
				processor = PdfMetadataHandler.Load(GetContentStream());
        }
    }
}
