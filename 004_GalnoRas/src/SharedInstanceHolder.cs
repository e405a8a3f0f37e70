/// <summary>
/// Creates a FieldNames on the first GetInstance call and hands the stored instance to later calls.
/// </summary>
internal static class SharedInstanceHolder
{
    private static FieldNames _instance;

    public static FieldNames GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FieldNames();
        }

        return _instance;
    }
}
