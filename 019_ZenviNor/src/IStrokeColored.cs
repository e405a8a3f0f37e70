/*
 * Data provider whose color can be read and written.
 */
using ZenviNor;

[StringValue]
internal interface IStrokeColored : IDataProvider2
{
	Color GetColor();

	void SetColor(Color value);
}
