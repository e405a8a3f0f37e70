/*
 * Holds a position tag and unsigned row and column counts; ToString appends each one through a
 * format string looked up from resources, in position, row, column order.
 */
using System.Text;

internal struct GridLocation {
	public ColorantTags Position;

	public uint RowCount;

	public uint ColumnCount;

	public override string ToString() {
		StringBuilder builder = new StringBuilder();
		builder.AppendFormat(ResourceStrings2.GetString(-923704368), this.Position);
		builder.AppendFormat(ResourceStrings2.GetString(-923704393), this.RowCount);
		builder.AppendFormat(ResourceStrings2.GetString(-923704444), this.ColumnCount);
		return builder.ToString();
	}
}
