/*
 * DER sequence that keeps its encoded bytes and decodes them into child objects only on first
 * access by index, enumeration or count. Writing an unparsed list re-emits the stored bytes under
 * the SEQUENCE tag 48 without decoding them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class LazyItemList : DerSequence
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] encoded;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool parsed;

    internal LazyItemList(byte[] values)
    {
        this.encoded = values;
    }

    private void EnsureParsed()
    {
        // Parsing holds the instance lock that WriteTo also takes, so concurrent readers decode
        // only once and a write never sees a half-parsed list.
        var lockObject = this;
        lock (lockObject)
        {
            if (this.parsed)
            {
                return;
            }

            Asn1InputStream reader = new ComparisonItemFactory(this.encoded);
			var item = reader.ReadObject();
			while (item != null)
            {
                this.AddObject((AsnEncodable)item);
                item = reader.ReadObject();
            }
            // After decoding, the bytes are dropped and the flag is set, so later writes re-encode
            // from the parsed children.
            this.encoded = null;
            this.parsed = true;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public override AsnEncodable this[int index]
    {
        get
        {
            this.EnsureParsed();
            return base[index];
        }
    }

    public override IEnumerator GetEnumerator()
    {
        this.EnsureParsed();
        return base.GetEnumerator();
    }

    public override int Count()
    {
        this.EnsureParsed();
        return base.Count();
    }

    internal sealed override void WriteTo(Asn1OutputStream writer)
    {
        lock (this) 
        {
        if (this.parsed)
        {
            base.WriteTo(writer);
            return;
        }
        writer.WriteEncoded(48, this.encoded);
        }
    }
}
