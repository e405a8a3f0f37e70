/// <summary>
/// Reads one item via pfy() and keeps it, throwing IOException if it is not an itg.
/// </summary>
internal sealed class ReferenceBinder : DataAdapterBase {
	private readonly itg target;
	public ReferenceBinder(PacketReader2 reader)
	{
		ContainerItem item = reader.pfy();
		if(!(item is itg)) {
			string message = StringPool.Lookup(-188311970) + item;
			throw new System.IO.IOException(message);
		}
		target = (itg)item;
	}
}
