/// <summary>
/// A settings block of row bounds, column, operator, label and two Section3 parts; CopyFrom copies
/// the values and gives the copy its own Section3 parts instead of sharing them.
/// </summary>
internal sealed class InfoBlock
{
	internal bool IsEnabled;

	internal int FirstRow;

	internal int LastRow;

	internal int ColumnIndex;

	internal OperatorKind Operator = OperatorKind.None;

	internal Section3 Border;

	internal Section3 Fill;

	internal string Label;

	internal InfoBlock()
	{
		Fill = new Section3();
	}

	internal void CopyFrom(InfoBlock source)
	{
		IsEnabled = source.IsEnabled;
		FirstRow = source.FirstRow;
		LastRow = source.LastRow;
		ColumnIndex = source.ColumnIndex;
		Operator = source.Operator;
		Label = source.Label;
		// Border is copied when the source has one and cleared otherwise; Fill always exists, so it is
		// overwritten in place.
		if (source.Border != null)
		{
			Border = new Section3();
			Border.CopyFrom(source.Border);
		}
		else
		{
			Border = null;
		}
		if (source.Fill != null)
		{
			Fill.CopyFrom(source.Fill);
		}
	}
}
