/// <summary>
/// Reports open state and closes; it declares no matching open method.
/// </summary>
interface IToggleable
{
    bool IsOpen();

    void Close();
}
