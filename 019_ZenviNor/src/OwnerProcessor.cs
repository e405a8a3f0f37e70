/*
 * Turns a block's soft owner handle into a reference entry. CollectReferences parses SoftOwner as
 * hex. When that owner is in the drawables list and no owned entry already carries its handle, it
 * adds an entry before the base collection runs. Close prepares the data list before the base
 * close and syncs context state afterwards.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class OwnerProcessor : BlockEndHandler
{
	private sealed class OwnerFilter
	{
		public long ownerId;

		internal bool Matches(HandleEntry entry)
		{
			return entry.GetHandle() == ownerId;
		}
	}

	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void CollectReferences(ItemCollection12 drawablesList)
	{
		HandleEntry existing = default(HandleEntry);
		if (!string.IsNullOrEmpty(blockName.SoftOwner))
		{
			OwnerFilter filter = new OwnerFilter();
			filter.ownerId = Convert.ToInt64(blockName.SoftOwner, 16);
			CadObjectRecord3 owner = drawablesList.Find(filter.ownerId);
			HandleEntry match = ownedHandles.Find(filter.Matches);
			if (owner != null)
			{
				existing = match;
				if (existing == null)
				{
					// For example, start 0x20 with owner 0x1F gives 0 and code 8, while owner 0x10
					// gives 0x10 and code 12.
					long num = ((GetStartPosition() - 1 != filter.ownerId) ? (GetStartPosition() - filter.ownerId) : 0);
					HandleEntry entry = new HandleEntry();
					entry.SetCode(num == 0 ? 8 : 12);
					entry.SetIndex(CountSignificantBytes(num));
					entry.SetHandle(num);
					existing = entry;
					ownedHandles.Add(existing);
				}
			}
		}
		base.CollectReferences(drawablesList);
	}

	public override void WriteString(string value)
	{
		AddStringValue(value);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
