/*
 * Builds the name table for the entry held in Source. It first fills Targets from Source.afcr: one
 * descriptor when its kind is Sheet, or one per element of the zlf array when it is a
 * Consolidation view. The table is created only once there is something to add: first the entry's
 * Properties, then, when the document setting read into useModules is on, one entry for each
 * target that has a module name.
 */
#pragma warning disable CS1591, CS0465, CS0629, CS1574, CS1587, CA1416



internal sealed class Document4
{
	internal string Title;

	internal EntryBase Source;

	internal string Reference;

	internal string Formula;

	internal MarshalDescriptor[] Targets;

	internal Document4(EntryBase settings)
	{
		Source = settings;
	}

	internal NameTable2 BuildSeriesCollection(bool useMultithreading)
	{
		bool useModules = Source.Document.apzc.bcwg().apos();
		if (Source.afcr != null)
		{
			BuiltinKind kind = Source.afcr.Kind();
			if (kind != BuiltinKind.Consolidation)
			{
				// Any other kind leaves Targets as it was, possibly null, and a null Targets skips
				// the module loop below.
				if (kind == BuiltinKind.Sheet)
				{
					Targets = new MarshalDescriptor[1]
					{
						new MarshalDescriptor((NameFormula)(object)Source.afcr)
					};
				}
			}
			else
			{
				ConsolidatedView view = (ConsolidatedView)(object)Source.afcr;
				Targets = new MarshalDescriptor[view.zlf.Length];
				for (int i = 0; i < Targets.Length; i++)
				{
					Targets[i] = new MarshalDescriptor(view.zlf[i].bmdn);
				}
			}
		}
		NameTable2 table = null;
		if (Source.Properties != null && Source.Properties.Count > 0)
		{
			if (table == null)
			{
				table = new NameTable2();
			}
			table.AddTable(Source.Properties);
		}
		if (useModules && Targets != null)
		{
			for (int j = 0; j < Targets.Length; j++)
			{
				if (!string.IsNullOrEmpty(Targets[j].ModuleName))
				{
					if (table == null)
					{
						table = new NameTable2();
					}
					// The first argument depends on whether the target's Source equals one pooled
					// string, so only two values are ever passed there.
					FileEntry entry = table.AddNew((Targets[j].Source == StringPool.Lookup(-187803658)) ? StringPool.Lookup(-187803658) : StringPool.Lookup(-187905613), Targets[j].ModuleName, StringPool.Lookup(-187695196));
					// Stores the new entry's name on the target; targets with a null or empty
					// ModuleName keep their Suffix unchanged.
					Targets[j].Suffix = entry.Name;
				}
			}
		}
		// Null when Properties is null or empty and no module entry was added.
		return table;
	}
}
