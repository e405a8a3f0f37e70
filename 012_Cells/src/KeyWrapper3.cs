/*
 * Wraps exactly one BlobValue or AlternateKey, and the kind held decides every accessor. Blobs
 * give raw bytes and context tag 2, while alternate keys give GetAlternate and tag 1. Wrap turns
 * loose objects into wrappers.
 */
using System;

internal sealed class KeyWrapper3 : SerializableBase, IEncodable {
    private readonly SerializableBase inner;

    /// <summary>
    /// Both constructors throw ArgumentNullException on null, so inner is never null.
    /// </summary>
    public KeyWrapper3(BlobValue blob) {
        if (blob == null) {
            throw new ArgumentNullException(StringPool.Lookup(-188349624));
        }
        this.inner = blob;
    }

    public KeyWrapper3(AlternateKey key) {
        if (key == null) {
            throw new ArgumentNullException(StringPool.Lookup(-188349603));
        }
        this.inner = key;
    }

    public byte[] GetRawBytes() {
        if (this.inner is BlobValue) {
            return ((BlobValue) this.inner).bjvb();
        }
        return null;
    }

    public override Asn1Object GetIdentity() {
        if (this.inner is BlobValue) {
            return new AsnContextTag(true, 2, this.inner);
        }
        return new AsnContextTag(true, 1, this.inner);
    }

    public AlternateKey GetAlternate() {
        if (this.inner is BlobValue) {
            return null;
        }
        return AlternateKey.noh((object) this.inner);
    }

    /// <summary>
    /// Null and existing wrappers pass through unchanged and octet strings become blobs. A Source
    /// with exactly one element becomes an alternate key, and any other count becomes a blob.
    /// Anything else goes to AlternateKey.noh.
    /// </summary>
    public static KeyWrapper3 Wrap(object value) {
        if ((value == null) || (value is KeyWrapper3)) {
            return (KeyWrapper3) value;
        }
        if (value is AsnOctetString) {
            return new KeyWrapper3((BlobValue) ((AsnOctetString) value));
        }
        if (value is Source) {
            Source source = (Source) value;
            if (source.GetCount() == 1) {
                return new KeyWrapper3(AlternateKey.noh(source, true));
            }
            return new KeyWrapper3(BlobValue.FromObject(source, true));
        }
        return new KeyWrapper3(AlternateKey.noh(value));
    }

    public static KeyWrapper3 WrapReader(Source source, bool explicitly) {
        return Wrap(source.GetInner());
    }
}
