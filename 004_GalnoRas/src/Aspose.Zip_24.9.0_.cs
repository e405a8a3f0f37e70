/*
 * Wraps an opened archive behind IArchiveContainer and picks format-specific calls by the
 * DocumentFormat passed to the constructor, not by the archive's runtime type. The constructor
 * copies the archive's entries into a list of ArchiveEntryInfo, which Items exposes read-only.
 * GZip and Bzip2 instead get one entry built from the archive object itself. SaveToStream and
 * SaveToFile add content under an entry name, or for GZip and Bzip2 replace the only source and
 * rebuild that one entry. The two WithOptions methods write the whole archive out, and all four
 * methods do nothing for Rar.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Zip;
using Aspose.Zip.Bzip2;
using Aspose.Zip.Gzip;
using Aspose.Zip.Rar;
using Aspose.Zip.Saving;
using Aspose.Zip.SevenZip;
using Aspose.Zip.Tar;

sealed class ArchiveAdapter : IArchiveContainer
{
	/// <summary>
	/// Filled by the constructor; after that, only the GZip and Bzip2 branches of SaveToStream and
	/// SaveToFile clear and refill it.
	/// </summary>
	readonly System.Collections.Generic.List<ArchiveEntryBase> entries;
	/// <summary>
	/// A read-only view over entries, not a copy, so those later changes show through Items.
	/// </summary>
	readonly global::System.Collections.ObjectModel.ReadOnlyCollection<ArchiveEntryBase> readOnlyEntries;
	readonly global::Aspose.Zip.IArchive archive;
	/// <summary>
	/// Every switch in the class branches on this value. If it disagrees with the archive's real
	/// type, the cast gives null and the operation does nothing: Tar with a SevenZipArchive yields
	/// no entries.
	/// </summary>
	readonly DocumentFormat documentFormat;

	public ArchiveAdapter(IArchive sourceArchive, DocumentFormat archiveFormat)
	{
		archive = sourceArchive;
		documentFormat = archiveFormat;
		entries = new List<ArchiveEntryBase>();
		// Any format not listed in the switch goes through the generic Archive type and its entry
		// list.
		DocumentFormat format = Header();
		switch(format)
		{
			case DocumentFormat.SevenZip:
				{
					SevenZipArchive providerSpecific = sourceArchive as SevenZipArchive;
					if (providerSpecific != null)
					{
						foreach (SevenZipArchiveEntry entry in providerSpecific.Entries)
						{
							GetEntries().Add(new ArchiveEntryInfo(entry, archiveFormat));
						}
					}
				}
				break;
			case DocumentFormat.Tar:
				{
					TarArchive providerSpecific = sourceArchive as TarArchive;
					if (providerSpecific != null)
					{
						foreach (TarEntry entry in providerSpecific.Entries)
						{
							GetEntries().Add(new ArchiveEntryInfo(entry, archiveFormat));
						}
					}
				}
				break;
			case DocumentFormat.Rar:
				{
					RarArchive providerSpecific = sourceArchive as RarArchive;
					if (providerSpecific != null)
					{
						foreach (RarArchiveEntry entry in providerSpecific.Entries)
						{
							GetEntries().Add(new ArchiveEntryInfo(entry, archiveFormat));
						}
					}
				}
				break;
			// GZip and Bzip2 have no entry list here, so the archive object itself is wrapped as
			// the single entry.
			case DocumentFormat.GZip:
				{
					GzipArchive providerSpecific = sourceArchive as GzipArchive;
					if (providerSpecific != null)
					{
						GetEntries().Add(new ArchiveEntryInfo(providerSpecific, archiveFormat));
					}
				}
				break;
			case DocumentFormat.Bzip2:
				{
					Bzip2Archive providerSpecific = sourceArchive as Bzip2Archive;
					if (providerSpecific != null)
					{
						GetEntries().Add(new ArchiveEntryInfo(providerSpecific, archiveFormat));
					}
				}
				break;
			default:
				{
					Archive generic = sourceArchive as Archive;
					if (generic != null)
					{
						foreach (ArchiveEntry entry in generic.Entries)
						{
							GetEntries().Add(new ArchiveEntryInfo(entry, archiveFormat));
						}
					}
				}
				break;
		}
		// Built after the switch so it wraps the filled list, and it stays bound to that same
		// list.
		readOnlyEntries = new global::System.Collections.ObjectModel.ReadOnlyCollection<ArchiveEntryBase>(GetEntries());
	}

	List<ArchiveEntryBase> GetEntries()
	{
		return entries;
	}

	public global::System.Collections.ObjectModel.ReadOnlyCollection<ArchiveEntryBase> Items()
	{
		return readOnlyEntries;
	}

	public IArchive Archive()
	{
		return archive;
	}

	public DocumentFormat Header()
	{
		return documentFormat;
	}

	/// <summary>
	/// A matching SevenZip or Tar archive gets a new entry. A mismatched one is left alone and does
	/// not fall through to the generic path. Rar does nothing, and other formats reach the generic
	/// Archive below. Entries added this way are not put into the entries list.
	/// </summary>
	public void SaveToStream(string entryName, Stream source)
	{
		DocumentFormat format = Header();
		switch(format)
		{
			case DocumentFormat.SevenZip:
				{
					SevenZipArchive providerSpecific = Archive() as SevenZipArchive;
					if (providerSpecific != null)
					{
						providerSpecific.CreateEntry(entryName, source, (SevenZipEntrySettings)null);
						return;
					}
				}
				return;
			case DocumentFormat.Tar:
				{
					TarArchive providerSpecific = Archive() as TarArchive;
					if (providerSpecific != null)
					{
						providerSpecific.CreateEntry(entryName, source, (FileSystemInfo)null);
						return;
					}
				}
				return;
			case DocumentFormat.Rar:
				return;
			case DocumentFormat.GZip:
				{
					GzipArchive providerSpecific = Archive() as GzipArchive;
					if (providerSpecific == null) return;
					// GZip and Bzip2 ignore entryName: the new source replaces the content, and
					// the list is rebuilt to hold exactly one entry again.
					providerSpecific.SetSource(source);
					GetEntries().Clear();
					GetEntries().Add(new ArchiveEntryInfo(providerSpecific, Header()));
					return;
				}
			case DocumentFormat.Bzip2:
				{
					Bzip2Archive providerSpecific = Archive() as Bzip2Archive;
					if (providerSpecific == null) return;
					providerSpecific.SetSource(source);
					GetEntries().Clear();
					GetEntries().Add(new ArchiveEntryInfo(providerSpecific, Header()));
					return;
				}
		}

		Archive generic = Archive() as Archive;
		if (generic != null)
		{
			generic.CreateEntry(entryName, source, (ArchiveEntrySettings)null);
		}
	}

	/// <summary>
	/// Uses the same dispatch and entry-list rules as SaveToStream, but takes the content from the
	/// file at path.
	/// </summary>
	public void SaveToFile(string entryName, string path)
	{
		DocumentFormat format = Header();
		switch(format)
		{
			case DocumentFormat.SevenZip:
				{
					SevenZipArchive providerSpecific = Archive() as SevenZipArchive;
					if (providerSpecific != null)
					{
						providerSpecific.CreateEntry(entryName, path, false, (SevenZipEntrySettings)null);
						return;
					}
				}
				return;
			case DocumentFormat.Tar:
				{
					TarArchive providerSpecific = Archive() as TarArchive;
					if (providerSpecific != null)
					{
						providerSpecific.CreateEntry(entryName, path, false);
						return;
					}
				}
				return;
			case DocumentFormat.Rar:
				return;
			case DocumentFormat.GZip:
				{
					GzipArchive providerSpecific = Archive() as GzipArchive;
					if (providerSpecific == null) return;
					providerSpecific.SetSource(path);
					GetEntries().Clear();
					GetEntries().Add(new ArchiveEntryInfo(providerSpecific, Header()));
					return;
				}
			case DocumentFormat.Bzip2:
				{
					Bzip2Archive providerSpecific = Archive() as Bzip2Archive;
					if (providerSpecific == null) return;
					providerSpecific.SetSource(path);
					GetEntries().Clear();
					GetEntries().Add(new ArchiveEntryInfo(providerSpecific, Header()));
					return;
				}
		}

		Archive generic = Archive() as Archive;
		if (generic != null)
		{
			generic.CreateEntry(entryName, path, false, (ArchiveEntrySettings)null);
		}
	}

	/// <summary>
	/// options reach only the generic Archive path. SevenZip and Tar save without them, Bzip2
	/// passes null, and Rar leaves output untouched.
	/// </summary>
	public void SaveToStreamWithOptions(Stream output, ArchiveSaveOptions options)
	{
		DocumentFormat format = Header();
		switch(format)
		{
			case DocumentFormat.SevenZip:
				{
					SevenZipArchive providerSpecific = Archive() as SevenZipArchive;
					if (providerSpecific != null)
					{
						providerSpecific.Save(output);
						return;
					}
				}
				return;
			case DocumentFormat.Tar:
				{
					TarArchive providerSpecific = Archive() as TarArchive;
					if (providerSpecific != null)
					{
						providerSpecific.Save(output);
						return;
					}
				}
				return;
			case DocumentFormat.Rar:
				return;
			case DocumentFormat.GZip:
				{
					// GZip and Bzip2 are saved from the archive held by the single entry, which
					// SaveToStream or SaveToFile may have replaced. With no entries, nothing
					// is saved.
					GzipArchive providerSpecific = GetEntries().Count > 0 ? GetEntries()[0].Source() as GzipArchive : null;
					if (providerSpecific != null)
					{
						providerSpecific.Save(output);
						return;
					}
				}
				return;
			case DocumentFormat.Bzip2:
				{
					Bzip2Archive providerSpecific = GetEntries().Count > 0 ? GetEntries()[0].Source() as Bzip2Archive : null;
					if (providerSpecific != null)
					{
						providerSpecific.Save(output, null);
						return;
					}
				}
				return;
		}

		Archive generic = Archive() as Archive;
		if (generic != null)
		{
			generic.Save(output, options);
		}
	}

	/// <summary>
	/// File counterpart of SaveToStreamWithOptions, with the same per-format choices, writing to
	/// outputPath.
	/// </summary>
	public void SaveToFileWithOptions(string outputPath, ArchiveSaveOptions options)
	{
		DocumentFormat format = Header();
		switch(format)
		{
			case DocumentFormat.SevenZip:
				{
					SevenZipArchive providerSpecific = Archive() as SevenZipArchive;
					if (providerSpecific != null)
					{
						providerSpecific.Save(outputPath);
						return;
					}
				}
				return;
			case DocumentFormat.Tar:
				{
					TarArchive providerSpecific = Archive() as TarArchive;
					if (providerSpecific != null)
					{
						providerSpecific.Save(outputPath);
						return;
					}
				}
				return;
			case DocumentFormat.Rar:
				return;
			case DocumentFormat.GZip:
				{
					GzipArchive providerSpecific = GetEntries().Count > 0 ? GetEntries()[0].Source() as GzipArchive : null;
					if (providerSpecific != null)
					{
						providerSpecific.Save(outputPath);
						return;
					}
				}
				return;
			case DocumentFormat.Bzip2:
				{
					Bzip2Archive providerSpecific = GetEntries().Count > 0 ? GetEntries()[0].Source() as Bzip2Archive : null;
					if (providerSpecific != null)
					{
						providerSpecific.Save(outputPath, null);
						return;
					}
				}
				return;
		}

		Archive generic = Archive() as Archive;
		if (generic != null)
		{
			generic.Save(outputPath, options);
		}
	}
}
