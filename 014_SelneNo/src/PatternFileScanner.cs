/*
 * Loads fonts from the files in one directory that match each pattern, picking a loader by file
 * extension, and returns every font loaded. A file matched by several patterns is loaded once per
 * match. Failures are wrapped as FontFormatException unless they already are one.
 */
using System.Collections.Generic;
internal sealed class PatternFileScanner : FileScannerBase
{
	private string directory;
	private string[] patterns;
	public PatternFileScanner(string directory, string[] patterns)
	{
		this.directory = directory;
		this.patterns = patterns;
	}
	public FontFile[] ScanPatterns()
	{
		try
		{
			List<FontFile> fonts = new List<FontFile>(this.patterns.Length);
			string[] patternList = this.patterns;
			for (int i = 0; i < patternList.Length; i++)
			{
				// Directory.GetFiles searches only the top directory here.
				string[] files = System.IO.Directory.GetFiles(this.directory, patternList[i]);
				fonts.AddRange(this.ScanFiles(files));
			}
			return fonts.ToArray();
		}
		catch (FontFormatException)
		{
			throw;
		}
		catch (global::System.Exception ex)
		{
			throw new FontFormatException(StringDecoder.DecodeString(312640914), ex);
		}
	}
	private FontFile[] ScanFiles(string[] files)
	{
		string extension = null;
		if (files.Length < 1)
		{
			return new FontFile[0];
		}
		int num = 0;
		List<FontFile> fonts = new List<FontFile>(files.Length);
		for (int i = 0; i < files.Length; i++)
		{
			try
			{
				extension = string.Empty;
				// With no dot, LastIndexOf gives -1 and the whole name becomes the extension; a
				// trailing dot, as in "a.", leaves it empty.
				num = files[i].LastIndexOf('.');
				if (num < files[i].Length - 1)
				{
					extension = files[i].Substring(num + 1, files[i].Length - num - 1);
				}
				if (string.Compare(extension, FontExtensions.GetExtension1(), true) == 0 || string.Compare(extension, FontExtensions.GetExtension2(), true) == 0)
				{
					StreamSource3 contextImpl = new GroupItem(files[i]);
					TrueTypeNameReader reader = new TrueTypeNameReader();
					FontFile font = reader.LoadFont(contextImpl);
					// A loader that returns null is skipped rather than added.
					if (font != null)
					{
						fonts.Add(font);
					}
				}
				else if (string.Compare(extension, FontExtensions.GetExtension3(), true) == 0)
				{
					FontCollectionReader collectionReader = new FontCollectionReader(files[i]);
					// A collection file can add several fonts, and all of them are added.
					FontFile[] array = collectionReader.ReadFonts();
					for (int j = 0; j < array.Length; j++)
					{
						FontFile item = array[j];
						fonts.Add(item);
					}
				}
				else if (string.Compare(extension, ResourceStrings.GetLookupText2(), true) == 0 || string.Compare(extension, ResourceStrings.GetLookupText1(), true) == 0)
				{
					StreamSource3 contextImpl2 = new GroupItem(files[i]);
					Type1FontLoader loader = new Type1FontLoader();
					FontFile font2 = loader.LoadFont(contextImpl2);
					if (font2 != null)
					{
						fonts.Add(font2);
					}
				}
			}
			catch
			{
				// In tolerant mode a failing file is skipped and scanning goes on; otherwise the
				// error is rethrown and the outer catch wraps it.
				if (TableRegistry.GetInstance().GetState() != TableRegistry.TableMode.Tolerant)
				{
					throw;
				}
			}
		}
		return fonts.ToArray();
	}
}
