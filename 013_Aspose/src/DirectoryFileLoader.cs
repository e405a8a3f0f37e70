/*
 * Builds font descriptors from the files in one folder, choosing a parser by file extension. Two
 * extensions go to FileParser, another expands into the descriptors found by FolderScanner, and
 * two more go to PatternStreamReader. A file that fails is skipped or rethrown depending on a
 * runtime option. Any other failure of the scan is wrapped in FatalException.
 */
#region Using Directives
using System;
using System.Collections;
using System.IO;

#endregion

/// <summary>
/// Loads font descriptors from the files of a folder.
/// </summary>
internal sealed class DirectoryFileLoader : ItemScanner
{
	#region Private fields.

    private string _dir = null;

	#endregion

	#region Public constructor.
	/// <summary>
	/// Initialize instance of the loader for the files of a folder.
	/// </summary>
	/// <param name="path">Folder, where the files are placed.</param>
	public DirectoryFileLoader(string path)
	{
        _dir = path;
	}
	#endregion

	#region Public methods.
	
	/// <summary>
	/// Loads descriptors from all files of the folder.
	/// </summary>
	/// <returns>Array of font descriptors.</returns>
	public FontDescriptor[] ScanDirectory()
	{
		// Directory.GetFiles lists only the files directly in the folder, not those in subfolders,
		// and an empty folder yields an empty result.
		try
		{
			// Get all names of files
            string[] fileNames = Directory.GetFiles( _dir);
            if ((fileNames == null) || (fileNames.Length < 1))
                return new FontDescriptor[0];

            int iCounter = 0;
            string strExtension = string.Empty;
			int iPos = 0;
            ArrayList alImages = new ArrayList(fileNames.Length);
            for (iCounter = 0; iCounter < fileNames.Length; iCounter++)
            {
                try
                {
                    strExtension = string.Empty;
                    // The extension is the text after the last dot of the full path; with no dot
                    // iPos is -1 and the whole path becomes the extension, and a name ending in a
                    // dot gives an empty extension.
                    iPos = fileNames[iCounter].LastIndexOf('.');
                    if (iPos < fileNames[iCounter].Length - 1)
                    {
                        strExtension = fileNames[iCounter].Substring(iPos + 1, fileNames[iCounter].Length - iPos - 1);
                    }														

                    // The comparisons ignore case, so an upper-case extension also matches.
                    if ((string.Compare(strExtension, KeyNames.GetSecondName(), true) == 0) || (string.Compare(strExtension, KeyNames.GetFirstName(), true) == 0))
                    {
                        ByteReader2 bStream = new FileSource(fileNames[iCounter]);
                        FileParser bitmapLoader = new FileParser();
                        FontDescriptor img = bitmapLoader.Resolve(bStream);
                        if (img != null)
                        {
                            alImages.Add(img);
                        }
                    }
                    else if (string.Compare(strExtension, KeyNames.GetThirdName(), true) == 0)
                    {
                        FontDescriptor[] itemInfos = ((ItemScanner)new FolderScanner(fileNames[iCounter])).ScanDirectory();
                        foreach (FontDescriptor objImage in itemInfos)
                        {
                            alImages.Add(objImage);
                        }
                    }
                    else if ((string.Compare(strExtension, ExtensionSet.v(), true) == 0) || (string.Compare(strExtension, ExtensionSet.d(), true) == 0))
                    {
                        ByteReader2 bStream = new FileSource(fileNames[iCounter]);
                        PatternStreamReader jpgLoader = new PatternStreamReader();
                        FontDescriptor img = jpgLoader.Resolve(bStream);
                        if (img != null)
                        {
                            alImages.Add(img);
                        }
                    }
				}
				catch
				{
                    // A per-file error is swallowed, skipping that file, only when the option
                    // returns ajb.hia; otherwise it propagates and is wrapped below.
                    if (RuntimeOptions.d().kbm() != RuntimeOptions.ajb.hia)
                        throw;
				}
			}

            return (FontDescriptor[])alImages.ToArray(typeof(FontDescriptor));
		}
        catch(FatalException)
        {
            // A FatalException passes through unchanged so that it is not wrapped a second time.
            throw;
        }
		catch(Exception e)
		{
			throw new FatalException(StringTable.d(2013339765), e);
		}
	}		

	#endregion
}
