/*
 * Collects font descriptors from the files directly inside one directory and picks a reader by a
 * case-insensitive match on the file extension. Two extensions go to NameTableReader, one to
 * TrueTypeReader, which may yield several faces, and two to Type1FontLoader. Other extensions are
 * skipped, and a reader returning null adds nothing. A failure on one file is rethrown unless the
 * current locale setting is PerformWithoutException, in which case that file is skipped. Any other
 * exception leaving the method, such as a failure to list the directory, is wrapped in
 * ProcessingException3.
 */
using System;
using System.Collections.Generic;

internal sealed class DirectoryLoader : bjy
{
    private string directory;
    public DirectoryLoader(string directory)
    {
        this.directory = directory;
    }
    public FontDescriptor2[] LoadFromDirectory()
    {
        try
        {
            string[] files = System.IO.Directory.GetFiles(directory);
            if (files.Length < 1)
                return new FontDescriptor2[0];
            int i;
            string extension;
            int dotIndex = 0;
            List<FontDescriptor2> fonts = new List<FontDescriptor2>(files.Length);
            for (i = 0; i < files.Length; i++)
            {
                try
                {
                    extension = string.Empty;
                    // For example, a.b.xyz gives xyz. With no dot, LastIndexOf returns -1 and the
                    // whole path becomes the extension, while a trailing dot leaves the extension
                    // empty.
                    dotIndex = files[i].LastIndexOf('.');
                    if (dotIndex < files[i].Length - 1)
                        extension = files[i].Substring(dotIndex + 1, files[i].Length - dotIndex - 1);
                    FontDescriptor2 font, type1Font;
                    if (string.Compare(extension, UnicodeBlocks.GetStringTwo(), true) == 0 || string.Compare(extension, UnicodeBlocks.GetStringOne(), true) == 0)
                    {
                        StreamSource2 source = new FileImageSource(files[i]);
                        NameTableReader reader = new NameTableReader();
                        font = reader.Convert(source);
                        if (font != null)
                            fonts.Add(font);
                    }
                    else if (string.Compare(extension, UnicodeBlocks.GetStringThree(), true) == 0)
                    {
                        bjy collection = new TrueTypeReader(files[i]);
                        foreach (FontDescriptor2 face in collection.aehw())
                            fonts.Add(face);
                    }
                    else if (string.Compare(extension, StringResources.GetRegistryValue(), true) == 0 || string.Compare(extension, StringResources.GetRegistryKey(), true) == 0)
                    {
                        StreamSource2 source = new FileImageSource(files[i]);
                        Type1FontLoader loader = new Type1FontLoader();
                        type1Font = loader.Convert(source);
                        if (type1Font != null)
                            fonts.Add(type1Font);
                    }
                }
                catch
                {
                    if (LocalizationHub.Current().GetLocale() != LocalizationHub.Locale.PerformWithoutException)
                        throw;
                }
            }
            return fonts.ToArray();
        }
        catch (ProcessingException3)
        {
            // Passed through unchanged so that the general clause below does not wrap it a second
            // time.
            throw;
        }
        catch (Exception ex)
        {
            throw new ProcessingException3(StringTable.GetString(1523046877), ex);
        }
    }
}
