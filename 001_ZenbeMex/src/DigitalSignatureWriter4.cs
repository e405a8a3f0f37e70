/*
 * Stores a digital signature in a compound document in one of two layouts, chosen by signature
 * type. The CryptoApi path appends the signature as a length-prefixed record to one root stream
 * that ends in a zero terminator. The XmlDsig path has the signature computed over the root
 * streams, minus the names in the static list, and files the result under a fresh key in a root
 * storage directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex.DigitalSignatures;

internal static class DigitalSignatureWriter4
{
	private static readonly List<string> s_ignoredNames = new List<string>();

	static DigitalSignatureWriter4()
	{
		s_ignoredNames.Add(StringTable2.Lookup(-2076785061));
		s_ignoredNames.Add(StringTable2.Lookup(-2076353349));
		s_ignoredNames.Add(StringTable2.Lookup(-2076342427));
		s_ignoredNames.Add(StringTable2.Lookup(-2076342397));
	}

	/// <summary>
	/// Saves a digital signature in the document container.
	/// </summary>
	/// <param name="package">The document container.</param>
	/// <param name="signature">The digital signature.</param>
	/// <param name="signatureType">Type of the signature.</param>
	internal static void WriteSignature(CompoundDocument package, DigitalSignature signature,
	    DigitalSignatureType signatureType)
	{
		switch (signatureType)
		{
			case DigitalSignatureType.CryptoApi:
				AddDigitalSignatureToPackageForCadesSignatures(package, signature);
				break;
			case DigitalSignatureType.XmlDsig:
				AddDigitalSignatureToPackageForXmlDsigSignature(package, signature);
				break;
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076352718));
		}
	}

	#region Private functions

	private static void AddDigitalSignatureToPackageForCadesSignatures(CompoundDocument package, DigitalSignature signature)
	{
		BinaryWriter signatureWriter = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
		CryptoApiSignatureWriter.Write(signatureWriter, package, signature);

		MemoryStream signaturesStream = package.GetRootStorage().GetStream(StringTable2.Lookup(-2076785061));
		if (signaturesStream != null)
		{
			// Backing up four bytes puts the writer on the old zero terminator, so the new record
			// overwrites it and the stream still ends with exactly one terminator.
			signaturesStream.Position = signaturesStream.Length - 4L;
		}
		else
		{
			// A new stream starts with eight zero bytes. An N-byte signature then gives 8 + 4 + N
			// + 4 bytes, and the next call starts writing at 12 + N.
			signaturesStream = new MemoryStream();
			for (int n = 0; n < 8; n++)
				signaturesStream.WriteByte(0);
		}

		BinaryWriter bw = new BinaryWriter(signaturesStream, Encoding.Unicode);
		bw.Write((int)signatureWriter.BaseStream.Length);
		bw.Write(((MemoryStream)signatureWriter.BaseStream).ToArray());
		bw.Write(0);
		bw.BaseStream.Position = 0;
		package.GetRootStorage()[StringTable2.Lookup(-2076785061)] = bw.BaseStream;

	}

	private static void AddDigitalSignatureToPackageForXmlDsigSignature(CompoundDocument package, DigitalSignature signature)
	{
		StorageDirectory origin = package.GetRootStorage().GetStorage(StringTable2.Lookup(-2076785104));
		if (origin == null)
			origin = new StorageDirectory();

		PackageWriter3 signaturePart = new PackageWriter3(new ArchiveStreamProvider(package));

		foreach (KeyValuePair<string, object> partEntry in package.GetRootStorage())
		{
			string name = partEntry.Key;
			// Only streams become signed entries. Sub-storages, including the signature directory,
			// fail the type check.
			if (partEntry.Value is Stream && !s_ignoredNames.Contains(name))
				signaturePart.AddEntry(new EntryKey(string.Format(StringTable2.Lookup(-2076715407), name), StringTable2.Lookup(-2076318610)));
		}

		DigitalSignatureWriter2 signatureManager = new DigitalSignatureWriter2();
		MemoryStream signatureStream = signatureManager.WriteSignature(signaturePart, signature);

		string signatureKey = null;

		// The key is taken from the low 16 bits of a GUID hash, so only 65536 values are possible.
		// The loop retries until the key is unused in the directory.
		while (true)
		{
			Guid guid = GuidFactory.NewGuid(new object[] { 1234 });
		    signatureKey = NumberFormatter3.FormatInteger(guid.GetHashCode() & 0xFFFF);
			if (!origin.ContainsKey(signatureKey))
				break;
		}
		origin.AddStream(signatureKey, signatureStream);
		package.GetRootStorage()[StringTable2.Lookup(-2076785104)] = origin;
	}

	#endregion
}
