/// <summary>
/// Scans a single directory, without its subdirectories, and returns every font that loads. Each
/// file is matched by extension, ignoring case. The extensions from dex.anom and dex.anol go to
/// TrueTypeNameReader, the one from dex.anon goes to FontCollectionReader, and the two
/// ResourceStrings lookups go to Type1FontLoader. Other files are skipped. A failure on one file is
/// swallowed only in Lenient mode. Any other exception that leaves the scan is wrapped in a
/// FontFormatException.
/// </summary>
internal sealed class DirectoryImageLoader : FileScannerBase
{
    private string directoryPath;

    public DirectoryImageLoader(string directoryPath)
    {
        this.directoryPath = directoryPath;
    }

    public FontFile[] LoadImages()
    {
        FontFile[] result;
        try
        {
            var files = System.IO.Directory.GetFiles(directoryPath);
            // An empty directory yields an empty array rather than an error.
            if (files.Length < 1)
            {
                result = new FontFile[0];
            }
            else
            {
                var list = new System.Collections.Generic.List<FontFile>(files.Length);
                for (int i = 0; i < files.Length; i++)
                {
                    try
                    {
                        var extension = string.Empty;
                        // The extension is the text after the last dot in the full path, so a
                        // trailing dot gives an empty extension. A path with no dot gives -1,
                        // which makes the whole path the extension, and it then matches nothing.
                        int dotIndex = files[i].LastIndexOf('.');
                        if (dotIndex < files[i].Length - 1)
                        {
                            extension = files[i].Substring(dotIndex + 1, files[i].Length - dotIndex - 1);
                        }

                        if (string.Compare(extension, dex.anom(), true) == 0 || string.Compare(extension, dex.anol(), true) == 0)
                        {
                            StreamSource3 source = new GroupItem(files[i]);
                            var nameReader = new TrueTypeNameReader();
                            var font = nameReader.__nc1631c0bbf2beef213199b80(source);
                            // A reader may return null, and that result is skipped rather than
                            // added.
                            if (font != null)
                            {
                                list.Add(font);
                            }
                        }
                        else if (string.Compare(extension, dex.anon(), true) == 0)
                        {
                            var collectionReader = new FontCollectionReader(files[i]);
                            FontFile[] fonts = collectionReader.ReadFonts();
                            // A collection file may add several fonts, in the order the reader
                            // returns them.
                            foreach (var font in fonts)
                            {
                                list.Add(font);
                            }
                        }
                        else if (string.Compare(extension, ResourceStrings.GetLookupText2(), true) == 0 || string.Compare(extension, ResourceStrings.GetLookupText1(), true) == 0)
                        {
                            StreamSource3 source = new GroupItem(files[i]);
                            var fontLoader = new Type1FontLoader();
                            var font = fontLoader.__nc1631c0bbf2beef213199b80(source);
                            if (font != null)
                            {
                                list.Add(font);
                            }
                        }
                    }
                    catch
                    {
                        // In Lenient mode a broken file is dropped and the scan continues. In any
                        // other mode the first failure ends the scan and reaches the outer
                        // handlers.
                        if (TableRegistry.GetInstance().GetState() != TableRegistry.TableMode.Lenient)
                        {
                            throw;
                        }
                    }
                }

                result = list.ToArray();
            }
        }
        catch (FontFormatException)
        {
            // The exception is already a font error, so it is rethrown as is and not wrapped a
            // second time.
            throw;
        }
        catch (System.Exception ex)
        {
            throw new FontFormatException(StringDecoder.DecodeString(312640914), ex);
        }

        return result;
    }
}
