/*
 * Builds a ConnectionItem from three consecutive Int32 values: source kind, destination flags,
 * then count.
 */
using System.IO;

internal sealed class LayoutSerializer {
	public static ConnectionItem ReadLayout(BinaryReader reader) {
		ConnectionItem item = new ConnectionItem();
		item.SetSource((LayoutKind)reader.ReadInt32());
		item.SetDestination((LayoutFlags)reader.ReadInt32());
		item.SetCount(reader.ReadInt32());
		return item;
	}
}
