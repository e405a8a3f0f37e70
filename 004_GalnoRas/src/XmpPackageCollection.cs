/*
 * Keeps XMP packages keyed by namespace URI, each wrapped in a MetadataProperty that carries a
 * matching descriptor when one exists. Add, RemoveByUri and Clear record entries in a CommentLog,
 * and HasChanges reports true when any package has pending changes or the log holds messages.
 * Commit stores every package and resets the log, marking the current state as unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class XmpPackageCollection : IEnumerable<XmpPackage>, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Dictionary<string, MetadataProperty> packages;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CommentLog log;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IDictionary<string, PropertyDescriptor> descriptors;

	public XmpPackageCollection(IDictionary<string, PropertyDescriptor> descriptors)
	{
		packages = new Dictionary<string, MetadataProperty>();
		log = new CommentLog();
		this.descriptors = descriptors;
	}

	public int GetCount()
	{
		return packages.Count;
	}

	/// <summary>
	/// Sums the Dictionary sizes of all packages; two packages with 3 and 5 entries give 8.
	/// </summary>
	internal int GetTotalItemCount()
	{
		int num = 0;
		foreach (MetadataProperty value in packages.Values)
		{
			num += ToPackage(value).Dictionary.Count;
		}
		return num;
	}

	/// <summary>
	/// A repeated namespace URI throws, and only a non-empty package is logged; a package with zero
	/// items is added without a log entry.
	/// </summary>
	public void Add(XmpPackage package)
	{
		Guard.ThrowIfNull(package, "package");
		if (packages.ContainsKey(package.NamespaceUri))
		{
			throw new GalnoRasMetadataException("A package with the same Namespace URI has already been added");
		}
		if (package.Count > 0)
		{
			log.LogComment(package.NamespaceUri, "Add");
		}
		if (log.IsEnabled())
		{
			package.CommitStore();
		}
		packages.Add(package.NamespaceUri, CreateProperty(package.NamespaceUri, new PropertyValue(package)));
	}

	/// <summary>
	/// Removes only when the stored package for that URI equals the given one; otherwise nothing
	/// changes and nothing is logged.
	/// </summary>
	public void Remove(XmpPackage package)
	{
		Guard.ThrowIfNull(package, "package");
		if (packages.ContainsKey(package.NamespaceUri) && package.Equals(ToPackage(packages[package.NamespaceUri])))
		{
			RemoveByUri(package.NamespaceUri);
		}
	}

	public XmpPackage[] ToArray()
	{
		XmpPackage[] array = new XmpPackage[packages.Count];
		int num = 0;
		foreach (MetadataProperty value in packages.Values)
		{
			array[num] = ToPackage(value);
			num++;
		}
		return array;
	}

	/// <summary>
	/// Returns null rather than throwing when the URI is absent.
	/// </summary>
	public XmpPackage Get(string namespaceUri)
	{
		if (packages.ContainsKey(namespaceUri))
		{
			return ToPackage(packages[namespaceUri]);
		}
		return null;
	}

	public void Clear()
	{
		// Clear is logged with a null URI even when the collection is already empty.
		log.LogComment(null, "Clear");
		packages.Clear();
	}

	IEnumerator<XmpPackage> IEnumerable<XmpPackage>.GetEnumerator()
	{
		foreach (MetadataProperty value in packages.Values)
		{
			yield return ToPackage(value);
		}
	}

	public IEnumerator GetEnumerator()
	{
		return ((IEnumerable<XmpPackage>)this).GetEnumerator();
	}

	/// <summary>
	/// An existing URI is overwritten without a log entry; an unknown URI goes through Add with its
	/// duplicate check and logging.
	/// </summary>
	internal void Replace(XmpPackage package)
	{
		Guard.ThrowIfNull(package, "package");
		if (packages.ContainsKey(package.NamespaceUri))
		{
			packages[package.NamespaceUri] = CreateProperty(package.NamespaceUri, new PropertyValue(package));
			if (log.IsEnabled())
			{
				package.CommitStore();
			}
		}
		else
		{
			Add(package);
		}
	}

	internal void RemoveByUri(string namespaceUri)
	{
		if (packages.ContainsKey(namespaceUri))
		{
			packages.Remove(namespaceUri);
			log.LogComment(namespaceUri, "Remove");
		}
	}

	internal void Commit()
	{
		foreach (MetadataProperty value in packages.Values)
		{
			ToPackage(value).CommitStore();
		}
		log.Reset();
	}

	internal bool HasChanges()
	{
		foreach (MetadataProperty value in packages.Values)
		{
			if (ToPackage(value).HasPendingChanges())
			{
				return true;
			}
		}
		return log.HasMessages();
	}

	internal IDictionary<string, MetadataProperty> GetPackagesByUri()
	{
		return packages;
	}

	private XmpPackage ToPackage(MetadataProperty property)
	{
		return property.Value.ToClass<XmpPackage>();
	}

	private MetadataProperty CreateProperty(string name, PropertyValue value)
	{
		if (descriptors != null && descriptors.ContainsKey(name))
		{
			return new MetadataProperty(name, value, descriptors[name]);
		}
		return new MetadataProperty(name, value);
	}
}
