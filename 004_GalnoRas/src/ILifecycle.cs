/// <summary>
/// Open and Close pair with no arguments or results.
/// </summary>
internal interface ILifecycle
{
    void Open();

    void Close();
}
