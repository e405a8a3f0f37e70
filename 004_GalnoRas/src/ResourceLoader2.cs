/*
 * Loads an HTML document together with image, font, text and audio resources read from a resources
 * folder, then matches CSS and path references to those resources. Resources are held in
 * dictionaries that map each resource to a ushort use count. Each successful lookup or CSS match
 * raises the count. DisposeFreeResources later disposes only entries whose count is still zero, so
 * it must run after all matching. File lookups go through IsInsideFolder, which rejects any
 * candidate whose full path falls outside the root folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static partial class ResourceLoader2
{
    /// <summary>
    /// If a valid, existing resources folder is given, the resources are read from it and passed
    /// with the HTML text to avti. Otherwise avti receives only the file path. Both paths remove
    /// duplicate images before returning.
    /// </summary>
    internal static HtmlDom OpenDocument(string htmlFilePath, string resourcesFolderPath, ItemCollection3 loadOptions)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(htmlFilePath))
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Input HTML file path"), "htmlFilePath");

        FileInfo htmlFile = new FileInfo(htmlFilePath);
        if (!htmlFile.Exists)
            throw new FileNotFoundException(string.Format("File '{0}' was not found", htmlFilePath));
        // A null options argument is replaced by the shared ItemCollection3.bbmo instance.
        if (loadOptions == null)
            loadOptions = ItemCollection3.bbmo;

        // check if root folder is specified
        if (!TextDirectionHelper.IsWhiteSpaceOnly(resourcesFolderPath) && PathValidator.aswa(resourcesFolderPath))
        {
            // A folder path that is invalid or does not exist is not an error. Control falls
            // through to the default document below.
            DirectoryInfo rootDir = new DirectoryInfo(resourcesFolderPath);
            if (rootDir.Exists)
            {
                // get resources from provided root directory
                FileInfo[] files = rootDir.GetFiles();

                // create a container for HTML resources
                List<IResourceHandle> resources = new List<IResourceHandle>(files.Length);
                // add images, fonts, text and audio
                foreach (FileInfo file in files)
                {
                    // The format is chosen from the file name alone. A file whose format matches
                    // none of the four branches is skipped.
                    IFormatDescriptor format = ResourceTypeDetector2.bdyq(file.Name);
                    if (format is GalnoRas.Viewer.Drawing.Image2DFormat)
                    {
                        GalnoRas.Viewer.Drawing.Image2DFormat imageFormat = (GalnoRas.Viewer.Drawing.Image2DFormat)format;
                        // A null result from the image loader drops the file from the list.
                        IDrawingPage resource = ImageLoader8.bpwq(file.OpenRead(), file.Name, imageFormat, false);
                        if (resource != null)
                        {
                            resources.Add((IResourceHandle)resource);
                        }
                    }
                    else if (format is FontFormat)
                    {
                        FontFormat fontFormat = (FontFormat)format;
                        FontResourceBase2 resource = DocumentLoader3.aiec(file.OpenRead(), file.Name, fontFormat);
                        resources.Add(resource);
                    }
                    else if (format is SourceFileType)
                    {
                        SourceFileType textFormat = (SourceFileType)format;
                        TextResourceBase2 resource = TextFormatDetector.vaj(file.OpenRead(), file.Name, Encoding.UTF8, textFormat);
                        resources.Add(resource);
                    }
                    else if (format is AudioFormat)
                    {
                        // If opening or wrapping the audio file throws, the stream is closed. The
                        // exception is swallowed, so a bad audio file is skipped instead of
                        // failing the whole load.
                        FileStream audioStream = null;
                        try
                        {
                            audioStream = file.OpenRead();
                            AudioResource resource = new AudioResource(file.Name, audioStream, false);
                            resources.Add(resource);
                        }
                        catch
                        {
                            if (audioStream != null)
                                audioStream.Close();
                        }
                    }
                }

                // The reader is used only to get the HTML text. The resources are already in
                // memory.
                using (StreamReader reader = htmlFile.OpenText())
                {
                    // create HTML document
                    HtmlDom dom = avti(reader.ReadToEnd(), resources, loadOptions);
                    // always remove duplicate images
                    dom.RemoveDuplicateImages();
                    return dom;
                }
            }
        }

        // create default HTML document when resources root directory is not defined
        HtmlDom defaultDom = avti(htmlFilePath, loadOptions);
        // always remove duplicate images
        defaultDom.RemoveDuplicateImages();
        return defaultDom;
    }

    /// <summary>
    /// Candidate names are compared case-insensitively against each resource's full file name and
    /// resource name. For example, "img/Logo.PNG" gives fileName "Logo.PNG" and the bare name
    /// "Logo", so a resource named "logo.png" matches. The first match in dictionary order wins and
    /// has its count raised. No match returns null.
    /// </summary>
    private static TResource GetResourceByPath<TResource>(string path, Dictionary<TResource, ushort> resources) where TResource: class, IResourceHandle
    {
        StringComparison compType = StringComparison.OrdinalIgnoreCase;

        bool isUrl = path.StartsWith("http", compType);
        string normalizedFilePath = PathValidator.aswc(path);
        string fileName = Path.GetFileName(normalizedFilePath);
        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(normalizedFilePath);

        foreach (KeyValuePair<TResource, ushort> keyValuePair in resources)
        {
            bool isMatched = string.Equals(keyValuePair.Key.FullFileName(), path, compType) ||
                string.Equals(keyValuePair.Key.FullFileName(), normalizedFilePath, compType) ||
                string.Equals(keyValuePair.Key.FullFileName(), fileName, compType) ||
                string.Equals(keyValuePair.Key.FullFileName(), fileNameWithoutExtension, compType) ||
                string.Equals(keyValuePair.Key.ResourceName(), fileName, compType) ||
                string.Equals(keyValuePair.Key.ResourceName(), fileNameWithoutExtension, compType);

            if (!isMatched && isUrl)
            {
                isMatched = path.EndsWith(keyValuePair.Key.FullFileName(), compType) ||
                    path.EndsWith(keyValuePair.Key.ResourceName(), compType);
            }

            if (isMatched)
            {
                TResource result = keyValuePair.Key;
                resources[result]++; // mark as used
                return result;
            }
        }
        return default(TResource);
    }

    /// <summary>
    /// Loads a resource of type TResource from disk. A non-URL path is first tried as given, then
    /// relative to the root folder. A URL is matched against the names of the root's top-level
    /// files. Failures are recorded as ResourceLoadMessage items in loadOptions and give null, and
    /// only a missing root folder throws.
    /// </summary>
    private static TResource GetResourceByPath<TResource>(string path, string resourcesFolderPath, ItemCollection3 loadOptions) where TResource: class, IResourceHandle
    {
        IResourceHandle resource;
        DirectoryInfo rootDir = new DirectoryInfo(resourcesFolderPath);
        if (!rootDir.Exists)
            throw new DirectoryNotFoundException(string.Format("Directory '{0}' is not found", resourcesFolderPath));

        // check if path is a URL address
        bool isUrl = path.StartsWith("http", StringComparison.OrdinalIgnoreCase);

        TResource result = default(TResource);
        // check if path is not a URL address
        if (!isUrl)
        {
            string normalizedFilePath = PathValidator.aswc(path);
            // process relative path
            if (File.Exists(normalizedFilePath) && IsInsideFolder(rootDir, normalizedFilePath))
            {
                FileInfo file = new FileInfo(normalizedFilePath);
                FileStream stream = file.OpenRead();
                // A null format hint makes the detector decide the type from the stream and file
                // name.
                resource = ResourceTypeDetector2.bdyq(stream, file.Name, (IFormatDescriptor)null);
                if (resource != null && resource is TResource)
                {
                    // resource is parsed and corresponds to expected resource type
                    result = (TResource)resource;
                }
                else if (resource == null)
                {
                    loadOptions.Add(new ResourceLoadMessage(typeof(TResource).Name, string.Format("Found a file by absolute path '{0}', but it cannot be correctly parsed by resource type detector, so trying to find a correct file of expected format '{1}' by relative path",
                        normalizedFilePath, typeof(TResource).Name)));
                    // On both failure branches the stream is closed and the message is logged.
                    // result stays null, so the relative search below runs next.
                    stream.Close();
                }
                else
                {
                    loadOptions.Add(new ResourceLoadMessage(typeof(TResource).Name, string.Format("Found a file by absolute path '{0}', it was successfully parsed, but its actual format '{1} - {2}' (class '{3}') is not matched to expected format '{4}', so trying to find a correct file by relative path",
                        normalizedFilePath, resource.__n71bca714b6286273e45faedc().Name, resource.__n71bca714b6286273e45faedc().MimeCode, resource.GetType().Name, typeof(TResource).Name)));
                    stream.Close();
                }
            }

            // check if we cannot resolve the path - start looking for the file in the provided resources root directory
            if (result == null)
            {
                // lets build and check several path forms: original one and containing file name only
                string fullPath = Path.GetFileName(normalizedFilePath);
                // Two candidates are built. The first is the whole path under the root with
                // leading slashes trimmed: root "C:\res" and "/img/a.png" give "C:\res\img/a.png".
                // The second is the bare file name: "C:\res\a.png".
                string pathToCheck = Path.Combine(resourcesFolderPath, normalizedFilePath.TrimStart(new[] {'/', '\\'}));
                string pathToCheck2 = Path.Combine(resourcesFolderPath, fullPath.TrimStart(new[] {'/', '\\'}));
                // A first candidate that escapes the root, for example through "..", is replaced
                // by the file-name-only candidate.
                if (!IsInsideFolder(rootDir, pathToCheck))
                    pathToCheck = pathToCheck2;

                FileInfo file = PathValidator.asvz(pathToCheck, pathToCheck2, null, null);
                // Whatever file PathValidator.asvz returns is checked again and dropped if it lies
                // outside the root.
                if (file != null && !IsInsideFolder(rootDir, file.FullName))
                    file = null;
                if (file == null)
                {
                    loadOptions.Add(new ResourceLoadMessage(typeof(TResource).Name, string.Format("Cannot find a file of expected format '{0}' by provided path '{1}', neither as absolute path, nor as relative to the root directory '{2}', so omitting it",
                        typeof(TResource).Name, path, resourcesFolderPath)));
                    return default(TResource);
                }

                FileStream fStream = file.OpenRead();
                resource = ResourceTypeDetector2.bdyq(fStream, file.Name, (IFormatDescriptor)null);
                if (resource != null && resource is TResource)
                {
                    result = (TResource)resource;
                }
                else
                {
                    // The stream is closed only on this failure branch. On success it stays open
                    // with the parsed resource.
                    fStream.Close();
                    loadOptions.Add(new ResourceLoadMessage(typeof(TResource).Name, string.Format("Found a file '{0}' by provided relative path '{1}', applied the root directory '{2}', but it cannot be correctly parsed by resource type detector, or its actual format is not matched to expected format '{3}', so omitting it",
                        file.FullName, path, resourcesFolderPath, typeof(TResource).Name)));
                    return default(TResource);
                }
            }
        }
            // process absolute (URL) path
        else
        {
            FileInfo[] files = rootDir.GetFiles();
            foreach (FileInfo file in files)
            {
                if (path.EndsWith(file.Name, StringComparison.OrdinalIgnoreCase))
                {
                    FileStream stream = file.OpenRead();
                    resource = ResourceTypeDetector2.bdyq(stream, file.Name, (IFormatDescriptor)null);
                    if (resource != null && resource is TResource)
                    {
                        result = (TResource)resource;
                        break;
                    }

                    stream.Close();
                }
            }
        }
        // Null here means no URL match was found.
        return result;
    }

    /// <summary>
    /// The trailing separator keeps sibling folders from matching: root "C:\res" becomes "C:\res\",
    /// which "C:\resources\x.png" does not start with. Any exception while resolving the path gives
    /// false.
    /// </summary>
    private static bool IsInsideFolder(DirectoryInfo rootDir, string filePath)
    {
        try
        {
            string root = rootDir.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private static void FixFontFaceRules(NamedItemCollection styleSheets, IEnumerable<FontResourceBase2> fonts)
    {
        foreach (CssStyleSheet styleSheet in styleSheets)
        {
            for (var index = 0; index < styleSheet.GetAtRules().Count; index++)
            {
                FontFaceRule rule = styleSheet.GetAtRules()[index] as FontFaceRule;
                if (rule == null) continue;

                FontFaceRule2 fixedRule = FontFaceRule2.bjha(rule, fonts, null);
                styleSheet.GetAtRules().RemoveAt(index);
                styleSheet.GetAtRules().Insert(index, fixedRule);
            }
        }
    }

    /// <summary>
    /// For each raw background-image path, four forms of the path are compared case-insensitively
    /// with each image's full file name and resource name. The first matching image is attached to
    /// the declaration and its use count is raised. The break attaches at most one image per path.
    /// </summary>
    private static void FixImageResourceReferences(NamedItemCollection styleSheets, Dictionary<IDrawingPage, ushort> resources)
    {
        StringComparison compType = StringComparison.OrdinalIgnoreCase;

        foreach (CssStyleSheet styleSheet in styleSheets)
        {
            foreach (SelectorRule ruleSet in styleSheet.GetRuleSets())
            {
                foreach (IVersionedItem declaration in ruleSet.GetDeclarationBlock())
                {
                    CssBackgroundImage backgroundImage = declaration as CssBackgroundImage;
                    if (backgroundImage == null) continue;

                    foreach (string path in backgroundImage.GetRawValues())
                    {
                        string normalizedFilePath = PathValidator.aswc(path);
                        string fileName = Path.GetFileName(normalizedFilePath);
                        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(normalizedFilePath);
                        // Paths without a file name, such as one ending in a slash, cannot match
                        // any resource and are skipped.
                        if (fileName == null || TextDirectionHelper.IsWhiteSpaceOnly(fileName)) continue;

                        foreach (KeyValuePair<IDrawingPage, ushort> keyValuePair in resources)
                        {
                            IResourceHandle resource = (IResourceHandle)keyValuePair.Key;
                            if (string.Equals(keyValuePair.Key.FullFileName(), path, compType) ||
                                string.Equals(keyValuePair.Key.FullFileName(), normalizedFilePath, compType) ||
                                string.Equals(keyValuePair.Key.FullFileName(), fileName, compType) ||
                                string.Equals(keyValuePair.Key.FullFileName(), fileNameWithoutExtension, compType) ||
                                string.Equals(resource.ResourceName(), path, compType) ||
                                string.Equals(resource.ResourceName(), normalizedFilePath, compType) ||
                                string.Equals(resource.ResourceName(), fileName, compType) ||
                                string.Equals(resource.ResourceName(), fileNameWithoutExtension, compType))
                            {
                                backgroundImage.GetImages().Add((FillContent)keyValuePair.Key);
                                resources[keyValuePair.Key]++;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A zero count means no lookup or CSS match ever used the resource, so it is disposed here.
    /// Used resources are left alone. A null or empty dictionary returns at once.
    /// </summary>
    private static void DisposeFreeResources<TResource>(Dictionary<TResource, ushort> resources) where TResource: class, IResourceHandle
    {
        if (CollectionExtensions.IsNullOrEmpty<KeyValuePair<TResource, ushort>>(resources)) return;

        foreach (KeyValuePair<TResource, ushort> keyValuePair in resources)
        {
            if (keyValuePair.Value == 0)
            {
                keyValuePair.Key.Dispose();
            }
        }
    }
}
