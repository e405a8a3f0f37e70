/// <summary>
/// Print region bits; RowColumnTitle 0xE and HeaderFooter 0x30 are combinations of other members.
/// </summary>
[crc("And")]
internal enum PrintArea
{
	None = 0,
	Body = 1,
	RowTitle = 2,
	ColumnTitle = 4,
	CornerTitle = 8,
	RowColumnTitle = 0xE,
	Header = 0x10,
	Footer = 0x20,
	HeaderFooter = 0x30
}
