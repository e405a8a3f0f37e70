/*
 * Works out, once in the constructor, where exported images go: a folder path on disk, an alias
 * used in references to them, and a base file name. When image save options are given, all three
 * stay empty, and EnsureDirectory then fails with the supplied message. ResolveFileName and
 * CombineWithDirectory build paths from the stored values.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

// ----------------------------------------------------------------------
// Description:
//     This is base class for components which will cares about images saving.
//     It implements the algorithms of the exported images location and names generation.
// ----------------------------------------------------------------------
internal class OutputLocation
{
	private readonly ItemStore2 saveOptions;
	private readonly string folderErrorMessage;
	private readonly string imagesFolderPath;
	private readonly string imagesFolderAliasValue;
	private readonly string fileNameBase;

	internal OutputLocation(string in_filename, ItemStore2 in_imageSaveOptions, string imagesFolder, string imagesFolderAlias,
		string missingFolderMessage, bool skipAlias, bool resolveRelativeFolder)
	{
		saveOptions = in_imageSaveOptions;
		folderErrorMessage = missingFolderMessage;
		if (saveOptions != null)
		{
			imagesFolderPath = string.Empty;
			imagesFolderAliasValue = string.Empty;
			fileNameBase = string.Empty;
			return;
		}

		// Compute the images folder name.
		bool isFileNamePresent = StringHelper.IsValid(in_filename);
		bool isImagesFolderPresent = StringHelper.IsValid(imagesFolder);
		bool isImagesFolderAliasPresent = StringHelper.IsValid(imagesFolderAlias);
		if (isImagesFolderPresent)
		{
			imagesFolderPath = imagesFolder;
			// If images folder is relative then interpret it as being
			// relative to the document being exported.
			if (!Path.IsPathRooted(imagesFolderPath) & resolveRelativeFolder)
			{
				string docDir = isFileNamePresent ? Path.GetDirectoryName(Path.GetFullPath(in_filename)) : string.Empty;
				if (StringHelper.IsValid(docDir))
					imagesFolderPath = Path.Combine(docDir, imagesFolderPath);
			}
		}
		else
		{
			if (isFileNamePresent)
				imagesFolderPath = Path.GetDirectoryName(Path.GetFullPath(in_filename));
			else
				imagesFolderPath = string.Empty;
		}

		// Compute the images folder alias.
		if (!skipAlias && isImagesFolderAliasPresent)
		{
			// Every match of the AliasCleanup pattern is removed. With no alias, the folder
			// argument is used as given, before any relative resolution.
			imagesFolderAliasValue = AliasCleanup.Replace(imagesFolderAlias, string.Empty);
		}
		else if (!skipAlias && isImagesFolderPresent)
		{
			imagesFolderAliasValue = imagesFolder;
		}
		else
		{
			imagesFolderAliasValue = string.Empty;
		}

		// Compute image file base name.
		fileNameBase = isFileNamePresent ? Path.GetFileNameWithoutExtension(in_filename) :
			String.Format(StringTable2.Lookup(-2076251556), Guid.NewGuid());
	}

	private static readonly Regex AliasCleanup = new Regex(StringTable2.Lookup(-2076251579), RegexOptions.Compiled);

	internal string CombineWithDirectory(string @in)
	{
		return Path.Combine(imagesFolderPath, @in);
	}

	internal string ResolveFileName(string src)
	{
		if (UriPathHelper.HasUriScheme(src))
			return src;
		// Sources with a URI scheme pass through; others keep only their file name, placed under
		// the alias.
		return UriPathHelper.CombinePaths(imagesFolderAliasValue, Path.GetFileName(src));
	}

	internal void EnsureDirectory()
	{
		// An empty path, including the one left when save options were given, is rejected before
		// any directory is created.
		if (!StringHelper.IsValid(imagesFolderPath))
			throw new InvalidOperationException(folderErrorMessage);
		if (!Directory.Exists(imagesFolderPath))
			Directory.CreateDirectory(imagesFolderPath);
	}

	protected ItemStore2 GetSource()
	{
		return saveOptions;
	}

	protected string GetBaseName()
	{
		return fileNameBase;
	}
}
