/*
 * Builds font programs from the files directly inside a folder, choosing a loader by file
 * extension. Two extensions go to FontLoader, one to a record reader that can yield several fonts,
 * and two more to Type1FontLoader; other files are skipped. An empty folder gives an empty array.
 * In LoadObject registry mode a failing file is skipped; otherwise its exception propagates, and
 * any error other than FormatError is wrapped in FormatError.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class DirectoryObjectLoader : IHasRecords
{
	private string rootFolderPath;

	public DirectoryObjectLoader(string rootFolderPath)
	{
		this.rootFolderPath = rootFolderPath;
	}

	public FontProgram[] GetRecords()
	{
		string[] files;
		try
		{
			files = Directory.GetFiles(rootFolderPath);
			if (files.Length < 1)
			{
				return new FontProgram[0];
			}
			ArrayList fonts = new ArrayList(files.Length);
			for (int i = 0; i < files.Length; i++)
			{
				try
				{
					string extension = string.Empty;
					// A name ending in a dot gives an empty extension; with no dot, dotIndex is -1
					// and the whole path is compared.
					int dotIndex = files[i].LastIndexOf('.');
					if (dotIndex < files[i].Length - 1)
					{
						extension = files[i].Substring(dotIndex + 1, files[i].Length - dotIndex - 1);
					}
					if (string.Compare(extension, ResourceStrings.GetStringTwo(), ignoreCase: true) == 0 || string.Compare(extension, ResourceStrings.GetStringOne(), ignoreCase: true) == 0)
					{
						FileStreamSource3 source = new FileStreamSource3(files[i]);
						FontProgram font = new FontLoader().Create(source);
						if (font != null)
						{
							fonts.Add(font);
						}
						continue;
					}
					if (string.Compare(extension, ResourceStrings.GetStringThree(), ignoreCase: true) == 0)
					{
						FontProgram[] records = ((IHasRecords)new BinaryRecordReader4(files[i])).GetRecords();
						for (int j = 0; j < records.Length; j++)
						{
							fonts.Add(records[j]);
						}
						continue;
					}
					if (string.Compare(extension, LookupKeys4.GetKeySecond(), ignoreCase: true) == 0 || string.Compare(extension, LookupKeys4.GetKeyFirst(), ignoreCase: true) == 0)
					{
						FileStreamSource3 typeOneSource = new FileStreamSource3(files[i]);
						FontProgram typeOneFont = new Type1FontLoader().Create(typeOneSource);
						if (typeOneFont != null)
						{
							fonts.Add(typeOneFont);
						}
					}
				}
				catch
				{
					// Outside LoadObject mode, the outer handler below wraps the rethrown
					// exception.
					if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.LoadObject)
					{
						throw;
					}
				}
			}
			return (FontProgram[])fonts.ToArray(typeof(FontProgram));
		}
		catch (FormatError)
		{
			throw;
		}
		catch (Exception inner)
		{
			throw new FormatError(ResourceStrings2.GetString(-923718233), inner);
		}
	}
}
