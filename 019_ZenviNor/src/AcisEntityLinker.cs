/*
 * Attaches document entities to catalog entries that carry ACIS data by matching object handles.
 * The public method builds the catalog's entries and swallows any exception, so a failure ends
 * linking with only the entries linked up to that point. The private pass gathers the top-level
 * entities and then each block's entities. It parses each entity's hex handle and searches the
 * entries whose handle lists contain it. A single eligible match gets the entity, and an
 * ACIS-capable entity gets the entry's bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal static class AcisEntityLinker
{
	private sealed class HandleMatcher
	{
		public ulong TargetHandle;

		public Predicate<ulong> HandleFilter;

		internal bool HasMatchingHandle(EntityCatalog.ObjectEntry obj)
		{
			List<ulong> list = obj.GetHandles();
			// The predicate is created once per matcher and cached in HandleFilter; an entry
			// matches when at least one of its handles equals TargetHandle.
			return list.FindAll(((HandleFilter != null) ? HandleFilter : (HandleFilter = IsTargetHandle))).Count > 0;
		}

		internal bool IsTargetHandle(ulong handle)
		{
			return handle == TargetHandle;
		}
	}

	public static void LinkAcisEntities(CadDocument2 document, EntityCatalog catalog)
	{
		try
		{
			EntityCatalog.ObjectEntry[] array = catalog.BuildEntries();
			LinkAcisEntities(document, array);
		}
		catch
		{
		}
	}

	private static void LinkAcisEntities(CadDocument2 document, EntityCatalog.ObjectEntry[] entries)
	{
		List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> list = new List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>();
		list.AddRange((System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>)document.GetEntities());
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity cadBlockEntity in document.GetBlocks().Values)
		{
			list.AddRange((System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>)cadBlockEntity.Entities);
		}
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase cadEntityBase in list)
		{
			HandleMatcher matcher = new HandleMatcher();
			// Handles are hexadecimal text, e.g. "1A" parses to 26; entities whose handle does not
			// parse are skipped.
			if (ulong.TryParse(cadEntityBase.ObjectHandle, NumberStyles.HexNumber, (IFormatProvider)CultureInfo.InvariantCulture, out matcher.TargetHandle))
			{
				EntityCatalog.ObjectEntry[] array2 = Array.FindAll(entries, matcher.HasMatchingHandle);
				// Zero or several matching entries are treated as ambiguous and nothing is linked.
				if (array2.Length == 1)
				{
					EntityCatalog.ObjectEntry entry = array2[0];
					// An entry with null or empty data, or one already bound to an earlier entity
					// in the list, is left unchanged.
					if (entry.GetData() != null && entry.GetData().Length != 0 && entry.GetEntity() == null)
					{
						entry.SetEntity(cadEntityBase);
						ZenviNor.FileFormats.Cad.CadObjects.CadObjectWithAcisData cadObjectWithAcisData = cadEntityBase as ZenviNor.FileFormats.Cad.CadObjects.CadObjectWithAcisData;
						if (cadObjectWithAcisData != null)
						{
							cadObjectWithAcisData.SetDataLoaded(false);
							cadObjectWithAcisData.SetAcisData(entry.GetData());
						}
					}
				}
			}
		}
	}
}
