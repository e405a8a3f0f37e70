/*
 * Stroke settings layered over a color wrapper: color, width, visibility, line type, weight, layer
 * index and transparency, each with a getter and a setter.
 */
using ZenviNor;

[StringValue]
internal interface IStrokeStyle : ColorWrapperBase
{
	Color GetColor();

	void SetColor(Color value);

	int GetWidth();

	void SetWidth(int value);

	bool GetIsVisible();

	void SetIsVisible(bool value);

	int GetLineType();

	void SetLineType(int value);

	int GetWeight();

	void SetWeight(int value);

	int GetLayerIndex();

	void SetLayerIndex(int value);

	int GetTransparency();

	void SetTransparency(int value);
}
