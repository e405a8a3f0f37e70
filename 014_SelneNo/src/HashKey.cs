/// <summary>
/// Builds a string key by joining the decimal text of three long values. Equality and creation are
/// handed to an invoker from Resources, which gets an opened resource stream, a fixed name and its
/// arguments in an object array. Equals passes this struct and the other object, then copies
/// arguments[0] back into this, even when the call throws.
/// </summary>
internal struct HashKey
{
    private string key;

    private HashKey(long familyInfoKey = 840307963300910306L,
        long gdiFontSize = 625957747200429797L, long gdiFontStyle = 191430205232594502L)
    {
        this.key = familyInfoKey.ToString() + gdiFontSize.ToString() + gdiFontStyle.ToString();
    }

    public override bool Equals(object obj)
    {
        var arguments = new object[2];
        arguments[0] = this;
        arguments[1] = obj;
        BridgeInvoker invoker = Resources.GetInvoker();
        System.IO.Stream stream = Resources.OpenResource();
        try
        {
            return (bool) invoker.Invoke(stream, "dl'$?1,CW3", arguments);
        }
        finally
        {
            this = (HashKey) arguments[0];
        }
    }

    private static HashKey Create(HashKey aFamilyInfoKey, int agdiFontSize, HashKey agdiFontStyle, string aconditionFontStyle, HashKey agdiFontFamilyNameHash, bool aAllowMemoryMapping)
    {
        object[] arguments = new object[] {aFamilyInfoKey, agdiFontSize, agdiFontStyle, aconditionFontStyle, agdiFontFamilyNameHash, aAllowMemoryMapping};
        HashKey result = (HashKey) Resources.GetInvoker().Invoke(Resources.OpenResource(), "LGgtH1,CW5", arguments);
        return result;
    }
}
