/*
 * Holds one XMP packet as header and trailer processing instructions, an optional meta wrapper, an
 * RDF body element and a collection of schema packages. The setters log their changes through the
 * base package. CommitStore and HasPendingChanges reach the meta and the collection as well as the
 * base. GetXmpRepresentation nests the packages into the body and the body into the meta, then
 * places the header and trailer around the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public class XmpPacketWrapper : MetadataPackage, IXmpType
	{
		private XmpSchemes xmpSchemes;

		private XmpMeta xmpMeta;

		private XmpHeaderPI xmpHeaderPI;

		private XmpTrailerPI xmpTrailerPI;

		private RdfNamespaceElement bodyElement;

		private XmpPackageCollection packageCollection;

		/// <summary>
		/// The header and trailer go through their setters and are logged, while xmpMeta is written
		/// straight to the field, skipping the Meta setter's logging and commit.
		/// </summary>
		public XmpPacketWrapper(XmpHeaderPI header, XmpTrailerPI trailer, XmpMeta xmpMeta)
			: base(MetadataType.Xmp)
		{
			HeaderPI = header;
			TrailerPI = trailer;
			this.xmpMeta = xmpMeta;
			SetBody(new RdfNamespaceElement());
			SetPackageCollection(new XmpPackageCollection(GetDescriptors()));
		}

		public XmpHeaderPI HeaderPI
		{
			get
			{
				return xmpHeaderPI;
			}
			set
			{
				xmpHeaderPI = value;
				LogAddOrUpdate("HeaderPI");
			}
		}

		public XmpMeta Meta
		{
			get
			{
				return xmpMeta;
			}
			set
			{
				xmpMeta = value;
				LogAddOrUpdate("XmpMeta");
				// A new meta is committed at once only when it is non-null and IsStoreReadOnly
				// reports true.
				if (xmpMeta != null)
				{
					if (IsStoreReadOnly())
					{
						xmpMeta.CommitStore();
					}
				}
			}
		}

		public XmpTrailerPI TrailerPI
		{
			get
			{
				return xmpTrailerPI;
			}
			set
			{
				xmpTrailerPI = value;
				LogAddOrUpdate("TrailerPI");
			}
		}

		public XmpPackage[] Packages => GetPackageCollection().ToArray();

		public int PackageCount => GetPackageCollection().GetCount();

		public XmpSchemes Schemes
		{
			get
			{
				// Built once, on first read, from the current package collection, and cached after
				// that.
				if (xmpSchemes == null)
				{
					xmpSchemes = new XmpSchemes(GetPackageCollection());
				}
				return xmpSchemes;
			}
		}

		internal override IDictionary<string, MetadataProperty> Dictionary
		{
			get { return GetPackageCollection().GetPackagesByUri(); }
		}

		internal RdfNamespaceElement GetBody()
		{
			return bodyElement;
		}

		internal void SetBody(RdfNamespaceElement body)
		{
			bodyElement = body;
		}

		internal int GetPackageCount()
		{
			// Counts with GetTotalItemCount, which differs from the count behind the public
			// PackageCount, which uses GetCount.
			return GetPackageCollection().GetTotalItemCount();
		}

		private XmpPackageCollection GetPackageCollection()
		{
			return packageCollection;
		}

		private void SetPackageCollection(XmpPackageCollection packages)
		{
			packageCollection = packages;
		}

		public void AddPackage(XmpPackage package)
		{
			GetPackageCollection().Add(package);
		}

		public XmpPackage GetPackage(string namespaceUri)
		{
			// An empty URI is rejected the same way as null, with ArgumentNullException.
			if (string.IsNullOrEmpty(namespaceUri))
			{
				throw new ArgumentNullException("namespaceUri");
			}
			return GetPackageCollection().Get(namespaceUri);
		}

		public bool ContainsPackage(string namespaceUri)
		{
			if (string.IsNullOrEmpty(namespaceUri))
			{
				throw new ArgumentNullException("namespaceUri");
			}
			return GetPackage(namespaceUri) != null;
		}

		public void RemovePackage(XmpPackage package)
		{
			GetPackageCollection().Remove(package);
		}

		public void ClearPackages()
		{
			GetPackageCollection().Clear();
		}

		public string GetXmpRepresentation()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (HeaderPI != null)
			{
				stringBuilder.Append(HeaderPI.GetXmpRepresentation());
			}
			// The meta text and the combined text are both used as composite format strings. The
			// meta's {0} takes the body, and the combined text's {0} later takes the package
			// descriptions at AppendFormat, so any other literal brace must be doubled.
			string text = GetBody().GetXmpRepresentation();
			if (Meta != null)
			{
				text = string.Format(CultureInfo.InvariantCulture, Meta.GetXmpRepresentation(), text);
			}
			StringBuilder stringBuilder2 = new StringBuilder();
			foreach (XmpPackage item in GetPackageCollection())
			{
				// Each package becomes an rdf:Description with an empty rdf:about, its properties
				// text as attributes and its own XMP as the content.
				stringBuilder2.AppendFormat("<{0} {1}=\"\" {2}>", "rdf:Description", "rdf:about", item.GetPropertiesText());
				stringBuilder2.Append(item.GetXmpRepresentation());
				stringBuilder2.AppendFormat("</{0}>", "rdf:Description");
			}
			stringBuilder.AppendFormat(text, stringBuilder2);
			if (TrailerPI != null)
			{
				stringBuilder.Append(TrailerPI.GetXmpRepresentation());
			}
			return stringBuilder.ToString();
		}

		internal override void CommitStore()
		{
			base.CommitStore();
			if (Meta != null)
			{
				Meta.CommitStore();
			}
			GetPackageCollection().Commit();
		}

		internal override bool HasPendingChanges()
		{
			// Reports changes when the base, the meta or the package collection has any, and the
			// checks stop at the first that does.
			if (!base.HasPendingChanges())
			{
				if (Meta != null && Meta.HasPendingChanges())
				{
					return true;
				}
				return GetPackageCollection().HasChanges();
			}
			return true;
		}

		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			yield return new PropertyDescriptor("http://ns.adobe.com/xap/1.0/rights/", MetadataPropertyType.Metadata, PropertyAccessLevels.Remove, new PropertyTag[] { Tags.Legal.Copyright });
		}
	}
}
