/*
 * Image operation built from a string key, which the constructor hands to mdh.
 */
#pragma warning disable 108

internal partial class NamedResourceWrapper : ImageOperationBase
{
    string resourceKey;

    public NamedResourceWrapper(string key)
    {
        mdh(key);
    }
}

#pragma warning restore 108
