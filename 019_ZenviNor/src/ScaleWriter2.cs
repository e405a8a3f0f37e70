/// <summary>
/// Writes an insert's scale compactly: tag 3 with no values for unit scale, tag 2 plus X when all
/// axes match, otherwise tag 0 plus X, then Y and Z each written against X.
/// </summary>
internal class ScaleWriter2 : InsertEntityConverter
{
	protected override void OnAfterRead()
	{
		if (insertObject.ScaleX == 1.0 && insertObject.ScaleY == 1.0 && insertObject.ScaleZ == 1.0)
		{
			WriteShort(3);
			return;
		}
		if (insertObject.ScaleY == insertObject.ScaleX && insertObject.ScaleZ == insertObject.ScaleX)
		{
			WriteShort(2);
			WriteReal(insertObject.ScaleX);
			return;
		}
		WriteShort(0);
		WriteReal(insertObject.ScaleX);
		WriteDouble2D(insertObject.ScaleY, insertObject.ScaleX);
		WriteDouble2D(insertObject.ScaleZ, insertObject.ScaleX);
	}
}
