/*
 * Signs a package held in a stream and writes the result back into that same stream. Rewrite opens
 * the package and builds one numbered part per certificate through BuildPageList, BuildPackagePart
 * and BuildManifest, each part holding digests of package entries and a value from
 * ComputeSignatureValue. It then writes through one ArchiveWriter in a fixed order: WriteManifest,
 * WritePackageManifest, WriteContentTypes, then copies of the remaining entries. In append mode,
 * existing numbered parts are kept and numbering continues after the highest number found.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class PackageWriter3 : XmlSignatureBuilder
{
	/// <summary>
	/// When true, existing numbered parts and imported entries are extended instead of replaced. It
	/// is set once, by the constructor.
	/// </summary>
	private bool appendMode;

	/// <summary>
	/// Shared by FindLastPartNumber and WriteManifest, both of which expect two capture groups.
	/// Group 1 is the part number, which FindLastPartNumber passes to int.Parse.
	/// </summary>
	private static Regex partNamePattern = new Regex(StringPool.Lookup(-187695876));

	[ToggleAttribute(true)]
	public PackageWriter3(EntryList7 entries, bool appendMode) : base(entries)
	{
		this.appendMode = appendMode;
	}

	private void WriteEntry(PackageEntry entry, string name, Package package, ArchiveWriter writer)
	{
		writer.assb(name).abty(DateTime.Now);
		Compressor.nqy(package, entry, writer);
		writer.Flush();
	}

	/// <summary>
	/// The stream must be readable, writable and seekable, because Rewrite reads the package from
	/// it, sets Position, truncates it with SetLength and writes the result back.
	/// </summary>
	public void Write(Stream stream)
	{
		this.Rewrite(stream);
	}

	/// <summary>
	/// Returns null for a null or empty part name or when the entry's abtz() is zero or less.
	/// Otherwise the entry stream stays open only while BuildBinaryElement reads it.
	/// </summary>
	private Element2 CreateBinaryElement(Package package, string partName, string url)
	{
		Element2 result;
		if (partName == null || partName.Length <= 0)
		{
			result = null;
		}
		else
		{
			PackageEntry entry = package.bypw(partName);
			if (entry.abtz() <= 0L)
			{
				result = null;
			}
			else
			{
				using (Stream stream = package.bypn(entry))
				{
					Element2 element = this.BuildBinaryElement(stream, url);
					result = element;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Parses the entry and adds one resource child to valueList for each node whose type does not
	/// start with the excluded prefix and whose target is non-empty and does not start with the
	/// other excluded prefix. The element serialized so far is then hashed into a base64 child.
	/// </summary>
	private Element2 CreateRelationshipElement(Package package, PackageEntry entry)
	{
		ArchiveBuilder builder = new ArchiveBuilder();
		Stream source = package.bypn(entry);
		builder.AddStream(source);
		// The first attribute is prefix + entry name + suffix. SortChildren orders siblings by the
		// first attribute, so this one must stay at index 0.
		Element2 file = new Element2(StringPool.Lookup(-187696061), string.Empty);
		file.kdn.Add(new Attribute3(StringPool.Lookup(-187696759), StringPool.Lookup(-187744852) + entry.abue() + StringPool.Lookup(-187695913)));
		Element2 localization = new Element2(StringPool.Lookup(-187695973), string.Empty);
		file.AddChild(localization);
		Element2 valueList = new Element2(StringPool.Lookup(-187695254), string.Empty);
		valueList.kdn.Add(new Attribute3(StringPool.Lookup(-187695238), StringPool.Lookup(-187695286)));
		localization.AddChild(valueList);
		EntryListWriter2 defaultList = new EntryListWriter2(StringPool.Lookup(-187695254));
		defaultList.entries.Add(new Attribute3(StringPool.Lookup(-187695238), StringPool.Lookup(-187695329)));
		localization.AddChild(defaultList);
		foreach (Node2 node in builder.GetSource().bwuu())
		{
			string type = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187695147));
			if (type == null || !type.StartsWith(StringPool.Lookup(-187695196)))
			{
				string target = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187695179));
				if (target != null && target.Length > 0 && !target.StartsWith(StringPool.Lookup(-187695176)))
				{
					EntryListWriter2 resource = new EntryListWriter2(StringPool.Lookup(-187695224));
					resource.entries.Add(new Attribute3(StringPool.Lookup(-187695510), XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187696273))));
					valueList.AddChild(resource);
				}
			}
		}
		// The seen-key set and AppendResourceFrom work on state shared through
		// XmlSignatureWriter2. Clearing, serializing and appending therefore happen under one
		// lock, so another thread cannot clear or add keys between these steps.
		string digestInput = string.Empty;
		lock (XmlSignatureWriter2.azas)
		{
			XmlSignatureWriter2.ClearSeenKeys();
			string xml = string.Empty;
			file.AcceptName(ref xml);
			XmlSignatureWriter2.AppendResourceFrom(xml, ref digestInput, package);
		}
		// keyInfo is added only after digestInput is built, so it is not part of the hashed text.
		file.AddChild(this.keyInfo);
		byte[] hash = this.HashText(digestInput);
		Element2 signature = new Element2(StringPool.Lookup(-187696749), Convert.ToBase64String(hash));
		file.AddChild(signature);
		source.Close();
		return file;
	}

	/// <summary>
	/// Reorders children by the value of each child's first attribute, using SortedList key order.
	/// Every child needs at least one attribute, and two equal first values make SortedList.Add
	/// throw ArgumentException.
	/// </summary>
	private void SortChildren(Element2 parent)
	{
		SortedList sortedList = new SortedList();
		foreach (Element2 child in parent.ardt)
		{
			Attribute3 attribute = (Attribute3)child.kdn[0];
			sortedList.Add(attribute.ajew, child);
		}
		// Children are cleared and re-added in key order; first values b, a, c come back as a, b,
		// c.
		parent.ardt.Clear();
		foreach (object key in sortedList.Keys)
		{
			parent.AddChild((Element2)sortedList[key]);
		}
	}

	private Element2 BuildManifest(Package package, CertificateEntry certificate)
	{
		Element2 manifest = new Element2(StringPool.Lookup(-187697000), string.Empty);
		manifest.kdn.Add(new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187696266)));
		manifest.kdn.Add(new Attribute3(StringPool.Lookup(-187696308), StringPool.Lookup(-187696290)));
		Element2 locations = new Element2(StringPool.Lookup(-187696153), string.Empty);
		Element2 header = this.BuildHeaderElement(certificate);
		manifest.AddChild(locations);
		manifest.AddChild(header);
		foreach (PackageEntry entry in package)
		{
			// An entry is chosen when its name contains the first marker, does not start with the
			// second, and abum() is false.
			if (entry.abue().IndexOf(StringPool.Lookup(-187695493)) >= 0 && !entry.abue().StartsWith(StringPool.Lookup(-187697043)) && !entry.abum())
			{
				locations.AddChild(this.CreateRelationshipElement(package, entry));
			}
		}
		PackageEntry typesEntry = package.bypw(StringPool.Lookup(-187701697));
		ArchiveBuilder builder = new ArchiveBuilder();
		using (Stream source = package.bypn(typesEntry))
		{
			builder.AddStream(source);
			ElementNode5 root = builder.GetSource();
			// hashtable maps a part name to its url plus content type. hashtable2 maps an
			// extension key to a content-type suffix, used when no per-part mapping exists.
			Hashtable hashtable = new Hashtable();
			Hashtable hashtable2 = new Hashtable();
			foreach (ElementNode5 node in root.bwuu())
			{
				if (node.apvu() == StringPool.Lookup(-187695538))
				{
					string partName = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187695889));
					string contentType = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187696086));
					// The prefix is added if missing, and the key is stored with leading '/'
					// characters trimmed. The lookups below use entry.abue() as is.
					if (!partName.StartsWith(StringPool.Lookup(-187744852)))
					{
						partName = StringPool.Lookup(-187744852) + partName;
					}
					hashtable[partName.TrimStart(new char[]
					{
						'/'
					})] = partName + StringPool.Lookup(-187695521) + contentType;
				}
				else if (node.apvu() == StringPool.Lookup(-187695573))
				{
					string extension = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187695559));
					string contentType = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187696086));
					hashtable2[StringPool.Lookup(-187749589) + extension] = StringPool.Lookup(-187695521) + contentType;
				}
			}
			foreach (PackageEntry entry in package)
			{
				if (!entry.abue().EndsWith(StringPool.Lookup(-187695607)) && !(entry.abue() == StringPool.Lookup(-187701697)) && entry.abue().StartsWith(StringPool.Lookup(-187695587)))
				{
					// A per-part mapping wins over the extension mapping, and an entry with
					// neither gets no element. The extension lookup uses Path.GetExtension, which
					// keeps the dot, for example .xml for a/b.xml.
					if (hashtable[entry.abue()] != null)
					{
						locations.AddChild(this.CreateBinaryElement(package, entry.abue(), (string)hashtable[entry.abue()]));
					}
					else if (hashtable2[Path.GetExtension(entry.abue())] != null)
					{
						locations.AddChild(this.CreateBinaryElement(package, entry.abue(), StringPool.Lookup(-187744852) + entry.abue() + (string)hashtable2[Path.GetExtension(entry.abue())]));
					}
				}
			}
			// Sorting runs after both loops, so the order in which the loops added children does
			// not affect the output order.
			this.SortChildren(locations);
		}
		return manifest;
	}

	/// <summary>
	/// Children go in as document, the ComputeSignatureValue result over document, key info,
	/// manifest, signedInfo and, when not null, signature. document must be built from the other
	/// three before its value is computed.
	/// </summary>
	private CompositeTextNode BuildPackagePart(Package package, CertificateEntry certificate, int index)
	{
		CompositeTextNode node = new CompositeTextNode();
		Element2 part = new Element2(StringPool.Lookup(-187699529), string.Empty);
		part.kdn.Add(new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187696140)));
		part.kdn.Add(new Attribute3(StringPool.Lookup(-187696177), StringPool.Lookup(-187696173)));
		Element2 manifest = this.BuildManifest(package, certificate);
		Element2 signedInfo = this.BuildSignedInfo(certificate);
		Element2 signature = this.BuildSignature(certificate);
		Element2 document = this.BuildSignedDocument(manifest, signedInfo, signature, certificate);
		part.AddChild(document);
		part.AddChild(this.ComputeSignatureValue(certificate, document));
		part.AddChild(this.BuildKeyInfo(certificate));
		part.AddChild(manifest);
		part.AddChild(signedInfo);
		if (signature != null)
		{
			part.AddChild(signature);
		}
		node.AddChild(part);
		return node;
	}

	/// <summary>
	/// Numbering starts after FindLastPartNumber in append mode, otherwise at 1. With existing
	/// parts 1 and 3, two certificates give parts 4 and 5. ConfigureAlgorithms runs per certificate
	/// before that certificate's part is built.
	/// </summary>
	private PageList BuildPageList(Package package)
	{
		PageList pages = new PageList(StringPool.Lookup(-187695385));
		int num = 0;
		if (this.appendMode)
		{
			num = this.FindLastPartNumber(package);
		}
		foreach (CertificateEntry entry in this.certificate)
		{
			num++;
			this.ConfigureAlgorithms(entry.GetCredential().ackf());
			PathNode node = new PathNode(StringPool.Lookup(-187695363) + num.ToString() + StringPool.Lookup(-187721571));
			node.AddChild(this.BuildPackagePart(package, entry, num));
			pages.AddChild(node);
		}
		return pages;
	}

	/// <summary>
	/// In append mode the existing entry is imported and its first nested element is extended;
	/// otherwise a fresh root is built. Each page name matched by partNamePattern then gets one
	/// item.
	/// </summary>
	private void WriteManifest(PageList pages, Package package, ArchiveWriter writer)
	{
		PathNode manifest = new PathNode(StringPool.Lookup(-187695404));
		Element2 documentClass;
		if (this.appendMode)
		{
			manifest.ImportStream(package, StringPool.Lookup(-187695404));
			documentClass = (Element2)((CompositeTextNode)manifest.ardt[0]).ardt[0];
		}
		else
		{
			CompositeTextNode root = new CompositeTextNode(StringPool.Lookup(-187695432));
			manifest.AddChild(root);
			documentClass = new Element2(StringPool.Lookup(-187698823), string.Empty);
			root.AddChild(documentClass);
			documentClass.kdn.Add(new Attribute3(StringPool.Lookup(-187696177), StringPool.Lookup(-187698859)));
		}
		foreach (PathNode page in pages.ardt)
		{
			Match match = partNamePattern.Match(page.ards);
			if (match.Groups.Count == 3)
			{
				// Group 0, the whole match, becomes the target attribute. Group 1 is appended to a
				// fixed prefix to form the id attribute.
				string value = match.Groups[0].Value;
				string str = StringPool.Lookup(-187698922) + match.Groups[1].Value;
				EntryListWriter2 item = new EntryListWriter2(StringPool.Lookup(-187698920));
				item.entries.Add(new Attribute3(StringPool.Lookup(-187696273), str));
				item.entries.Add(new Attribute3(StringPool.Lookup(-187698699), StringPool.Lookup(-187698690)));
				item.entries.Add(new Attribute3(StringPool.Lookup(-187695179), value));
				documentClass.AddChild(item);
			}
		}
		Archive2 archive = new Archive2(writer);
		manifest.Accept(archive);
		// Existing non-empty numbered parts are copied unchanged with their original abtx()
		// timestamp, because Rewrite skips every entry under that prefix.
		if (this.appendMode)
		{
			foreach (PackageEntry entry in package)
			{
				if (entry.abtz() > 0L && entry.abue().StartsWith(StringPool.Lookup(-187695385)) && entry.abue().EndsWith(StringPool.Lookup(-187721571)))
				{
					writer.assb(entry.abue()).abty(entry.abtx());
					Compressor.nqy(package, entry, writer);
					writer.assf();
				}
			}
		}
		// This node is added after the item loop, so it gets no item here. WriteContentTypes also
		// iterates pages.ardt and includes only page nodes whose name starts with the part prefix.
		pages.AddChild(new PathNode(StringPool.Lookup(-187698785)));
		Archive2 pagesArchive = new Archive2(writer);
		pages.Accept(pagesArchive);
	}

	private void Rewrite(Stream stream)
	{
		Package package = Package.bypn(stream);
		// All output goes to memoryStream first, because the package is still read from stream
		// while writing.
		MemoryStream memoryStream = new MemoryStream();
		ArchiveWriter writer = new ArchiveWriter(memoryStream);
		writer.asro(ByteValue2.const_2);
		writer.asru(CompressionLevel.const_0);
		// BuildPageList must run first, and WriteManifest appends a node to pages that the later
		// writers iterate.
		PageList pages = this.BuildPageList(package);
		this.WriteManifest(pages, package, writer);
		this.WritePackageManifest(pages, package, writer);
		this.WriteContentTypes(pages, package, writer);
		writer.Flush();
		writer.assf();
		// Copies every other non-empty entry, skipping the three prefixes written above, so no
		// entry is written twice.
		foreach (PackageEntry entry in package)
		{
			if (entry.abtz() > 0L && !entry.abue().StartsWith(StringPool.Lookup(-187695493)) && !entry.abue().StartsWith(StringPool.Lookup(-187695385)) && !entry.abue().StartsWith(StringPool.Lookup(-187701697)))
			{
				writer.assb(entry.abue()).abty(entry.abtx());
				Compressor.nqy(package, entry, writer);
				writer.assf();
			}
		}
		writer.asse();
		package.bypw();
		// Position and length are reset before copying, so a result shorter than the input leaves
		// no old trailing bytes.
		stream.Position = 0L;
		stream.SetLength(0L);
		memoryStream.Position = 0L;
		StreamHelper.CopyStreamTo(memoryStream, stream);
		stream.Flush();
		memoryStream = null;
	}

	/// <summary>
	/// Imports the existing entry. Outside append mode it also attaches a numbered item targeting
	/// the same name as the node WriteManifest added to pages.
	/// </summary>
	private void WritePackageManifest(PageList pages, Package package, ArchiveWriter writer)
	{
		PathNode node = new PathNode(StringPool.Lookup(-187699074));
		node.ImportStream(package, StringPool.Lookup(-187699074));
		if (!this.appendMode)
		{
			EntryListWriter2 item = new EntryListWriter2(StringPool.Lookup(-187698920));
			item.entries.Add(new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187698922)));
			item.entries.Add(new Attribute3(StringPool.Lookup(-187698699), StringPool.Lookup(-187699128)));
			item.entries.Add(new Attribute3(StringPool.Lookup(-187695179), StringPool.Lookup(-187698785)));
			node.AttachNumbered(StringPool.Lookup(-187698964), item);
		}
		Archive2 archive = new Archive2(writer);
		node.Accept(archive);
	}

	/// <summary>
	/// Matching items are removed in a second pass because removing from root.ardt while
	/// enumerating it would break the enumerator. The break stops an item from being queued twice
	/// when several of its attributes match.
	/// </summary>
	private void RemoveSourceEntries(PathNode node)
	{
		ArrayList arrayList = new ArrayList();
		// Requires the imported node to have a CompositeTextNode child holding at least one
		// Element2.
		Element2 root = (Element2)((CompositeTextNode)node.ardt[0]).ardt[0];
		foreach (EntryListWriter2 item in root.ardt)
		{
			foreach (Attribute3 attribute in item.entries)
			{
				if (attribute.ajew.StartsWith(StringPool.Lookup(-187698950)))
				{
					arrayList.Add(item);
					break;
				}
			}
		}
		foreach (EntryListWriter2 item in arrayList)
		{
			root.ardt.Remove(item);
		}
	}

	private void WriteContentTypes(PageList pages, Package package, ArchiveWriter writer)
	{
		PathNode node = new PathNode(StringPool.Lookup(-187701697));
		node.ImportStream(package, StringPool.Lookup(-187701697));
		if (!this.appendMode)
		{
			this.RemoveSourceEntries(node);
			EntryListWriter2 item = new EntryListWriter2(StringPool.Lookup(-187695573));
			item.entries.Add(new Attribute3(StringPool.Lookup(-187695559), StringPool.Lookup(-187699014)));
			item.entries.Add(new Attribute3(StringPool.Lookup(-187696086), StringPool.Lookup(-187699057)));
			node.AttachAtPath(StringPool.Lookup(-187698347), item);
		}
		// Each page item gets the same content type FindLastPartNumber checks for, so a later
		// append run counts these parts.
		foreach (TreeNode2 child in pages.ardt)
		{
			if (child is PathNode)
			{
				PathNode page = (PathNode)child;
				if (page.ards.StartsWith(StringPool.Lookup(-187695363)))
				{
					EntryListWriter2 item = new EntryListWriter2(StringPool.Lookup(-187695538));
					item.entries.Add(new Attribute3(StringPool.Lookup(-187695889), StringPool.Lookup(-187744852) + page.ards));
					item.entries.Add(new Attribute3(StringPool.Lookup(-187696086), StringPool.Lookup(-187698341)));
					node.AttachAtPath(StringPool.Lookup(-187698347), item);
				}
			}
		}
		Archive2 archive = new Archive2(writer);
		node.Accept(archive);
	}

	/// <summary>
	/// Returns the highest group-1 number among part-kind items with the part content type whose
	/// names match partNamePattern, or 0 when none do. Names numbered 2 and 7 give 7.
	/// </summary>
	private int FindLastPartNumber(Package package)
	{
		int num = 0;
		PackageEntry entry = package.bypw(StringPool.Lookup(-187701697));
		ArchiveBuilder builder = new ArchiveBuilder();
		using (Stream source = package.bypn(entry))
		{
			builder.AddStream(source);
			foreach (ElementNode5 node in builder.GetSource().bwuu())
			{
				if (node.apvu() == StringPool.Lookup(-187695538))
				{
					if (XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187696086)) == StringPool.Lookup(-187698341))
					{
						string partName = XmlSignatureWriter2.GetAttributeValue(node, StringPool.Lookup(-187695889));
						Match match = partNamePattern.Match(partName);
						if (match.Success && match.Groups.Count == 3)
						{
							int num2 = int.Parse(match.Groups[1].Value);
							if (num2 > num)
							{
								num = num2;
							}
						}
					}
				}
			}
		}
		return num;
	}
}
