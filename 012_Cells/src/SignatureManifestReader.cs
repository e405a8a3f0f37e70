/*
 * Reads signature data out of a package. Both constructors store the package and immediately run
 * HasRequiredAttributes. That method parses the manifest entry and, for each listed item whose
 * attribute ends with the target suffix, reads the referenced entry, checks it with TryUnwrapKey
 * and VerifyDocument, and adds a CertificateEntry with the combined result to GetEntries. It then
 * sets the package reference to null. ValidateEntry separately recomputes each referenced entry's
 * hash and compares it with its stored base64 value.
 */
using System;
using System.IO;

internal sealed class SignatureManifestReader : SignedDocumentVerifier
{
	private Package package;

	public SignatureManifestReader(Stream stream)
	{
		Package opened = Package.bypn(stream);
		package = opened;
		HasRequiredAttributes();
	}

	public SignatureManifestReader(Package package)
	{
		this.package = package;
		HasRequiredAttributes();
	}

	protected override bool ValidateEntry(Node2 node)
	{
		ElementNode5 element = null;
		byte[] data = null;
		// Only child elements with the matching name are checked, and those whose attribute ends
		// with the excluded suffix are skipped. A node with no checked element yields true.
		foreach (ElementNode5 item in node.bwuu())
		{
			if (item.apvu() != StringPool.Lookup(-187696061))
			{
				continue;
			}
			element = item;
			if (XmlSignatureWriter2.GetAttributeValue(element, StringPool.Lookup(-187696759)).EndsWith(StringPool.Lookup(-187696045)))
			{
				continue;
			}
			try
			{
				byte[] entryData = ReadEntryBytes(element.bibm(StringPool.Lookup(-187696759)));
				data = entryData;
				Digest digest = GetHashAlgorithm(element);
				if (!BytesEqual(CertificateSigner.HashAndSign(data, digest), Convert.FromBase64String(element[StringPool.Lookup(-187696749)].kjf())))
				{
					return false;
				}
			}
			catch
			{
				// An exception from reading, hashing or base64 decoding counts as a failed check
				// instead of propagating.
				return false;
			}
		}
		return true;
	}

	protected override bool HasRequiredAttributes()
	{
		PackageEntry manifestEntry = package.bypw(StringPool.Lookup(-187701697));
		StreamReader streamReader = new StreamReader(package.bypn(manifestEntry));
		string text = streamReader.ReadToEnd();
		streamReader.Close();
		ArchiveBuilder builder = new ArchiveBuilder();
		builder.AddFileWithFlags(text, false, false);
		ElementNode5 root = builder.GetSource();
		if (root != null)
		{
			foreach (Node2 item in root.bwuu())
			{
				if (!XmlSignatureWriter2.GetAttributeValue(item, StringPool.Lookup(-187696086)).EndsWith(StringPool.Lookup(-187696124)))
				{
					continue;
				}
				CertificateSigner signer = null;
				// Both checks always run even when one fails, so the signer name, signing time and
				// metadata are still collected for an invalid entry.
				bool isValid = true;
				string content = ReadEntryText(XmlSignatureWriter2.GetAttributeValue(item, StringPool.Lookup(-187695889)));
				// An item whose referenced entry is absent is skipped, and no CertificateEntry is
				// added for it.
				if (content == null)
				{
					continue;
				}
				if (!TryUnwrapKey(content, out signer))
				{
					isValid = false;
				}
				if (!VerifyDocument(content, out var signerName, out var signingTime, out var metadata))
				{
					isValid = false;
				}
				CertificateEntry entry = new CertificateEntry(signer, signerName, signingTime, isValid);
				entry.WritePolicy(metadata);
				GetEntries().oul(entry);
			}
		}
		package = null;
		return true;
	}

	private byte[] ReadEntryBytes(string path)
	{
		// Strips a leading slash and any query part: "/a/b?x" gives start 1 and '?' at 4, so the
		// length is 3 and the result is "a/b". An empty path throws on path[0].
		int start = ((path[0] == '/') ? 1 : 0);
		int length = path.IndexOf('?');
		length = ((length == -1) ? (path.Length - start) : (length - start));
		return pb.nqy(package, path.Substring(start, length), false);
	}

	private string ReadEntryText(string path)
	{
		// Uses the same path trimming as ReadEntryBytes, but returns null when the package has no
		// entry by that name.
		int start = ((path[0] == '/') ? 1 : 0);
		int length = path.IndexOf('?');
		length = ((length == -1) ? (path.Length - start) : (length - start));
		PackageEntry entry = package.bypw(path.Substring(start, length));
		if (entry == null)
		{
			return null;
		}
		StreamReader streamReader = new StreamReader(package.bypn(entry));
		string result = streamReader.ReadToEnd();
		streamReader.Close();
		return result;
	}
}
