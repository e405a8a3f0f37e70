/// <summary>
/// Chart text element with a name, index-addressed values, content, frame, and current and default
/// text content.
/// </summary>
internal interface IChartTextElement
{
    string GetName();

    object GetValue(int index);

    object SetValue(int index, object value);

    ShapeContent GetContent();

    ShapeTextContent GetText();

    void SetText(ShapeTextContent text);

    ChartFrame GetFrame();

    ShapeTextContent GetDefaultText();
}
