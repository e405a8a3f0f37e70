/// <summary>
/// Reads fields in a fixed order: header skipped, an Int32 as FontSpec2, two Singles, then text.
/// </summary>
internal sealed class ShapeRecordReader : PayloadReaderBase
	{
		readonly bool unicode;

		public ShapeRecordReader(bool unicode)
		{
			this.unicode = unicode;
		}

		protected override void ReadContent()
		{
			GetReader().SkipHeader();
			Add((FontSpec2)GetReader().ReadInt32());
			Add(GetReader().ReadSingle());
			AddAlternate(GetReader().ReadSingle());
			Add(PathData2.ReadText(GetReader(), GetEncoding(), this.unicode));
		}
	}
