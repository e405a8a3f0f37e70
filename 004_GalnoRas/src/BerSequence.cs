/*
 * Writes a sequence in BER indefinite-length form for an Asn1ObjectWriter or BerObjectWriter, and
 * uses the DerSequence encoding for any other writer. Create returns the shared Empty instance
 * when the item list has no items.
 */
using System;
using System.Collections;

internal sealed partial class BerSequence : DerSequence
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BerSequence Empty = new BerSequence();
    public static BerSequence Create(ItemList items)
    {
        return items.Length() >= 1 ? new BerSequence(items) : Empty;
    }

	internal override void WriteContents(Asn1OutputStream aOut)
    {
        if (aOut is Asn1ObjectWriter || aOut is BerObjectWriter)
		{
			// Tag 0x30 followed by length octet 0x80 opens an indefinite-length SEQUENCE. The two
			// zero octets written after the elements close it.
			aOut.WriteByte(0x30);
			aOut.WriteByte(0x80);
			
			IEnumerator e = GetEnumerator();
			try
			{
				while (e.MoveNext())
				{
					AsnEncodable obj = (AsnEncodable)e.Current;
					aOut.WriteObject(obj);
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = e as System.IDisposable) != null)
				{
					disposable.Dispose();
				}
			}
			
			aOut.WriteByte(0x00);
			aOut.WriteByte(0x00);
			return;
		}
		base.WriteContents(aOut);
    }
}
