internal sealed partial class MarkdownImageWriter {
	private readonly ShapeImageExporter imageExporter;
	private readonly mrk linkReferences;
	private readonly ZenbeMex.Saving.MarkdownSaveOptions saveOptions;
	/// <summary>
	/// currentShape and currentImagePath are set by ExportShape or ExportImageShape and read by
	/// GetMarkdown, so an export must succeed before GetMarkdown is called.
	/// </summary>
	private ZenbeMex.Drawing.ShapeBase currentShape;
	private string currentImagePath;
	private readonly ZenbeMex.Saving.IImageSavingCallback imageSavingCallback;
	internal MarkdownImageWriter(string documentPath, ZenbeMex.Saving.MarkdownSaveOptions options, mrk references) {
		saveOptions = options;
		linkReferences = references;
		ZenbeMex.Saving.IImageSavingCallback callback;
		// With a resource callback, both callbacks are wrapped in one dispatcher that runs the
		// resource callback first; otherwise the image callback is used directly and may be null.
		if (saveOptions.ResourceSavingCallback == null) {
			callback = saveOptions.ImageSavingCallback;
		} else {
			callback = new MarkdownImageWriter.ImageSavingDispatcher(saveOptions.ResourceSavingCallback, saveOptions.ImageSavingCallback);
		}

		imageSavingCallback = callback;
		xtg context = new xtg(documentPath, null, saveOptions.ImagesFolder, saveOptions.ImagesFolderAlias, string.Empty, false, imageSavingCallback);
		imageExporter = new ShapeImageExporter(context, saveOptions.ExportImagesAsBase64, null);
	}

	internal bool ExportShape(ZenbeMex.Drawing.ShapeBase shape) {
		if (!wej.esqq(shape)) {
			return false;
		}

		currentShape = shape;
		aww result = imageExporter.ExportShape(shape, saveOptions.fidt());
		if (result == null) {
			return false;
		}

		MarkdownImageWriter.ImageSavingDispatcher dispatcher = imageSavingCallback as MarkdownImageWriter.ImageSavingDispatcher;
		// When the dispatcher reports apik(), its apil() value replaces the exporter's aggv() as
		// the image path recorded for the shape.
		currentImagePath = dispatcher != null && dispatcher.apik() ? dispatcher.apil() : result.aggv();
		linkReferences.cwpb(currentShape, currentImagePath);
		return true;
	}

	internal bool ExportImageShape(ZenbeMex.Drawing.Shape shape) {
		if (!wej.esqq(shape)) {
			return false;
		}

		// With no loading callback, an image that cannot be loaded is not exported. A data-loss
		// warning is raised, its source name becomes the link target, and the method still returns
		// true.
		if (shape.Document.ResourceLoadingCallback == null && !CanLoadImage(shape)) {
			currentShape = shape;
			WarningDispatcher.dcsu(shape.Document.WarningCallback, ZenbeMex.WarningType.DataLossCategory, ZenbeMex.WarningSource.Image, string
			.Format(StringTable.cgza(1247792499), shape.ImageData.SourceFullName));
			currentImagePath = shape.ImageData.SourceFullName;
			linkReferences.cwpb(currentShape, currentImagePath);
			return true;
		}

		return ExportShape(shape);
	}

	/// <summary>
	/// Embedded image data gives true. Linked data counts only if the owning Document opens a
	/// non-empty stream for it; any exception or a non-Document owner gives false.
	/// </summary>
	private static bool CanLoadImage(ZenbeMex.Drawing.Shape shape) {
		if (shape.ImageData == null) {
			return false;
		}

		if (!shape.ImageData.IsLinkOnly) {
			return true;
		}

		ZenbeMex.Document document = shape.Document as ZenbeMex.Document;
		if (document != null) {
			try {
				using (System.IO.Stream stream = IdGenerator.djiv(shape.ImageData.SourceFullName, document)) {
					return stream.Length != 0L;
				}
			} catch {
			}
		}

		return false;
	}

	internal string GetMarkdown() {
		string reference = linkReferences.cwpc(currentShape, currentImagePath);
		string altText, markdown;
		string titlePart = !string.IsNullOrEmpty(this.GetTitle()) ? string.Format(StringTable.cgza(1247792554), this.GetTitle()) : string.Empty
		;
		string target = saveOptions.ExportImagesAsBase64 ? currentImagePath : UrlHelper.dniy(currentImagePath);
		// In Inline mode the || short-circuits, so cwpb is not called; otherwise a false result
		// from cwpb(path, title) also forces the inline form.
		bool isInline = saveOptions.LinkExportMode == ZenbeMex.Saving.MarkdownLinkExportMode.Inline || !linkReferences.cwpb(currentImagePath
		, this.GetTitle());
		altText = BlockClassifier.ahkm(currentShape.AlternativeText, StringTable.cgza(1247103840));
		markdown = string.Format(StringTable.cgza(1247792549), new object[] { StringTable.cgza(1247791107), altText, StringTable.cgza(1247145217)
		, '(', target, titlePart, ')' });
		if (!isInline) {
			// The short reference form is used when the alt text is empty, or when the reference
			// without its first and last character equals the shape's raw AlternativeText; e.g.
			// "[logo]" is compared as "logo". A one-character reference makes Substring throw.
			markdown = altText == string.Empty || reference != string.Empty && reference.Substring(1, reference.Length - 2) == currentShape.AlternativeText ?
					string.Format(StringTable.cgza(1247792468), reference) : string.Format(StringTable.cgza(1247146846), new object[] { StringTable.cgza(1247791107)
			, altText, StringTable.cgza(1247145217), reference });
		}

		return markdown;
	}

	/// <summary>
	/// Shapes of type Shape take the title from their ImageData, which must then be non-null; other
	/// shapes use their own Title.
	/// </summary>
	private string GetTitle() {
		ZenbeMex.Drawing.Shape shape = currentShape as ZenbeMex.Drawing.Shape;
		if (shape == null) {
			return currentShape.Title;
		}

		return shape.ImageData.Title;
	}

	private sealed partial class ImageSavingDispatcher : ZenbeMex.Saving.IImageSavingCallback {
		/// <summary>
		/// Stored in a field, not a local, so the last resource event is still available after
		/// ImageSaving returns.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ZenbeMex.Saving.ResourceSavingArgs resourceSavingArgs;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly ZenbeMex.Saving.IResourceSavingCallback resourceSavingCallback;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly ZenbeMex.Saving.IImageSavingCallback innerImageSavingCallback;
		internal ImageSavingDispatcher(ZenbeMex.Saving.IResourceSavingCallback resourceCallback, ZenbeMex.Saving.IImageSavingCallback imageCallback)
				: base() {
			resourceSavingCallback = resourceCallback;
			innerImageSavingCallback = imageCallback;
		}

		/// <summary>
		/// Turns the image event into a resource event. The file name, stream and keep-open flag
		/// the resource callback chose are copied back onto the image args, and those same args
		/// then go to the image callback if one exists.
		/// </summary>
		public void ImageSaving(ZenbeMex.Saving.ImageSavingArgs args) {
			if (resourceSavingCallback != null) {
				resourceSavingArgs = new ZenbeMex.Saving.ResourceSavingArgs(args.Document, args.ImageFileName, string.Empty);
				resourceSavingCallback.ResourceSaving(resourceSavingArgs);
				args.ImageFileName = resourceSavingArgs.ResourceFileName;
				args.ImageStream = resourceSavingArgs.ResourceStream;
				args.KeepImageStreamOpen = resourceSavingArgs.KeepResourceStreamOpen;
			}

			if (innerImageSavingCallback != null) {
				innerImageSavingCallback.ImageSaving(args);
			}
		}
	}
}
