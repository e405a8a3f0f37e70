/*
 * Struct whose Equals passes itself and the other object to the shared script engine and returns
 * the Boolean result.
 */
using SelneNo;
using System;

internal struct ProxyValue
{
    public override Int32 GetHashCode()
    {
        return base.GetHashCode();
    }

    public override Boolean Equals(Object other)
    {
        Object[] args = { this, other };
        var m = ScriptResourceLoader.GetSharedEngine();

        var stream = ScriptResourceLoader.GetResourceStream();

        try
        {
            return (Boolean)m.nsu(stream, "", args);
        }
        finally
        {
            // Runs even if the call throws, copying args[0] back into this struct.
            this = (ProxyValue)args[0];
        }
    }
}
