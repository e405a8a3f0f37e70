/*
 * Holds up to five source part paths and copies each present part into the build context. When
 * rebuilding, slots 0 and 4 are regenerated through a document model. For every copied part it
 * registers a name entry, stores that entry's name in ResultHashes, and writes a relationships
 * part taken from the model or loaded by LoadRelationships. GetGroupOwner lazily loads and caches
 * a view when slot 4 is set. CopyFrom clones the paths and may overwrite them with fixed defaults.
 */
using System;
using System.Collections;

internal sealed class ManifestEntry : CellData
{
	internal string[] SourcePaths;

	internal string[] ResultHashes;

	internal Frame2 CachedResult;

	/// <summary>
	/// Five slots each, one per case of the switch in WriteEntries.
	/// </summary>
	internal ManifestEntry(ShapeCollection2 shapes) : base(shapes, ShapeKind4.Caption, shapes)
	{
		this.SourcePaths = new string[5];
		this.ResultHashes = new string[5];
	}

	internal void WriteEntries(Package package, BuildContext context, bool isCover, NameTable2 names, bool rebuild)
	{
		string targetPrefix = isCover ? StringPool.Lookup(-187706964) : StringPool.Lookup(-187706916);
		string partPrefix = isCover ? StringPool.Lookup(-187706987) : StringPool.Lookup(-187706951);
		int index = 1;
		Hashtable loaded = new Hashtable();
		DocumentModel2 document = null;
		NameTable2 relationships;
		if (rebuild)
		{
			relationships = this.LoadRelationships(0, context, loaded, package);
			document = new DocumentModel2(context, this, relationships);
		}
		for (int i = 0; i < this.SourcePaths.Length; i++)
		{
			if (this.SourcePaths[i] != null)
			{
				string folder = StringPool.Lookup(-187752251);
				string relationFolder = StringPool.Lookup(-187707290);
				string nameFolder = StringPool.Lookup(-187707340);
				// Each slot index selects its own part folder, relationship folder and name
				// folder; the defaults set before the switch equal case 0.
				switch (i)
				{
				case 0:
					folder = StringPool.Lookup(-187752251);
					relationFolder = StringPool.Lookup(-187707290);
					nameFolder = StringPool.Lookup(-187707340);
					break;
				case 1:
					folder = StringPool.Lookup(-187707198);
					relationFolder = StringPool.Lookup(-187707183);
					nameFolder = StringPool.Lookup(-187706527);
					break;
				case 2:
					folder = StringPool.Lookup(-187706567);
					relationFolder = StringPool.Lookup(-187706616);
					nameFolder = StringPool.Lookup(-187706407);
					break;
				case 3:
					folder = StringPool.Lookup(-187706755);
					relationFolder = StringPool.Lookup(-187706816);
					nameFolder = StringPool.Lookup(-187706864);
					break;
				case 4:
					folder = StringPool.Lookup(-187706712);
					relationFolder = StringPool.Lookup(-187706690);
					nameFolder = StringPool.Lookup(-187705987);
					break;
				}
				byte[] data = Compressor.nqy(package, this.SourcePaths[i], false);
				// A part whose data can't be read is skipped and registers nothing.
				if (data != null)
				{
					ContentBase content = null;
					if (rebuild)
					{
						// When rebuilding, slot 4 is regenerated from the document model and slot
						// 0 is converted through cku; the other slots are copied as raw bytes.
						if (i == 0 || i == 4)
						{
							if (i == 4)
							{
								content = new ElementWriter3(document, context);
							}
							else
							{
								cku converter = new cku(document, context, null);
								data = converter.afxk(data);
								content = new BinaryPartWriter(data);
							}
						}
						else
						{
							content = new BinaryPartWriter(data);
						}
					}
					else
					{
						content = new BinaryPartWriter(data);
					}
					// The counter returned here is fed into the next call.
					index = context.bbcs(partPrefix + folder, StringPool.Lookup(-187721571), index, content);
					string partName = content.abvh();
					string target = targetPrefix + partName;
					FileEntry entry = names.burc(nameFolder, target);
					this.ResultHashes[i] = entry.Name;
					context.bbcs(false, content.abvg(), relationFolder);
					NameTable2 partRelationships = null;
					if (rebuild)
					{
						if (i == 4 || i == 0)
						{
							partRelationships = document.amip;
						}
						else
						{
							partRelationships = this.LoadRelationships(i, context, loaded, package);
						}
					}
					else
					{
						partRelationships = this.LoadRelationships(i, context, loaded, package);
					}
					if (partRelationships != null)
					{
						// Slots 0 and 4 always get a relationships part once the table is
						// non-null. Other slots get one only when burc() on their table returns a
						// positive value.
						if (partRelationships.burc() > 0 || i == 4 || i == 0)
						{
							string path = content.abvf;
							int slash = path.LastIndexOf('/');
							// Inserts a fixed segment between the part's folder and its file name,
							// then appends a suffix: folder/name becomes folder + segment + name +
							// suffix.
							string relsPath = path.Substring(0, slash) + StringPool.Lookup(-187706111) + path.Substring(slash + 1) + StringPool.Lookup(-187695607);
							context.bbcs(relsPath, new ManifestWriter(partRelationships));
						}
					}
				}
			}
		}
	}

	private NameTable2 LoadRelationships(int index, BuildContext context, Hashtable loaded, Package package)
	{
		// Requires the path to contain '/'.
		int slash = this.SourcePaths[index].LastIndexOf('/');
		string directory = this.SourcePaths[index].Substring(0, slash);
		string relsPath = directory + StringPool.Lookup(-187706111) + this.SourcePaths[index].Substring(slash + 1) + StringPool.Lookup(-187695607);
		TokenReader reader = StreamFactory.OpenPart(package, relsPath, true);
		// A missing relationships part yields null, and WriteEntries then writes no relationships
		// for that slot.
		if (reader == null)
		{
			return null;
		}
		ArrayList entries = EntryCollection8.ReadEntryList(reader);
		NameTable2 result = new NameTable2();
		foreach (FileEntry entry in entries)
		{
			string[] parts = ColorCodec.agrk(directory, entry.FullPath, false);
			string kind = entry.Directory;
			// Targets of these two kinds are registered with a detected image format and copied
			// once per source path. The loaded table lets slots that reference the same target
			// share a single copied entry.
			if (kind == StringPool.Lookup(-187706089) || kind == StringPool.Lookup(-187705945))
			{
				string path = PathUtil.avzn(entry.FullPath);
				ImageFormatCode format = BiffStreamReader.adlq(path);
				context.bbcs(path.Substring(1), format);
				if (loaded[entry.FullPath] != null)
				{
					result.burc((FileEntry)loaded[entry.FullPath]);
				}
				else
				{
					byte[] data = Compressor.nqy(package, parts[0], false);
					ContentBase content = context.bbcs(data, format);
					FileEntry copy = new FileEntry(entry.Name, entry.Directory, StringPool.Lookup(-187706269) + content.abvh(), null);
					result.burc(copy);
					loaded[entry.FullPath] = copy;
				}
			}
			else
			{
				result.burc(entry);
			}
		}
		reader.ajhn();
		return result;
	}

	public override Frame2 GetGroupOwner()
	{
		// Returns the cached view when there is one; otherwise a view is loaded only when slot 4
		// holds a path.
		if (this.SourcePaths == null)
		{
			return null;
		}
		if (this.CachedResult != null)
		{
			return this.CachedResult;
		}
		if (!string.IsNullOrEmpty(this.SourcePaths[4]))
		{
			CellData view = ProjectLoader.LoadAssemblyView(this, true);
			this.CachedResult = (Frame2)(object)view;
			return this.CachedResult;
		}
		return null;
	}

	internal void CopyFrom(ManifestEntry source, CopyContext context)
	{
		base.CopyFrom(source, context);
		if (source.SourcePaths != null)
		{
			this.SourcePaths = new string[source.SourcePaths.Length];
			for (int i = 0; i < source.SourcePaths.Length; i++)
			{
				this.SourcePaths[i] = source.SourcePaths[i];
			}
		}
		// Defaults apply only when context.beul() is false, the source's agac is null, and the
		// presentation's apml and its aqec are both set.
		if (context.beul() || source.GetDrawingContext().agac() != null || source.GetPresentation().bcwg().apml == null || source.GetPresentation().bcwg().apml.aqec == null)
		{
			return;
		}
		this.GetDrawingContext().agab(source.GetDrawingContext().agab(false, (SaveOptions)null));
		this.SourcePaths[0] = StringPool.Lookup(-187706253);
		this.SourcePaths[1] = StringPool.Lookup(-187706282);
		this.SourcePaths[2] = StringPool.Lookup(-187706313);
		this.SourcePaths[3] = StringPool.Lookup(-187706352);
		this.SourcePaths[4] = StringPool.Lookup(-187706127);
	}
}
