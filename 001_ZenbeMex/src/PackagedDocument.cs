/*
 * Wraps a content container together with the descriptor parsed from its root, and builds modified
 * copies by assembling a new descriptor from the old one's primary, owner, secondary, tertiary and
 * final parts. Byte and stream constructors load a container first and then parse it. Items are
 * built on first request from the descriptor's final list. Each item gets either the stream loader
 * or raw bytes found in partData. The static With methods return a new instance keyed by the same
 * container key and sharing the stream loader, with either the old item cache or the items passed
 * in.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class PackagedDocument
{
	private sealed partial class ContextResolver : IPathResolver
	{
		private readonly IPathResolver inner;

		private readonly Dictionary<ResourceKey2, CertificateChain> certificatesByKey;

		/// <summary>
		/// Throws ArgumentNullException when either argument is null; certificates are indexed by
		/// key once, at construction.
		/// </summary>
		internal ContextResolver(IPathResolver inner, IEnumerable<CertificateChain> certificates)
		{
			this.inner = inner ?? throw new ArgumentNullException(StringTable2.Lookup(-2077973666));
			certificatesByKey = IndexByKey(certificates ?? throw new ArgumentNullException(StringTable2.Lookup(-2077973685)));
		}
	}

	private readonly ContentPart container;

	private readonly ContentDescriptor descriptor;

	private readonly IStreamLoader streamLoader;

	/// <summary>
	/// When non-null, GetItems takes item data from this map by certificate id instead of handing
	/// each item the stream loader.
	/// </summary>
	private readonly IDictionary<string, byte[]> partData;

	/// <summary>
	/// Lazily filled cache; copies and With results may share it with their source.
	/// </summary>
	private ItemCollection items;

	/// <summary>
	/// Copies every field except partData, which is reset to null, so a copy resolves its items
	/// through the loader.
	/// </summary>
	private PackagedDocument(PackagedDocument other)
	{
		container = other.container;
		descriptor = other.descriptor;
		streamLoader = other.streamLoader;
		partData = null;
		items = other.items;
	}

	/// <summary>
	/// Builds a fresh container from the key and descriptor, so the container reflects the updated
	/// descriptor rather than the source's.
	/// </summary>
	private PackagedDocument(ResourceKey2 key, ContentDescriptor descriptor, IStreamLoader streamLoader, ItemCollection items)
	{
		container = new ContentPart(key, descriptor);
		this.descriptor = descriptor;
		this.streamLoader = streamLoader;
		partData = null;
		this.items = items;
	}

	/// <summary>
	/// The array is wrapped in a read-only MemoryStream and passed on to the stream constructor.
	/// </summary>
	public PackagedDocument(byte[] data)
		: this(new MemoryStream(data, writable: false))
	{
	}

	public PackagedDocument(IStreamLoader streamLoader, byte[] data)
		: this(streamLoader, new MemoryStream(data, writable: false))
	{
	}

	public PackagedDocument(IDictionary<string, byte[]> partData, byte[] data)
		: this(partData, DocumentConversionHelpers.LoadFromBytes(data))
	{
	}

	public PackagedDocument(IStreamLoader streamLoader, Stream stream)
		: this(streamLoader, DocumentConversionHelpers.LoadFromStream(stream))
	{
	}

	public PackagedDocument(Stream stream)
		: this(DocumentConversionHelpers.LoadFromStream(stream))
	{
	}

	public PackagedDocument(IStreamLoader streamLoader, ContentPart container)
	{
		this.container = container;
		descriptor = ContentDescriptor.Parse(container.GetRoot());
		this.streamLoader = streamLoader;
	}

	public PackagedDocument(IDictionary<string, byte[]> partData, ContentPart container)
	{
		this.container = container;
		descriptor = ContentDescriptor.Parse(container.GetRoot());
		streamLoader = null;
		this.partData = partData;
	}

	/// <summary>
	/// The loader is derived from the descriptor owner's root: a byte source supplies embedded
	/// data, any other node gets a node-based loader, and a null root leaves the loader null.
	/// </summary>
	public PackagedDocument(ContentPart container)
	{
		this.container = container;
		descriptor = ContentDescriptor.Parse(container.GetRoot());
		ContentPart owner = descriptor.GetOwner();
		NodeBase2 root = owner.GetRoot();
		if (root != null)
		{
			if (root is ByteSource2 byteSource)
			{
				streamLoader = new EmbeddedData(byteSource.GetData());
			}
			else
			{
				streamLoader = new NodeStreamLoader(owner.GetKey(), root);
			}
		}
	}

	public ContentPart GetContainer()
	{
		return container;
	}

	public IMatchEnumerator<DocumentSecurity> GetPdeRelations()
	{
		return ContentFactory2.Select(GetManifest().GetSecondary());
	}

	public IMatchEnumerator<ContentItem2> GetSagRelations()
	{
		return ContentFactory2.SelectItems(GetManifest().GetSecondary());
	}

	public IMatchEnumerator<CertificateInfo> GetQbnRelations()
	{
		return ContentFactory2.SelectCertificates(GetManifest().GetTertiary());
	}

	public byte[] GetBytes()
	{
		return container.GetBytes();
	}

	public byte[] GetPartBytes(string partName)
	{
		return container.GetBytes(partName);
	}

	public IMatchEnumerator<NodeBase2> GetRelationsFor(ResourceKey2 key)
	{
		return ContentFactory2.Select(descriptor.GetTertiary(), key);
	}

	/// <summary>
	/// Built once and cached. If partData is set, a final entry whose certificate id is missing
	/// throws InvalidOperationException before anything is cached. For example, with two entries
	/// and only the first id present, the second throws and the next call starts over.
	/// </summary>
	public ItemCollection GetItems()
	{
		if (items == null)
		{
			List<FontApplier2> list = new List<FontApplier2>();
			foreach (NodeBase2 item in GetManifest().GetFinal())
			{
				ParameterSet parameters = ParameterSet.FromObject(item);
				ResourceKey2 key = GetManifest().GetOwner().GetKey();
				if (partData == null)
				{
					list.Add(new FontApplier2(parameters, key, GetResolver(), null));
					continue;
				}
				if (partData.TryGetValue(parameters.GetName().GetCertificate().GetId(), out var value))
				{
					list.Add(new FontApplier2(parameters, key, null, value));
					continue;
				}
				throw new InvalidOperationException();
			}
			items = new ItemCollection(list);
		}
		return items;
	}

	public IStreamLoader GetResolver()
	{
		return streamLoader;
	}

	public ResourceKey2 GetRootPartName()
	{
		return GetManifest().GetOwner().GetKey();
	}

	public ContentDescriptor GetManifest()
	{
		return descriptor;
	}

	public int GetPartCount()
	{
		return GetManifest().GetKind().GetLength();
	}

	/// <summary>
	/// Uses the shared PropertyRegistry instance as resolver.
	/// </summary>
	public static PackagedDocument WithProtection(PackagedDocument document, CertificateChain certificate)
	{
		return WithProtection(document, certificate, PropertyRegistry.Instance);
	}

	public static PackagedDocument WithProtection(PackagedDocument document, CertificateChain certificate, IPathResolver resolver)
	{
		ItemSet2 itemSet = new ItemSet2(resolver);
		itemSet.AddAll(document.GetCertificates());
		// A certificate the set does not accept leaves the input document returned as is.
		if (!itemSet.AddResolved(certificate))
		{
			return document;
		}
		ContentDescriptor manifest = document.GetManifest();
		// Only the primary list is rebuilt. The view flag is true whenever the current primary is
		// not a FugSequence, so the choice follows the existing primary's type.
		ContentDescriptor updated = new ContentDescriptor(itemSet.CreateView(!(manifest.GetPrimary() is FugSequence)), manifest.GetOwner(), manifest.GetSecondary(), manifest.GetTertiary(), manifest.GetFinal());
		return new PackagedDocument(document.GetContainer().GetKey(), updated, document.streamLoader, document.items);
	}

	public static PackagedDocument WithItems(PackagedDocument document, ItemCollection items)
	{
		return WithItems(document, items, PropertyRegistry.Instance);
	}

	public static PackagedDocument WithItems(PackagedDocument document, ItemCollection items, IPathResolver resolver)
	{
		// The caller's resolver is wrapped so that lookups also see the document's current
		// certificates.
		resolver = new ContextResolver(resolver, document.GetCertificates());
		ItemSet2 itemSet = new ItemSet2(resolver);
		List<FontApplier2> list = items.GetEntries();
		List<ParameterSet> parameters = new List<ParameterSet>(list.Count);
		// Each entry is written into the item set, and its parameters are collected in list order;
		// that order becomes the order of the rebuilt final list.
		foreach (FontApplier2 item in list)
		{
			DocumentConversionHelpers.WriteRecursive(itemSet, item);
			parameters.Add(item.GetParameters());
		}
		ContentDescriptor manifest = document.GetManifest();
		Asn1Collection primary = itemSet.CreateView(!(manifest.GetPrimary() is FugSequence));
		Asn1Collection final = DocumentConversionHelpers.ToResult(parameters, false, !(manifest.GetFinal() is FugSequence));
		ContentDescriptor updated = new ContentDescriptor(primary, manifest.GetOwner(), manifest.GetSecondary(), manifest.GetTertiary(), final);
		// The passed collection becomes the new instance's item cache, so GetItems returns it
		// without rebuilding.
		return new PackagedDocument(document.GetContainer().GetKey(), updated, document.streamLoader, items);
	}

	public static PackagedDocument WithRelations(PackagedDocument document, IMatchEnumerator<ContentItem2> elements, IMatchEnumerator<CertificateInfo> links)
	{
		return WithRelations(document, elements, links, null, null);
	}

	public static PackagedDocument WithRelations(PackagedDocument document, IMatchEnumerator<ContentItem2> elements, IMatchEnumerator<CertificateInfo> links, IMatchEnumerator<DocumentSecurity> fields)
	{
		return WithRelations(document, elements, links, fields, null);
	}

	/// <summary>
	/// Secondary and tertiary are replaced, not merged: null inputs or empty results clear them.
	/// For example, with elements holding no entries and fields null, the collection count is 0 and
	/// secondary becomes null. Primary and final are kept.
	/// </summary>
	public static PackagedDocument WithRelations(PackagedDocument document, IMatchEnumerator<ContentItem2> elements, IMatchEnumerator<CertificateInfo> links, IMatchEnumerator<DocumentSecurity> fields, IMatchEnumerator<NodeValuePair> values)
	{
		Asn1Collection secondary = null;
		Asn1Collection tertiary = null;
		if (elements != null || fields != null)
		{
			// Elements are added before fields, so element entries come first in the secondary
			// list.
			List<NodeBase2> list = new List<NodeBase2>();
			if (elements != null)
			{
				DocumentConversionHelpers.AddElements(list, elements);
			}
			if (fields != null)
			{
				DocumentConversionHelpers.AddElements(list, fields);
			}
			Asn1Collection collection = DocumentConversionHelpers.ToTextResult(list);
			if (collection.Count > 0)
			{
				secondary = collection;
			}
		}
		if (links != null || values != null)
		{
			// Links are added before values in the tertiary list.
			List<NodeBase2> list2 = new List<NodeBase2>();
			if (links != null)
			{
				DocumentConversionHelpers.AddElements(list2, links);
			}
			if (values != null)
			{
				DocumentConversionHelpers.AddElements(list2, values);
			}
			Asn1Collection collection2 = DocumentConversionHelpers.ToTextResult(list2);
			if (collection2.Count > 0)
			{
				tertiary = collection2;
			}
		}
		ContentDescriptor manifest = document.GetManifest();
		ContentDescriptor updated = new ContentDescriptor(manifest.GetPrimary(), manifest.GetOwner(), secondary, tertiary, manifest.GetFinal());
		return new PackagedDocument(document.GetContainer().GetKey(), updated, document.streamLoader, document.items);
	}
}
