using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GalnoRas.Parser;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using Aspose.Zip.SevenZip;

internal sealed class SevenZipContainer : ArchiveReader
{
	/// <summary>
	/// Archive object
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SevenZipArchive archive;
	/// <summary>
	/// Password for archive
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string password;

	/// <summary>
	/// Dictionary of entries
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Dictionary<string, SevenZipArchiveEntry> entries;

	/// <summary>
	/// Initializes a new instance of the <see cref="SevenZipContainer" /> class.
	/// </summary>
	/// <param name="packageData">The package data.</param>
	/// <param name="loadOptions">The load options.</param>
	/// <param name="control">The execution control handler.</param>
	public SevenZipContainer(Stream packageData, LoadOptions loadOptions, ContainerContext control) : base(control)
	{
		entries = new Dictionary<string, SevenZipArchiveEntry>();

		string password = loadOptions?.Password;
		// The stream may already have been read, for example by IsEncryptedArchive, so it must be
		// seekable and is rewound first.
		packageData.Position = 0;
		this.password = password;
		// A null password becomes an empty string, both when opening the archive and for this
		// constructor call.
		archive = new SevenZipArchive(PassThroughStreams.ReturnStream(packageData), this.password ?? string.Empty);
		LazySingleton<SampleWriter>.GetInstance().ProcessString(archive, true, "");
	}

	/// <summary>
	/// Determines whether the specified byte array is archive that protected with password.
	/// </summary>
	/// <param name="data">The byte array.</param>
	/// <returns>The <b>true</b> is byte array is archive that protected with password; otherwise <b>false</b>.</returns>
	public static bool IsEncryptedArchive(Stream data)
	{
		try
		{
			// Rewound so detection always starts at the archive header, whatever the caller has
			// read.
			data.Position = 0;
			using (var sevenZipArchive = new SevenZipArchive(PassThroughStreams.ReturnStream(data), string.Empty))
			{
				// Only the first entry is checked, and an archive with no entries counts as
				// unencrypted.
				if (!sevenZipArchive.Entries.Any())
					return false;
				return sevenZipArchive.Entries[0] is SevenZipArchiveEntryEncrypted;
			}
		}
		catch (System.IO.InvalidDataException)
		{
			// Data that cannot be read without a password is reported as encrypted. Other I/O
			// failures are reported as not encrypted.
			return true;
		}
		catch (System.IO.IOException)
		{
			return false;
		}
	}

	/// <summary>
	/// Overriden. Disposes all inner resources.
	/// </summary>
	protected override void ReleaseResources(bool disposing)
	{
		if (disposing && archive != null)
		{
			archive.Dispose();
			// Cleared so that a second call does nothing.
			archive = null;
		}
	}

	/// <summary>
	/// Overriden. Reads a collection of package items.
	/// </summary>
	/// <returns>The collection of package items.</returns>
	protected override IList<ContainerItem> LoadItems()
	{
		var list = new List<ContainerItem>();
		// Cleared so that reloading does not keep entries from an earlier listing.
		entries.Clear();

		foreach (SevenZipArchiveEntry entry in archive.Entries)
		{
			// Directories are neither listed nor stored, so they cannot be opened.
			if (entry.IsDirectory)
				continue;

			var metadataList = new List<MetadataItem>();
			// Clamped so the cast to long cannot wrap to a negative size.
			var item = new ContainerItem(this, entry.Name, (long)Math.Min(long.MaxValue, entry.UncompressedSize), metadataList);
			list.Add(item);

			// Keys are upper-cased, so paths that differ only in case collide, and the later entry
			// replaces the earlier one.
			string path = item.FilePath.ToUpperInvariant();
			entries[path] = entry;
		}

		return new ReadOnlyCollection<ContainerItem>(list);
	}

	/// <summary>
	/// Overriden. Opens item stream for reading.
	/// </summary>
	/// <param name="filePath">The item full file path.</param>
	/// <returns>The stream for reading.</returns>
	protected override Stream __nabc096e588dfdff4658cd2f2(string filePath)
	{
		// Keys were stored upper-cased in LoadItems, so filePath must be in that form. An unknown
		// path throws KeyNotFoundException.
		var file = entries[filePath];
		return file.Open(password);
	}
}
