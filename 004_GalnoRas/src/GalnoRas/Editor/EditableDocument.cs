namespace GalnoRas.Editor
{
	using GalnoRas.Editor.HtmlCss.Resources;
	using GalnoRas.Editor.HtmlCss.Resources.Audio;
	using GalnoRas.Editor.HtmlCss.Resources.Fonts;
	using GalnoRas.Editor.HtmlCss.Resources.Images;
	using GalnoRas.Editor.HtmlCss.Resources.Textual;
	using GalnoRas.Editor.Options;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Threading;
	/// <summary>
	/// Instances of this class represent entire HTML markup in editable state
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class EditableDocument : IAuxDisposable
	{
		private readonly byte internalDocumentType;
		private readonly HtmlDom2 internalPart;
		private bool ___internalDisposalFlag;
		private EventHandler disposed;
		/// <summary>
		/// The constructor does not validate its arguments. The type code and disposal state are
		/// checked on each public access instead.
		/// </summary>
		internal EditableDocument(byte documentType, HtmlDom2 part)
		{
			this.internalDocumentType = documentType;
			this.internalPart = part;

		}
		internal HtmlDom2 GetModel()
		{
			// Only disposal is checked here, not the type code, unlike the check the public
			// members use.
			if (___internalDisposalFlag)
			{
				throw new ObjectDisposedException("EditableDocument");
			}

			return this.internalPart;
		}
		/// <summary>
		/// The type code is returned even after disposal.
		/// </summary>
		internal byte GetState()
		{
			return this.internalDocumentType;
		}
		private void internalCheckDisposalStatus()
		{
			// Valid type codes are 1 through 11 and 0xFF, and every factory in this class passes
			// 0xFF. This check runs before the disposal check, so an instance with any other code
			// throws InvalidOperationException even after it has been disposed.
			if (this.internalDocumentType != 1 && this.internalDocumentType != 2 &&
				this.internalDocumentType != 3 && this.internalDocumentType != 4 &&
				this.internalDocumentType != 5 && this.internalDocumentType != 6
				&& this.internalDocumentType != 7 && this.internalDocumentType != 8
				&& this.internalDocumentType != 9 && this.internalDocumentType != 10
				&& this.internalDocumentType != 11 && this.internalDocumentType != 0xFF)
			{
				throw new InvalidOperationException("This EditableDocument instance is in invalid state");
			}

			if (this.___internalDisposalFlag)
			{
				throw new ObjectDisposedException("EditableDocument");
			}
		}
		/// <summary>
		/// Gets all images used in the document.
		/// </summary>
		/// <value>List of <see cref="IImageResource"/> instances.</value>
		public List<IImageResource> Images
		{
			get
			{
				this.internalCheckDisposalStatus();
				return this.internalPart.GetImageResources();
			}
		}
		/// <summary>
		/// Gets all fonts used in the document.
		/// </summary>
		/// <value>List of <see cref="FontResourceBase"/> instances.</value>
		public List<FontResourceBase> Fonts
		{
			get
			{
				this.internalCheckDisposalStatus();
				return this.internalPart.GetFontResources();
			}
		}
		/// <summary>
		/// Gets all CSS resources used in the document.
		/// </summary>
		/// <value>List of <see cref="CssText"/> instances.</value>
		public List<CssText> Css
		{
			get
			{
				this.internalCheckDisposalStatus();
				// Capacity is set for the rule sets only, and raw CSS texts are appended after
				// them. The list order is therefore stylesheet-derived entries first, then raw
				// texts. Each get builds a new list, so changing it does not change the document.
				List<CssText> result = new List<CssText>(this.internalPart.GetRuleSets().Count);
				foreach (StyleSheet
				item in this.internalPart.GetRuleSets())
				{
					// Each stylesheet gets a fresh default settings instance, so no serializer
					// state carries over between items.
					result.Add(item.ToCssText(HtmlSerializerSettings.CreateDefault()));
				}

				if (!SequenceUtilities.IsNullOrEmpty<CssText>(this.internalPart.GetCssTexts()))
				{
					foreach (CssText item in this.internalPart.GetCssTexts())
					{
						result.Add(item);
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Get all mp3 audio files from document
		/// </summary>
		public List<Mp3Audio> Audio
		{
			get
			{
				this.internalCheckDisposalStatus();
				return this.internalPart.GetAudioResources();
			}
		}

		/// <summary>
		/// Gets all resources used in the document.
		/// </summary>
		/// <value>List of <see cref="IHtmlResource"/> instances.</value>
		public List<IHtmlResource> AllResources
		{
			get
			{
				this.internalCheckDisposalStatus();
				return this.internalPart.GetHtmlResources("");
			}
		}

		/// <summary>
		/// Writes content of document to specified output stream using specified <see cref="Encoding"/>.
		/// </summary>
		/// <typeparam name="TStream">Type of the stream.</typeparam>
		/// <param name="storage">Writable stream, which receives the content.</param>
		/// <param name="encoding">Encoding of the written content.</param>
		/// <returns>Specified stream.</returns>
		/// <remarks>New content is not validated, therefore it can lead to corrupted document.
		/// In resulted body, CSS is saved as separate part.
		/// </remarks>
		public TStream GetContent<TStream>(TStream storage, Encoding encoding) where TStream : Stream
		{
			string ImagesPrefix;
			string FontsPrefix;
			this.internalCheckDisposalStatus();
			// The disposal check runs before argument validation here, the reverse of
			// Save(TextWriter, HtmlSaveOptions).
			if (storage == null)
			{
				throw new ArgumentNullException("storage");
			}

			if (!storage.CanWrite)
			{
				throw new ArgumentException("Specified storage stream should be writable", "storage");
			}

			if (encoding == null)
			{
				throw new ArgumentNullException("encoding");
			}

			ImagesPrefix = "";
			FontsPrefix = "";

			// Prepare parameters from saving
			HtmlSerializerSettings
			settings = new HtmlSerializerSettings();
			// The boolean overloads are set before the prefix overloads, and both prefixes are
			// empty.
			settings.SetImages(false);
			settings.SetCss(false);
			settings.SetImages(ImagesPrefix);
			settings.SetCss(FontsPrefix);

			// Write documents content
			StreamWriter writer = new StreamWriter(storage, encoding);
			this.internalPart.WriteCss(settings, writer);
			// The writer is flushed rather than disposed, because disposing a StreamWriter also
			// closes the stream, and the caller keeps ownership of storage.
			writer.Flush();

			// Return received storage unconditionally
			return storage;
		}
		/// <summary>
		/// Gets body of document
		/// </summary>
		/// <returns>String, document body content.</returns>
		/// <remarks>New content is not validated, therefore it can lead to corrupted document.</remarks>
		public string GetBodyContent()
		{
			return this.GetBodyContent(null);
		}
		/// <summary>
		/// Gets body of document using specified template for images.
		/// </summary>
		/// <param name="externalImagesTemplate">Template for image resources. It should contain string '{0}' which will be replaced with the name of image.
		/// If this parameter is NULL, body will contain embedded images in Data URI scheme.</param>
		/// <returns></returns>
		/// <remarks>New content is not validated, therefore it can lead to corrupted document.</remarks>
		public string GetBodyContent(string externalImagesTemplate)
		{
			this.internalCheckDisposalStatus();

			// Prepare parameters from saving
			HtmlSerializerSettings
			settings = new HtmlSerializerSettings();
			// The string overload runs after the boolean one and receives the caller's template
			// unchanged, including null.
			settings.SetImages(false);
			settings.SetImages(externalImagesTemplate);

			// Return HTML string
			return this.internalPart.GetBody().ToHtmlString(settings);

		}
		/// <summary>
		/// Gets document content.
		/// </summary>
		/// <returns></returns>
		/// <remarks>New content is not validated, therefore it can lead to corrupted document.</remarks>
		public string GetContent()
		{
			return this.GetContent(null, null);
		}
		/// <summary>
		/// Gets document content using specified templates for images and fonts.
		/// </summary>
		/// <param name="externalImagesTemplate">Template for image resources. It should contain string '{0}' which will be replaced with the name of image.
		/// If this parameter is NULL, body will contain embedded images in Data URI scheme.</param>
		/// <param name="externalCssTemplate">Template for fonts resources. It should contain string '{0}' which will be replaced with the name of image.
		/// If this parameter is NULL, all styles will be applied to body.style attribute in Data URI scheme.</param>
		/// <returns></returns>
		/// <remarks>New content is not validated, therefore it can lead to corrupted document.</remarks>
		public string GetContent(string externalImagesTemplate, string externalCssTemplate)
		{
			this.internalCheckDisposalStatus();

			// Prepare parameters from saving
			HtmlSerializerSettings
			settings = new HtmlSerializerSettings();
			settings.SetImages(false);
			settings.SetCss(false);
			settings.SetImages(externalImagesTemplate);
			settings.SetCss(externalCssTemplate);

			// Return HTML string
			return this.internalPart.ToCssString(settings);

		}
		/// <summary>
		/// Gets textual content of CSS files used in the instance of <see cref="EditableDocument"/> class.
		/// </summary>
		/// <returns>Collection of CSS code. Collection is not null, but may be empty.</returns>
		public List<string> GetCssContent()
		{
			return this.GetCssContent(null, null);
		}

		/// <summary>
		/// Gets textual content of CSS files used in the instance of <see cref="EditableDocument"/> class using specified templates for images and fonts.
		/// </summary>
		/// <param name="externalImagesPrefix">Any external path which prefix all images in CSS content. Empty string or NULL value means no changes in CSS content.</param>
		/// <param name="externalFontsPrefix">Any external path which prefix all fonts in CSS content. Empty string or NULL value means no changes in CSS content.</param>
		/// <returns>Collection of CSS code. Collection is not null, but may be empty.</returns>
		public List<string> GetCssContent(string externalImagesPrefix, string externalFontsPrefix)
		{
			this.internalCheckDisposalStatus();

			// Null, empty and whitespace-only prefixes all become empty. For example, "  " is
			// treated as no prefix.
			var ImagesPrefix = TextDirectionAlt.IsNullOrWhiteSpace(externalImagesPrefix) ? "" : externalImagesPrefix;
			var FontsPrefix = TextDirectionAlt.IsNullOrWhiteSpace(externalFontsPrefix) ? "" : externalFontsPrefix;

			// Prepare parameters from saving
			HtmlSerializerSettings
			settings = new HtmlSerializerSettings();
			// The boolean settings are applied before the normalized prefixes.
			settings.SetCssFonts(false);
			settings.SetCssImages(false);
			settings.SetCssImages(ImagesPrefix);
			settings.SetCssFonts(FontsPrefix);

			// Only stylesheets from GetRuleSets are serialized here. CSS texts that the Css
			// property also returns are not included.
			List<string> cssCollection = new List<string>();
			foreach (StyleSheet
			element in this.internalPart.GetRuleSets())
			{
				cssCollection.Add(element.ToCssString(settings));
			}

			return cssCollection;

		}
		/// <summary>
		/// Gets document body as string with embedded resourced (images, CSS, fonts).
		/// </summary>
		/// <returns>HTML content of document body.</returns>
		public string GetEmbeddedHtml()
		{
			this.internalCheckDisposalStatus();
			return this.internalPart.ToCssString(HtmlSerializerSettings.CreateDefault());
		}
		/// <summary>
		/// Creates new html file by specified path.
		/// </summary>
		/// <param name="htmlFilePath">Full file path to html.</param>
		/// <exception cref="OverrideEditableHtmlException">Specified file already exists.</exception>
		public void Save(string htmlFilePath)
		{
			this.Save(htmlFilePath, null);
		}
		/// <summary>
		/// Creates new html file by specified path and creates all nessesary resources.
		/// </summary>
		/// <param name="htmlFilePath">Full file path to html.</param>
		/// <param name="resourcesFolderPath">Full path to the existing folder which will contain all resources.</param>
		/// <exception cref="OverrideEditableHtmlException">Specified file already exists.</exception>
		public void Save(string htmlFilePath, string resourcesFolderPath)
		{
			this.internalCheckDisposalStatus();

			// A blank folder path uses the single-argument save. Only a non-blank path goes to
			// SaveHtml with a separate resource folder.
			if (TextDirectionAlt.IsNullOrWhiteSpace(resourcesFolderPath))
			{
				this.internalPart.SaveWithResources(htmlFilePath);
			}
			else
			{
				this.internalPart.SaveHtml(htmlFilePath, resourcesFolderPath);
			}
		}
		/// <summary>
		/// Saves document by specified parameters.
		/// </summary>
		/// <param name="htmlMarkup">The textual output of HTML markup.</param>
		/// <param name="saveOptions">The options with callback for saving HTML and, e.g. HTML encoding.</param>
		/// <exception cref="ArgumentNullException">Argument '<c>htmlMarkup</c>' or '<c>saveOptions</c>' or mandatory inner callback is null.</exception>
		public void Save(TextWriter htmlMarkup, HtmlSaveOptions saveOptions)
		{
			if (htmlMarkup == null)
			{
				throw new ArgumentNullException("htmlMarkup");
			}

			if (saveOptions == null)
			{
				throw new ArgumentNullException("saveOptions");
			}

			if (saveOptions.SavingCallback == null)
			{
				throw new ArgumentNullException("saveOptions", "Specified 'HtmlSaveOptions' instance is not null, but its property 'SavingCallback' is null, which is prohibited");
			}

			// Argument checks come before the disposal check. A null argument therefore raises
			// ArgumentNullException even on a disposed instance.
			this.internalCheckDisposalStatus();
			this.internalPart.SaveHtml(htmlMarkup, saveOptions);
		}
		/// <summary>
		/// Creates an instance of <see cref="EditableDocument"/> class using input string with markup.
		/// </summary>
		/// <param name="newHtmlContent">HTML body markup.</param>
		/// <param name="resources">The collection of resources: images and CSS.</param>
		/// <returns>New instance of <see cref="EditableDocument"/>.</returns>
		public static EditableDocument FromMarkup(string newHtmlContent, IEnumerable<IHtmlResource> resources)
		{
			if (string.IsNullOrEmpty(newHtmlContent))
			{
				throw new ArgumentException("String with input raw HTML markup cannot be null or empty", "newHtmlContent");
			}

			HtmlDom2
			markupPart = DocumentFactory2.Load(newHtmlContent, resources, null);
			// Image deduplication runs after every load path in this class, so all created
			// documents get the same treatment.
			markupPart.DeduplicateImages();

			// Documents built from markup, folders or files always get type code 0xFF.
			return new EditableDocument(0xFF, markupPart);
		}
		/// <summary>
		/// Creates an instance of <see cref="EditableDocument"/> class using input string with markup.
		/// </summary>
		/// <param name="newHtmlContent">HTML body markup.</param>
		/// <param name="resourceFolderPath">Full path to folder with all resources for HTML markup.</param>
		/// <returns>New instance of <see cref="EditableDocument"/>.</returns>
		public static EditableDocument FromMarkupAndResourceFolder(string newHtmlContent, string resourceFolderPath)
		{
			if (string.IsNullOrEmpty(newHtmlContent))
			{
				throw new ArgumentException("String with input raw HTML markup cannot be null or empty", "htmlBodyContent");
			}

			// Here the resource folder is mandatory, unlike in FromFile, where a blank folder just
			// switches to resolving resources from the HTML file.
			if (TextDirectionAlt.IsNullOrWhiteSpace(resourceFolderPath))
			{
				throw new ArgumentException("Specified file path to the mandatory resource folder cannot be NULL, an empty string or contain only whitespaces", "resourceFolderPath");
			}


			HtmlDom2
			markupPart = DocumentFactory2.Load(newHtmlContent, resourceFolderPath, null);
			markupPart.DeduplicateImages();

			return new EditableDocument(0xFF, markupPart);
		}
		/// <summary>
		/// Creates an instance of <see cref="EditableDocument"/> class using input file.
		/// </summary>
		/// <param name="htmlFilePath">Full file path to HTML with body content.</param>
		/// <param name="resourceFolderPath">Full path to folder with all resources for HTML markup.</param>
		/// <returns>New instance of <see cref="EditableDocument"/>.</returns>
		public static EditableDocument FromFile(string htmlFilePath, string resourceFolderPath)
		{
			// This stays null only on the fallback path, which does not use it.
			List<IHtmlResource> resources = null;

			if (TextDirectionAlt.IsNullOrWhiteSpace(htmlFilePath))
			{
				throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Input HTML file path"), "htmlFilePath");
			}

			var htmlInfo = new FileInfo(htmlFilePath);
			if (!htmlInfo.Exists)
			{
				throw new FileNotFoundException(string.Format("File '{0}' was not found", htmlFilePath));
			}

			// The folder is used only when it is non-blank, absolute and exists. A relative or
			// missing folder falls through to the final branch, where resources are resolved from
			// the HTML file's own location.
			if (!TextDirectionAlt.IsNullOrWhiteSpace(resourceFolderPath) && PathValidator2.IsAbsolutePath(resourceFolderPath))
			{
				DirectoryInfo folderInfo = new DirectoryInfo(resourceFolderPath);
				if (folderInfo.Exists)
				{
					// Only top-level files are read, and subfolders are ignored.
					FileInfo[] allResourceFiles = folderInfo.GetFiles();
					resources = new List<IHtmlResource>(allResourceFiles.Length);

					foreach (FileInfo fileInfo in allResourceFiles)
					{
						// Files of any type not handled below are skipped.
						var type = ResourceTypeDetector.DetectTypeFromFilename(fileInfo.Name);
						if (type is ImageType)
						{
							ImageType imageType = (ImageType)type;
							// A null image result is dropped. Font and text results are added
							// without a null check.
							var imageResource = ImageResourceLoader.LoadFromStream(fileInfo.OpenRead(), fileInfo.Name, imageType, false);
							if (imageResource != null)
							{
								resources.Add(imageResource);
							}
						}
						else if (type is FontType)
						{
							FontType fontType = (FontType)type;
							var resource = FontResourceLoader.LoadFromStream(fileInfo.OpenRead(), fileInfo.Name, fontType);
							resources.Add(resource);
						}
						else if (type is TextType)
						{
							//ignoring of problem source files
							if (!fileInfo.Name.Equals("EmailStyles.css") && !fileInfo.Name.Equals("PaginalStyles.css"))
							{
								TextType textType = (TextType)type;
								// Text resources are always decoded as UTF-8, whatever encoding
								// the file has.
								var resource = TextFormatDetector2.LoadFromStream(fileInfo.OpenRead(), fileInfo.Name, Encoding.UTF8, textType);
								resources.Add(resource);
							}
						}
						else if (type is AudioType)
						{

							AudioType audioType = (AudioType)type;
							// Any failure while reading an audio file is swallowed, so one bad
							// file does not stop the document from loading.
							FileStream audioStream = null;
							try
							{
								audioStream = fileInfo.OpenRead();
								var resource = new Mp3Audio(fileInfo.Name, audioStream);
								resources.Add(resource);
							}
							catch{
								if (audioStream != null)
								{
									audioStream.Dispose();
								}
								//ignore
							}
						}
					}

					// FileInfo.OpenText decodes the HTML as UTF-8. The whole file is read into a
					// string before Load runs.
					using (var reader = htmlInfo.OpenText())
					{
						var markupPart = DocumentFactory2.Load(reader.ReadToEnd(), resources, null);
						markupPart.DeduplicateImages();
						return new EditableDocument(0xFF, markupPart);
					}
				}
			}

			// One way: act like a 'webpage' document, when resources are stored beside with main file.
			// Resource folder is not specified, resolve path to resources from the input HTML
			{
				var markupPart = DocumentFactory2.Load(htmlFilePath, null);
				markupPart.DeduplicateImages();
				return new EditableDocument(0xFF, markupPart);
			}
		}
		/// <summary>
		/// Releases all resources, associated with document and internal markup part.
		/// </summary>
		/// <remarks>This method can only be called when no data should be extracted or saved from this <see cref="EditableDocument"/> class.</remarks>
		public void Dispose()
		{
			if (this.___internalDisposalFlag)
			{
				return;
			}

			// The model is disposed before the flag is set. If it throws, the flag stays false and
			// Dispose can be called again.
			this.internalPart.Dispose();
			this.___internalDisposalFlag = true;

			// The delegate is copied to a local first. A concurrent unsubscribe between the null
			// check and the call then cannot cause a NullReferenceException.
			var eventHandler = this.disposed;
			if (eventHandler != null)
			{
				// Handlers run after the flag is set, so IsDisposed is already true inside them.
				// Repeat calls return early, so the event fires at most once.
				eventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>True if this instance is disposed; otherwise, false.</value>
		public bool IsDisposed {
			get {
				return this.___internalDisposalFlag;
			}
		}
		/// <summary>
		/// Occurs when resources associated with <see cref="EditableDocument"/> are released.
		/// </summary>
		public event EventHandler Disposed
		{
			add
			{
				// This is a lock-free subscribe. If another thread replaced the delegate between
				// the read and CompareExchange, the loop retries with the newer value, so no
				// handler is lost.
				EventHandler initialValue = this.disposed;
				EventHandler currentValue;
				do
				{
					currentValue = initialValue;
					EventHandler newValue = (EventHandler)Delegate.Combine(currentValue, value);
					initialValue = Interlocked.CompareExchange(ref this.disposed, newValue, currentValue);
				}
				while (initialValue != currentValue);
			}
			remove
			{
				// This mirrors add. Removal is retried until it applies to the current delegate,
				// so a concurrent add is not overwritten.
				EventHandler initialValue = this.disposed;
				EventHandler currentValue;
				do
				{
					currentValue = initialValue;
					EventHandler newValue = (EventHandler)Delegate.Remove(currentValue, value);
					initialValue = Interlocked.CompareExchange(ref this.disposed, newValue, currentValue);
				}
				while (initialValue != currentValue);
			}
		}
	}
}
