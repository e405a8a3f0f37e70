/*
 * Reads and writes an object whose text is a plain string rather than a label, wrapping the base
 * read and process calls in buffer setup and commit. ReadExtraData sets the soft owner from code
 * 12 or code 8 references before the base resolves the rest.
 */
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ExtendedObject : CadBlockNameHandler
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 chainable)
	{
		StartNewBuffer();
		base.Process(chainable);
		CommitBuffer();
	}

	public override void ReadExtraData(EntityCollection dwg_object_graph)
	{
		foreach (HandleEntry item in GetReferences())
		{
			long handle = 0L;
			// Example: own handle 32 and a code 12 entry of 3 give handle 29; code 8 always gives
			// own handle minus 1.
			if (item.GetCode() == 12)
			{
				handle = GetHandle2() - item.GetHandle();
			}
			else if (item.GetCode() == 8)
			{
				handle = GetHandle2() - 1;
			}
			// Once a soft owner is set, only positive handles are looked up, and a later match
			// replaces it.
			if (!GetEntity().IsSoftOwnerSet || handle > 0)
			{
				DwgObjectReader owner = dwg_object_graph.FindByHandle(handle);
				if (owner != null)
				{
					GetEntity().SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				}
			}
		}
		base.ReadExtraData(dwg_object_graph);
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string value)
	{
		WriteString(value);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 chainable)
	{
		ResetHandleBase();
		base.WriteFields(chainable);
	}
}
