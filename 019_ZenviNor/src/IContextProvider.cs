/// <summary>
/// Gets and sets a single ArgbColor3 context value.
/// </summary>
interface IContextProvider
{

    ArgbColor3 GetContext();

    void SetContext(ArgbColor3 context);
}
