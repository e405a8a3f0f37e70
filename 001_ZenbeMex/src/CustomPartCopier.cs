/*
 * Copies a package's custom parts into a CustomPartCollection. It skips any relationship whose
 * type is in a fixed exclusion set built once in the static constructor. CopyCustomParts walks the
 * top-level relationships. For each one that passes the filter, CreateCustomPart builds a part: an
 * external target keeps its target string as the name, while an internal target is resolved in the
 * archive and its content type and bytes are read. The entry's own relationships are turned into
 * parts recursively and added straight to the target collection, so nested parts are added before
 * their parent.
 */
using System;
using System.Runtime.CompilerServices;
using ZenbeMex.Markup;

internal static class CustomPartCopier
{
	/// <summary>
	/// Relationship type strings that are never copied, built in the static constructor and only
	/// read afterwards.
	/// </summary>
	private static readonly UniqueSet<string> excludedRelationshipTypes;

	static CustomPartCopier()
	{
		excludedRelationshipTypes = new UniqueSet<string>();
		// Each built-in property name is looked up with flag false in this group and again with
		// true further down, so both returned forms are excluded.
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, false));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.CoreProperties, false));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.CustomProperties, false));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.ExtendedProperties, false));
		excludedRelationshipTypes.Add(StringTable2.Lookup(-2076785079));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.Thumbnail, false));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.WebExtensionTaskPanes, false));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, true));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.CoreProperties, true));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.CustomProperties, true));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.ExtendedProperties, true));
		excludedRelationshipTypes.Add(StringTable2.Lookup(-2076785079));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.Thumbnail, true));
		excludedRelationshipTypes.Add(PartNameTable.LookupPartName(BuiltInProperty.WebExtensionTaskPanes, true));
	}

	internal static void CopyCustomParts(PartCollection parts, ArchiveBase archive, CustomPartCollection target)
	{
		// Only these top-level relationships are checked against the exclusion set; nested
		// relationships reached through recursion are not filtered.
		foreach (PackageRelationship item in parts)
		{
			if (!excludedRelationshipTypes.Contains(item.GetRelationshipType()))
			{
				// A null result means the internal target has no archive entry, and that
				// relationship is dropped without a message.
				CustomPart customPart = CreateCustomPart(item, parts.GetSourcePartName(), archive, target);
				if (customPart != null)
				{
					target.Add(customPart);
				}
			}
		}
	}

	/// <summary>
	/// Returns null only when an internal target cannot be found. Children of the resolved entry go
	/// directly into the target collection, not into the returned part.
	/// </summary>
	private static CustomPart CreateCustomPart(PackageRelationship relationship, string sourcePartName, ArchiveBase archive, CustomPartCollection target)
	{
		CustomPart customPart = new CustomPart();
		customPart.SetRelationshipId(relationship.GetId());
		customPart.RelationshipType = relationship.GetRelationshipType();
		customPart.IsExternal = relationship.IsExternal();
		if (relationship.IsExternal())
		{
			customPart.Name = relationship.GetTarget();
		}
		else
		{
			// The relationship target is relative, so it is combined with the source part name to
			// get the archive path.
			ArchiveEntry entry = archive.GetEntry(ArchiveBase.CombinePath(sourcePartName, relationship.GetTarget()));
			if (entry == null)
			{
				return null;
			}
			customPart.Name = entry.GetName();
			customPart.ContentType = entry.GetContentType();
			// The whole entry stream is read into a byte array held by the part.
			customPart.Data = StreamUtil.ReadAllBytes(entry.GetStream());
			if (entry.GetRelationships() != null)
			{
				foreach (PackageRelationship item in entry.GetRelationships())
				{
					// The child's source part name is this part's resolved Name, so deeper targets
					// resolve relative to this entry.
					CustomPart customPart2 = CreateCustomPart(item, customPart.Name, archive, target);
					if (customPart2 != null)
					{
						target.Add(customPart2);
					}
				}
			}
		}
		// The source part name is set for external and internal parts alike.
		customPart.SetSourcePartName(sourcePartName);
		return customPart;
	}
}
