/*
 * Wraps a key that is held either locally, as a Converter2, or as a reference to a remote key.
 * Wrap turns supported objects into a KeyWrapper. GetIdentity encodes a remote key under
 * context-specific tag 1, and otherwise returns the local key's own identity.
 */
using System;
using System.Windows.Forms;

internal sealed class KeyWrapper : SerializableBase, IEncodable
{
    private readonly Converter2 localKey;
    private readonly ReferenceObject remoteKey;

    public KeyWrapper(ReferenceObject remoteKey)
    {
        this.remoteKey = remoteKey;
    }

    public KeyWrapper(Converter2 localKey)
    {
        // Only a Converter2 whose bfnx value is 3 is accepted. Any other value throws
        // ArgumentException.
        if (localKey.bfnx() != 3)
        {
            throw new ArgumentException("Invalid conditional formatting type.", "value");
        }
        this.localKey = localKey;
    }

    /// <summary>
    /// An existing KeyWrapper is returned unchanged. An ElementSet becomes a local key, and a
    /// Source's inner value becomes a remote key. Any other value, including null (which fails
    /// every type test), reaches the throw.
    /// </summary>
    public static KeyWrapper Wrap(object value)
    {
        if (value is KeyWrapper)
        {
            return (KeyWrapper)value;
        }
        if (value is ElementSet)
        {
            return new KeyWrapper(Converter2.bfnw(value));
        }
        if (value is Source)
        {
            return new KeyWrapper(ReferenceObject.bkbv(((Source)value).GetInner()));
        }
        throw new ArgumentException("Cannot convert object of type " + StreamUtil.GetTypeName(value), "value");
    }

    public bool HasLocalKey()
    {
        return this.localKey != null;
    }

    public Converter2 GetLocalKey()
    {
        return this.localKey;
    }

    public ReferenceObject GetRemoteKey()
    {
        return this.remoteKey;
    }

    /// <summary>
    /// The remote key takes precedence whenever it is set.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        if (this.remoteKey != null)
        {
            return new AsnContextTag(true, 1, this.remoteKey);
        }
        return this.localKey.GetIdentity();
    }
}
