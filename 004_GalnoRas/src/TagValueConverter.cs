using System;
using System.Collections;
using System.IO;

/// <summary>
/// Reads the general names stored in certificate extensions
/// </summary>
internal static class TagValueConverter
{
	/// <summary>
	/// Parses the encoded octets
	/// </summary>
	/// <param name="encoded">The encoded octets</param>
	/// <returns>The <see cref="PdfObject"/></returns>
	public static PdfObject EncodeValue(DerOctets2 encoded)
	{
		return PdfObject.ReadFromBytes(encoded.GetEncoded());
	}

	/// <summary>
	/// Gets the names of the first extension
	/// </summary>
	/// <param name="signature">The signature<see cref="AttributeHolder"/></param>
	/// <returns>The <see cref="ICollection"/></returns>
	public static ICollection ReadFirstValues(AttributeHolder signature)
	{
		DerOctets2 certBlock = signature.GetExtensionValue(Asn1Extension.FirstValuesOid);
		return ReadGeneralNames(certBlock);
	}

	/// <summary>
	/// Gets the names of the second extension
	/// </summary>
	/// <param name="signature">The signature<see cref="AttributeHolder"/></param>
	/// <returns>The <see cref="ICollection"/></returns>
	public static ICollection ReadSecondValues(AttributeHolder signature)
	{
		DerOctets2 certBlock = signature.GetExtensionValue(Asn1Extension.SecondValuesOid);
		return ReadGeneralNames(certBlock);
	}

	/// <summary>
	/// Dumps the general names of a sequence
	/// </summary>
	/// <param name="certBlock">The cert_block</param>
	/// <returns>The <see cref="ICollection"/></returns>
	private static ICollection ReadGeneralNames(DerOctets2 certBlock)
	{
		// The result is always a list, and an absent extension (null block) yields an empty one.
		IList list = EnvironmentHelpers.NewList();
		if (certBlock != null) {
			try {
				EncodableSequence seq = EncodableSequence.FromObject(EncodeValue(certBlock));
				// Each name becomes a two-item list: the tag number, then the value in the form
				// its tag calls for.
				foreach (GeneralName constraints in seq) {
					IList item = EnvironmentHelpers.NewList();
					item.Add(constraints.GetTagNo());
					// Tags 0, 3 and 5 keep raw content, 4 becomes an issuer name string, 1, 2 and
					// 6 text, 8 an identifier string, 7 raw bytes.
					switch (constraints.GetTagNo()) {
						case 0:
						case 3:
						case 5:
							item.Add(constraints.GetName().GetContent());
							break;
						case 4:
							item.Add(IssuerName.GetInstance(constraints.GetName()).ToString());
							break;
						case 1:
						case 2:
						case 6:
							item.Add(((INamedText) constraints.GetName()).Text);
							break;
						case 8:
							item.Add(ObjectIdentifier.GetInstance(constraints.GetName()).GetId());
							break;
						case 7:
							item.Add(DerOctets2.GetInstance(constraints.GetName()).GetEncoded());
							break;
						default:
							throw new IOException("Bad tag number: " + constraints.GetTagNo());
					}

					list.Add(item);
				}
			} catch (Exception e) {
				throw new CertificateException2(e.Message);
			}
		}

		return list;
	}
}
