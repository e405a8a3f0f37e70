/*
 * Loads an HTML export document from a file, optionally with resources gathered from a template
 * directory, and matches, links and releases those resources. LoadDocument checks its inputs,
 * loads each template file by its detected type, passes the list to another overload and merges
 * duplicate fonts. FindResource and LinkImageResources match URLs to resources and count each use
 * in a dictionary, and DisposeUnused disposes those whose count stayed zero. FindTemplateResource
 * loads one resource for a URL straight from the template directory, logging misses into the rule
 * collection, and IsInsideFolder keeps those lookups inside that directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static partial class ResourceLoader2
{
	internal static HtmlExportDocument LoadDocument(string path, string templatePath, RuleCollection context)
	{
		// A path that TextFlow.IsNullOrEmpty flags throws ArgumentException and a missing file
		// throws FileNotFoundException, both before any template work.
		bool flag = TextFlow.IsNullOrEmpty(path);
		if (flag)
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678616441)), StringTable.Lookup(678616390));
		}
		FileInfo fileInfo = new FileInfo(path);
		bool flag3 = !fileInfo.Exists;
		if (flag3)
		{
			throw new FileNotFoundException(string.Format(StringTable.Lookup(678616269), path));
		}
		bool flag4 = context == null;
		if (flag4)
		{
			// Replacing null here means every later step and overload receives a collection.
			context = RuleCollection.Empty;
		}
		// Resources are gathered only when the template directory exists; otherwise the file is
		// loaded by path alone at the end.
		bool flag5 = !TextFlow.IsNullOrEmpty(templatePath) && PathChecks.DirectoryExists(templatePath);
		if (flag5)
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(templatePath);
			bool exists = directoryInfo.Exists;
			if (exists)
			{
				// Only the top level of the directory is read; subfolders are not searched.
				FileInfo[] files = directoryInfo.GetFiles();
				List<IFileHandle> list = new List<IFileHandle>(files.Length);
				FileInfo[] array = files;
				for (int i = 0; i < array.Length; i++)
				{
					FileInfo fileInfo2 = array[i];
					// The type is detected from the file name alone, and files of any other
					// detected type are skipped.
					IHeaderInfo fileType = FormatDetector.DetectFileType(fileInfo2.Name);
					bool flag6 = fileType is DocumentFormat;
					if (flag6)
					{
						DocumentFormat fileType2 = (DocumentFormat)fileType;
						ImageReference textResource = FileLoader.LoadFromText(fileInfo2.OpenRead(), fileInfo2.Name, fileType2, false);
						// A text resource that fails to load comes back null and is left out,
						// while image and markup results are added as returned.
						bool flag7 = textResource != null;
						if (flag7)
						{
							list.Add((IFileHandle)textResource);
						}
					}
					else
					{
						bool flag8 = fileType is ViewKind;
						if (flag8)
						{
							ViewKind fileType3 = (ViewKind)fileType;
							ResourceBase binaryResource = ImageLoader2.LoadNamed(fileInfo2.OpenRead(), fileInfo2.Name, fileType3);
							list.Add((IFileHandle)binaryResource);
						}
						else
						{
							bool flag9 = fileType is DocumentFormat2;
							if (flag9)
							{
								DocumentFormat2 fileType4 = (DocumentFormat2)fileType;
								// Markup files are always decoded as UTF-8.
								MarkupResource fontResource = DocumentFormatDetector.LoadMarkup(fileInfo2.OpenRead(), fileInfo2.Name, Encoding.UTF8, fileType4);
								list.Add((IFileHandle)fontResource);
							}
							else
							{
								bool flag10 = fileType is OutputFormat;
								if (flag10)
								{
									// Any exception while opening or wrapping this kind of file
									// skips it silently, so one bad file does not stop the load.
									try
									{
										StreamImageSource resource = new StreamImageSource(fileInfo2.Name, fileInfo2.OpenRead(), false);
										list.Add((IFileHandle)resource);
									}
									catch
									{
									}
								}
							}
						}
					}
				}
				// The main file's text, not its path, goes to the overload with the resource list;
				// the reader is disposed even if that load throws.
				StreamReader streamReader = fileInfo.OpenText();
				HtmlExportDocument result2;
				try
				{
					HtmlExportDocument htmlResourceHandler = ResourceLoader2.LoadDocument(streamReader.ReadToEnd(), list, context);
					htmlResourceHandler.MergeDuplicateFonts();
					result2 = htmlResourceHandler;
				}
				finally
				{
					if (streamReader != null)
					{
						((IDisposable)streamReader).Dispose();
					}
				}
				return result2;
			}
		}
		// Both branches merge duplicate fonts before returning the document.
		HtmlExportDocument htmlResourceHandler2 = ResourceLoader2.LoadDocument(path, context);
		htmlResourceHandler2.MergeDuplicateFonts();
		return htmlResourceHandler2;
	}

	private static TResource FindResource<TResource>(string url, Dictionary<TResource, ushort> resources) where TResource : class, IFileHandle
	{
		// Returns the first resource in dictionary order whose file name or name matches the URL
		// case-insensitively, and adds one to its use count. Example: if RemoveQueryString turns
		// the URL into img/logo.png, file names are tried against the raw URL, img/logo.png,
		// logo.png and logo, and names against logo.png and logo.
		StringComparison stringComparison = StringComparison.OrdinalIgnoreCase;
		bool flag = url.StartsWith(StringTable.Lookup(678503665), stringComparison);
		string item = PathChecks.RemoveQueryString(url);
		string fileName = Path.GetFileName(item);
		string filenameWithoutExtension = Path.GetFileNameWithoutExtension(item);
		foreach (KeyValuePair<TResource, ushort> keyValuePair in resources)
		{
			bool flag2 = string.Equals(keyValuePair.Key.GetFileName(), url, stringComparison) || string.Equals(keyValuePair.Key.GetFileName(), item, stringComparison) || string.Equals(keyValuePair.Key.GetFileName(), fileName, stringComparison) || string.Equals(keyValuePair.Key.GetFileName(), filenameWithoutExtension, stringComparison) || string.Equals(keyValuePair.Key.GetName(), fileName, stringComparison) || string.Equals(keyValuePair.Key.GetName(), filenameWithoutExtension, stringComparison);
			// For a URL with the table prefix that matched nothing exactly, a suffix match on file
			// name or name is tried instead.
			bool flag3 = !flag2 && flag;
			if (flag3)
			{
				flag2 = url.EndsWith(keyValuePair.Key.GetFileName(), stringComparison) || url.EndsWith(keyValuePair.Key.GetName(), stringComparison);
			}
			bool flag4 = flag2;
			if (flag4)
			{
				Dictionary<TResource, ushort> dictionary = resources;
				TResource key = keyValuePair.Key;
				ushort num = dictionary[key];
				// The method returns right after this write, so the enumerator of the changed
				// dictionary is never advanced.
				dictionary[key] = (ushort)(num + 1);
				return key;
			}
		}
		// No match returns null and changes no count.
		return default(TResource);
	}

	private static TResource FindTemplateResource<TResource>(string url, string templatePath, RuleCollection context) where TResource : class, IFileHandle
	{
		// A missing template directory throws DirectoryNotFoundException rather than returning
		// null.
		DirectoryInfo directoryInfo = new DirectoryInfo(templatePath);
		bool flag = !directoryInfo.Exists;
		if (flag)
		{
			throw new DirectoryNotFoundException(string.Format(StringTable.Lookup(678613236), templatePath));
		}
		bool flag2 = url.StartsWith(StringTable.Lookup(678503665), StringComparison.OrdinalIgnoreCase);
		TResource value = default(TResource);
		if (flag2)
		{
			// For prefixed URLs, top-level files whose names end the URL are tried in order until
			// one yields a resource of the wanted type; the stream of each rejected file is
			// closed.
			FileInfo[] array = directoryInfo.GetFiles();
			foreach (FileInfo fileInfo in array)
			{
				bool flag3 = !url.EndsWith(fileInfo.Name, StringComparison.OrdinalIgnoreCase);
				if (!flag3)
				{
					FileStream fileStream = fileInfo.OpenRead();
					IFileHandle resource = FormatDetector.CreateResource(fileStream, fileInfo.Name, null);
					bool flag4 = resource != null && resource is TResource;
					if (flag4)
					{
						value = (TResource)((object)resource);
						break;
					}
					fileStream.Close();
				}
			}
		}
		else
		{
			string text = PathChecks.RemoveQueryString(url);
			// A file addressed directly is used only if it exists and resolves inside the template
			// directory.
			bool flag5 = File.Exists(text) && ResourceLoader2.IsInsideFolder(text, directoryInfo.FullName);
			if (flag5)
			{
				FileInfo fileInfo2 = new FileInfo(text);
				FileStream fileStream2 = fileInfo2.OpenRead();
				IFileHandle resource2 = FormatDetector.CreateResource(fileStream2, fileInfo2.Name, null);
				bool flag6 = resource2 != null && resource2 is TResource;
				if (flag6)
				{
					value = (TResource)((object)resource2);
				}
				else
				{
					// A null result and a result of another type are logged with different
					// messages; either way the stream is closed and the search continues below.
					bool flag7 = resource2 == null;
					if (flag7)
					{
						context.Add(new QualifiedName2(typeof(TResource).Name, string.Format(StringTable.Lookup(678613033), text, typeof(TResource).Name)));
						fileStream2.Close();
					}
					else
					{
						context.Add(new QualifiedName2(typeof(TResource).Name, string.Format(StringTable.Lookup(678614942), new object[]
						{
							text,
							resource2.GetFileType().GetTitle(),
							resource2.GetFileType().GetNotes(),
							resource2.GetType().Name,
							typeof(TResource).Name
						})));
						fileStream2.Close();
					}
				}
			}
			bool flag8 = value == null;
			if (flag8)
			{
				string fileName = Path.GetFileName(text);
				// Leading slashes are trimmed because Path.Combine returns a rooted second
				// argument unchanged, which would leave the template directory. Example: with
				// templatePath tpl and text /css/site.css the candidates are tpl/css/site.css and
				// tpl/site.css.
				string relativeUrl = Path.Combine(templatePath, text.TrimStart(new char[]
				{
					'/',
					'\\'
				}));
				string relativeFilename = Path.Combine(templatePath, fileName.TrimStart(new char[]
				{
					'/',
					'\\'
				}));
				FileInfo fileInfo3 = PathChecks.TryGetFileFrom(relativeUrl, relativeFilename, null, null);
				// The file TryGetFileFrom picks must also lie inside the template directory, or
				// the miss is logged and null returned.
				bool flag9 = fileInfo3 == null || !ResourceLoader2.IsInsideFolder(fileInfo3.FullName, directoryInfo.FullName);
				if (flag9)
				{
					context.Add(new QualifiedName2(typeof(TResource).Name, string.Format(StringTable.Lookup(678614700), typeof(TResource).Name, url, templatePath)));
					return default(TResource);
				}
				FileStream fileStream3 = fileInfo3.OpenRead();
				IFileHandle resource3 = FormatDetector.CreateResource(fileStream3, fileInfo3.Name, null);
				bool flag10 = resource3 != null && resource3 is TResource;
				if (flag10)
				{
					value = (TResource)((object)resource3);
				}
				else
				{
					// A file of another type is closed and logged, and null is returned.
					fileStream3.Close();
					context.Add(new QualifiedName2(typeof(TResource).Name, string.Format(StringTable.Lookup(678614540), new object[]
					{
						fileInfo3.FullName,
						url,
						templatePath,
						typeof(TResource).Name
					})));
					return default(TResource);
				}
			}
		}
		return value;
	}

	private static bool IsInsideFolder(string path, string folder)
	{
		// Appending exactly one separator keeps a sibling such as /data/tpl2 from matching
		// /data/tpl, and GetFullPath resolves .. first, so /data/tpl/../x fails; the folder path
		// itself, lacking the trailing separator, does not match either.
		string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(path);
		return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
	}

	private static void ResolveFontSources(NamedItemCollection2 items, IEnumerable<ResourceBase> fontResources, RuleCollection context)
	{
		foreach (PropertyCollection properties in items)
		{
			// Count is re-read on each pass, and every FontFaceRule entry has its sources resolved
			// against the given font resources, with context passed along.
			for (int i = 0; i < properties.GetEntries().Count; i++)
			{
				FontFaceRule fontFaceRule = properties.GetEntries()[i] as FontFaceRule;
				bool flag = fontFaceRule != null;
				if (flag)
				{
					FontFaceRule.ResolveSources(fontFaceRule, fontResources, null, context);
				}
			}
		}
	}

	private static void LinkImageResources(NamedItemCollection2 items, Dictionary<ImageReference, ushort> imageResources)
	{
		foreach (PropertyCollection properties in items)
		{
			foreach (NodeReference node in properties.GetKeyedItems())
			{
				foreach (ITextNode child in node.Children())
				{
					ResourceContainer container = child as ResourceContainer;
					bool flag = container != null;
					if (!flag)
					{
						continue;
					}
					// Each URL links at most one image, the first matching one in dictionary
					// order; unlike FindResource there is no suffix fallback, and names are also
					// tried against the raw and query-free URL.
					foreach (string text in container.GetUrls())
					{
						string text2 = PathChecks.RemoveQueryString(text);
						string fileName = Path.GetFileName(text2);
						string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(text2);
						// A URL whose file name part is empty, such as one ending in a slash,
						// links nothing.
						bool flag2 = fileName == null || TextFlow.IsNullOrEmpty(fileName);
						if (!flag2)
						{
							foreach (KeyValuePair<ImageReference, ushort> keyValuePair in imageResources)
							{
								StringComparison ordinalIgnoreCase = StringComparison.OrdinalIgnoreCase;
								bool flag3 = string.Equals(keyValuePair.Key.GetFileName(), text, ordinalIgnoreCase) || string.Equals(keyValuePair.Key.GetFileName(), text2, ordinalIgnoreCase) || string.Equals(keyValuePair.Key.GetFileName(), fileName, ordinalIgnoreCase) || string.Equals(keyValuePair.Key.GetFileName(), fileNameWithoutExtension, ordinalIgnoreCase) || string.Equals(((IFileHandle)keyValuePair.Key).GetName(), text, ordinalIgnoreCase) || string.Equals(((IFileHandle)keyValuePair.Key).GetName(), text2, ordinalIgnoreCase) || string.Equals(((IFileHandle)keyValuePair.Key).GetName(), fileName, ordinalIgnoreCase) || string.Equals(((IFileHandle)keyValuePair.Key).GetName(), fileNameWithoutExtension, ordinalIgnoreCase);
								if (flag3)
								{
									container.GetLinkedResources().Add(keyValuePair.Key);
									imageResources[keyValuePair.Key] += 1;
									// Breaking right after the count changes keeps the modified
									// dictionary's enumerator from being advanced again.
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	private static void DisposeUnused<TResource>(Dictionary<TResource, ushort> resources) where TResource : class, IFileHandle
	{
		// An empty dictionary is skipped; otherwise only resources whose use count is still zero
		// are disposed, and counted ones stay open for the document.
		bool flag = EnumerableExtensions.IsEmptySequence(resources);
		if (!flag)
		{
			foreach (KeyValuePair<TResource, ushort> keyValuePair in resources)
			{
				bool flag2 = keyValuePair.Value == 0;
				if (flag2)
				{
					keyValuePair.Key.Dispose();
				}
			}
		}
	}
}
