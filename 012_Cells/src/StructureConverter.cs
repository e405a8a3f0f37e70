/*
 * Reads two lists out of a CertificateData object by parsing a stored blob as an ASN.1 structure.
 * Each element becomes a two-item list holding its tag number and a value converted according to
 * that tag. GetItems and GetSubItems differ only in the AlertData key passed to afwm, and both go
 * through ReadEntries, which parses with ToStructured.
 */
using System;
using System.Collections;

///////////////////////////////////////////////////////////////////////////////
// Methods
///////////////////////////////////////////////////////////////////////////////
internal sealed class StructureConverter
{
	public static Asn1Object ToStructured(BlobValue value)
	{
		return Asn1Object.ageq(value.bjvb());
	}

	public static ICollection GetItems(CertificateData data)
	{
		ICollection iCollection = StructureConverter.ReadEntries(data.afwm(AlertData.boza));
		return iCollection;
	}

	public static ICollection GetSubItems(CertificateData data)
	{
		ICollection iCollection = StructureConverter.ReadEntries(data.afwm(AlertData.boyz));
		return iCollection;
	}
	private static ICollection ReadEntries(BlobValue value)
	{
		IList outList = StreamUtil.CreateArrayList();
		// A missing blob gives an empty list rather than null.
		if (value != null)
		{
			try
			{
				IEnumerator enumerator = ElementSet.FromObject(StructureConverter.ToStructured(value)).GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SerializableBase element = (SerializableBase)enumerator.Current;
						IList list = StreamUtil.CreateArrayList();
						AreaReference reference = AreaReference.aajr(element);
						list.Add(reference.aajr());
						// The tag chooses the conversion: 0, 3 and 5 give an identity object, 4 a
						// string, 1, 2 and 6 a named value, 7 raw bytes and 8 an identifier.
						switch (reference.aajr())
						{
							case 0:
							case 3:
							case 5:
								list.Add(reference.aajs().GetIdentity());
								break;
							case 4:
								list.Add(AlternateKey.noh(reference.aajs()).ToString());
								break;
							case 1:
							case 2:
							case 6:
								list.Add(((INamedValue)reference.aajs()).GetValue());
								break;
							case 8:
								list.Add(ObjectIdentifier.FromObject(reference.aajs()).GetIdentifier());
								break;
							case 7:
								list.Add(BlobValue.FromObject(reference.aajs()).bjvb());
								break;
							default:
								// Any other tag stops the whole read, and the catch below rewraps
								// this exception too.
								throw new System.IO.IOException("Invalid pivot filter type: " + reference.aajr().ToString());
						}
						outList.Add(list);
					}
				}
				finally
				{
					// The enumerator is disposed even when a conversion throws part way through.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure, including the IOException above, leaves as hma carrying only the
				// original message.
				throw new hma(ex.Message);
			}
		}
		return outList;
	}
}
