/*
 * Builds the base structure from an existing uib, from an EDb certificate or from a name, and any
 * failure in FromCertificate is rethrown as an xBb with the cause kept as its inner exception.
 */
using System;

internal sealed class CertificateStructure : Lob
{
	public CertificateStructure(uib certificate) : base((yib)mDb.a(certificate))
	{
	}

	public CertificateStructure(EDb certificate) : base(CertificateStructure.FromCertificate(certificate))
	{
	}

	public CertificateStructure(bub name) : base(CertificateStructure.FromName(name))
	{
	}

	private static yib FromCertificate(EDb certificate)
	{
		try
		{
			apb identifier = new apb(pDb.a(certificate));
			// When EDb1RIl() returns 3 and the Zpb.b extension is present, the issuer comes from
			// that extension; otherwise it comes from the certificate's EDb1RIF() value.
			if (certificate.EDb1RIl() == 3)
			{
				uib extension = certificate.gAb1RId(Zpb.b);
				if (extension != null)
				{
					uib issuer = (uib)mDb.a(extension);
					return (yib)new Lob(issuer.uib1RIe(), new bpb(identifier), certificate.EDb1RIn()).kib1RIa();
				}
			}
			Hpb issuerName = ADb.a(certificate.EDb1RIF());
			return (yib)new Lob(issuerName, new bpb(identifier), certificate.EDb1RIn()).kib1RIa();
		}
		catch (Exception innerException)
		{
			throw new xBb(iEb.i(-612643469), innerException);
		}
	}

	private static yib FromName(bub name)
	{
		try
		{
			Hpb issuerName = ADb.a(name);
			return (yib)new Lob(issuerName).kib1RIa();
		}
		catch (Exception ex)
		{
			throw new FBb(iEb.i(-612643520) + ex);
		}
	}
}
