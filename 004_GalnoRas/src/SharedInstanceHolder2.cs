/// <summary>
/// Holds one private instance, created when the type loads, that sets bejt to
/// ConversionMode.Custom; GetInstance always returns that instance.
/// </summary>
internal sealed class SharedInstanceHolder2 : SingletonBase
{
    private SharedInstanceHolder2()
    {
        this.bejt = ConversionMode.Custom;
    }
    private static readonly SharedInstanceHolder2 SharedInstance = new SharedInstanceHolder2();
    public static SharedInstanceHolder2 GetInstance()
    {
        return SharedInstanceHolder2.SharedInstance;
    }
}
