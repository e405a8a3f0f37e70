/// <summary>
/// Contract with an int containment test, empty, full and valid checks, and a Next that returns
/// IRange2.
/// </summary>
internal interface IRange2
{
    bool Contains(int iRow);

    bool IsEmpty();

    bool IsFull();

    bool IsValid();

    IRange2 Next();
}
