/*
 * A drawing group container whose children are found by type. CreateDefault adds a file id cluster
 * and a blip store, and reading, writing and trimming act only while a blip store child exists.
 */
using System.IO;

/// <summary>
/// The drawing group container record with its file id clusters and blip store.
/// </summary>
internal sealed class EscherDggContainer : SolverBase
{
	internal EscherDggContainer() : base(ClientDataKind.DggContainer)
	{
	}

	internal static EscherDggContainer CreateDefault()
	{
		EscherDggContainer container = new EscherDggContainer();
		container.Children().Add(new EntryListRecord());
		container.Children().Add(new EscherBstoreContainer());
		return container;
	}

	internal void ReadFrom(BinaryReader reader)
	{
		if (GetBlipStore() != null)
			GetBlipStore().ProcessDelayStream(reader);
	}

	internal void WriteTo(RecordWriter6 writer)
	{
		if (GetBlipStore() != null)
			GetBlipStore().ProcessDelayStream(writer);
	}

	internal void EnsureBlipStore()
	{
		// Drops the blip store when it has no children, so no empty one is kept.
		if (GetBlipStore() != null && GetBlipStore().GetChildCount() == 0)
			Children().Remove(GetBlipStore());
	}

	internal EscherBstoreContainer GetBlipStore()
	{
		return (EscherBstoreContainer)Children(typeof(EscherBstoreContainer));
	}

	internal EntryListRecord GetFileIdCluster()
	{
		return (EntryListRecord)Children(typeof(EntryListRecord));
	}
}
