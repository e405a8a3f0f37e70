/*
 * Works out where output files are written and how they are linked. The constructor derives an
 * output directory, a link folder and a base name from a file name and optional folder settings.
 * Subclasses read the base name and stream through the protected getters. When an output stream is
 * supplied, all three strings stay empty.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

internal class OutputPathResolver
{
	private static readonly Regex invalidCharacters = new Regex(StringTable.GetString(1247789660), RegexOptions.Compiled);

	private readonly IOutputStream outputStream;

	private readonly string missingDirectoryMessage;

	private readonly string outputDirectory;

	private readonly string linkFolder;

	private readonly string baseName;

	internal OutputPathResolver(string fileName, IOutputStream outputStream, string folder, string folderAlias, string missingDirectoryMessage, bool ignoreAlias, bool resolveRelativeFolder)
	{
		this.outputStream = outputStream;
		this.missingDirectoryMessage = missingDirectoryMessage;
		if (this.outputStream != null)
		{
			outputDirectory = string.Empty;
			linkFolder = string.Empty;
			baseName = string.Empty;
			return;
		}
		bool hasFileName = StringHelper.IsNotEmpty(fileName);
		bool hasFolder = StringHelper.IsNotEmpty(folder);
		bool hasFolderAlias = StringHelper.IsNotEmpty(folderAlias);
		if (hasFolder)
		{
			outputDirectory = folder;
			// A relative folder is anchored to the input file's directory only when
			// resolveRelativeFolder is set and a file name is known. Otherwise it is kept as
			// given.
			if (!Path.IsPathRooted(outputDirectory) && resolveRelativeFolder)
			{
				string directory = hasFileName ? Path.GetDirectoryName(Path.GetFullPath(fileName)) : string.Empty;
				if (StringHelper.IsNotEmpty(directory))
				{
					outputDirectory = Path.Combine(directory, outputDirectory);
				}
			}
		}
		else
		{
			outputDirectory = (hasFileName ? Path.GetDirectoryName(Path.GetFullPath(fileName)) : string.Empty);
		}
		// For links, the cleaned alias takes precedence over the folder. Setting ignoreAlias
		// leaves the link folder empty even when a folder is set.
		if (!ignoreAlias && hasFolderAlias)
		{
			linkFolder = invalidCharacters.Replace(folderAlias, string.Empty);
		}
		else if (!ignoreAlias && hasFolder)
		{
			linkFolder = folder;
		}
		else
		{
			linkFolder = string.Empty;
		}
		// Without a file name, the base name is formatted around a new Guid, so each resolver gets
		// a distinct name.
		baseName = (hasFileName ? Path.GetFileNameWithoutExtension(fileName) : string.Format(StringTable.GetString(1247789675), Guid.NewGuid()));
	}

	internal string CombineWithOutputDirectory(string fileName)
	{
		return Path.Combine(outputDirectory, fileName);
	}

	internal string ResolveFileName(string fileName)
	{
		if (UrlHelper.IsAbsolute(fileName))
		{
			return fileName;
		}
		// Only the file-name part is kept, so a/b/c.png becomes the link folder joined with c.png.
		return UrlHelper.Combine(linkFolder, Path.GetFileName(fileName));
	}

	internal void EnsureOutputDirectory()
	{
		// The directory is empty when an output stream was supplied, or when neither a folder nor
		// a file name was given; both cases throw.
		if (!StringHelper.IsNotEmpty(outputDirectory))
		{
			throw new InvalidOperationException(missingDirectoryMessage);
		}
		if (!Directory.Exists(outputDirectory))
		{
			Directory.CreateDirectory(outputDirectory);
		}
	}

	protected IOutputStream GetStream()
	{
		return outputStream;
	}

	protected string GetBaseName()
	{
		return baseName;
	}
}
