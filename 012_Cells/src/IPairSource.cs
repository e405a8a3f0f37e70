/// <summary>
/// Contract that returns a LabelProperty as the first item and an Element as the second.
/// </summary>
internal interface IPairSource
{
    LabelProperty GetFirst();

    Element GetSecond();
}
