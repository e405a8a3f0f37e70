/*
 * Loads each object present in the flag table together with its marked flag. Each entry set,
 * whether at load or later, clears that index's hidden flag in the table.
 */
using ZenviNor;

internal class LinkedStateCollection : EntryCollection10
{
	private ObjectFlagTable flagTable;

	public LinkedStateCollection(ObjectFlagTable table, StyleResolver resolver)
		: base(resolver)
	{
		// This must come before the loop, because SetEntry writes to this table.
		flagTable = table;
		int count = resolver.GetPropertyCount();
		for (int i = 0; i < count; i++)
		{
			CodedValue entity = table.GetObject(i);
			if (entity != null)
			{
				bool readed = table.IsMarked(i);
				SetEntry(i, entity, readed);
			}
		}
	}

	public override void SetEntry(int index, CodedValue entity, bool readed)
	{
		base.SetEntry(index, entity, readed);
		flagTable.SetHidden(index, false);
	}
}
