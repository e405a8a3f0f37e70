/// <summary>
/// Line number and line position within XML text, plus an emptiness check.
/// </summary>
internal interface IXmlPosition
{
    bool IsEmpty();

    int LinePosition();

    int LineNumber();
}
