/*
 * Collects image sources from one folder. Directory.GetFiles runs once per search pattern, and
 * LoadFiles picks a loader from each match's extension: two font extensions go to
 * TrueTypeFontLoader, a folder extension recurses through DirectoryScanner, and two more go to
 * GenericImageDecoder. Files with other extensions are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class DirectoryImageSource : IItemProvider
{
	private string folder;
	private string[] extensions;

	public DirectoryImageSource(string folder, string[] extensions)
	{
		this.folder = folder;
		this.extensions = extensions;
	}

	public ImageSource[] GetItems()
	{
		try
		{
			List<ImageSource> list = new List<ImageSource>(extensions.Length);
			for (int i = 0; i < extensions.Length; i++)
			{
				// Results are appended per pattern, so a file that matches two patterns is loaded
				// twice.
				string[] files = Directory.GetFiles(folder, extensions[i]);
				list.AddRange(LoadFiles(files));
			}
			return list.ToArray();
		}
		catch (ExceptionBase2)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new ExceptionBase2(StringTable.DecodeString(2109496482), ex);
		}
	}

	private ImageSource[] LoadFiles(string[] filesToLoad)
	{
		if (filesToLoad.Length < 1)
		{
			return new ImageSource[0];
		}
		int num = 0;
		List<ImageSource> list = new List<ImageSource>(filesToLoad.Length);
		for (int i = 0; i < filesToLoad.Length; i++)
		{
			try
			{
				string text = string.Empty;
				// For "photo.abc" the dot is at 5 and the text after it is "abc". A name ending in
				// a dot leaves the text empty, and a name without a dot (index -1) uses the whole
				// path. All comparisons ignore case.
				num = filesToLoad[i].LastIndexOf('.');
				if (num < filesToLoad[i].Length - 1)
				{
					text = filesToLoad[i].Substring(num + 1, filesToLoad[i].Length - num - 1);
				}
				if (string.Compare(text, FileExtensions.GetFontExtension(), true) == 0 || string.Compare(text, FileExtensions.GetAlternateFontExtension(), true) == 0)
				{
					ByteSourceBase source = new FileStreamSource(filesToLoad[i]);
					TrueTypeFontLoader loader = new TrueTypeFontLoader();
					ImageSource item = loader.Resolve(source);
					// A loader that returns null adds nothing.
					if (item != null)
					{
						list.Add(item);
					}
				}
				else if (string.Compare(text, FileExtensions.GetFolderExtension(), true) == 0)
				{
					IItemProvider scanner = new DirectoryScanner(filesToLoad[i]);
					ImageSource[] array = scanner.GetItems();
					for (int j = 0; j < array.Length; j++)
					{
						list.Add(array[j]);
					}
				}
				else if (string.Compare(text, ErrorMessages.SecondText(), true) == 0 || string.Compare(text, ErrorMessages.FirstText(), true) == 0)
				{
					ByteSourceBase source2 = new FileStreamSource(filesToLoad[i]);
					GenericImageDecoder decoder = new GenericImageDecoder();
					ImageSource item2 = decoder.Resolve(source2);
					if (item2 != null)
					{
						list.Add(item2);
					}
				}
			}
			catch
			{
				// A failing file is skipped only when the registry's error mode is Ignore;
				// otherwise the exception propagates.
				if (GlyphNameRegistry.GetInstance().GetErrorMode() != GlyphNameRegistry.ErrorMode.Ignore)
				{
					throw;
				}
			}
		}
		return list.ToArray();
	}
}
