/*
 * Abstract base for XMP metadata containers. Subclasses decide how string, array and complex
 * properties are stored and how qualified complex types are created. This class joins a prefix and
 * a local name into "prefix:localName" and passes commit and pending-change checks down to child
 * packages.
 */
using GalnoRas.Metadata.Common;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public abstract class XmpMetadataContainer : CustomPackage, IXmpType
	{
		internal abstract void SetStringProperty(string p0, string p1, string p2, string p3);

		internal abstract void SetArrayProperty(string p0, string p1, string p2, XmpArray p3);

		internal abstract void SetComplexProperty(string p0, string p1, string p2, XmpComplexType p3);

		internal abstract XmpComplexType CreateQualifiedComplexType(string p0, string p1);

		internal string FormatQualifiedName(string prefix, string localName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", new object[2] { prefix, localName });
		}

		/// <summary>
		/// The container's own store is committed first, then each child package returned by
		/// ChildPackages.
		/// </summary>
		internal override void CommitStore()
		{
			base.CommitStore();
			foreach (MetadataPackage package in ChildPackages())
			{
				package.CommitStore();
			}
		}

		internal override bool HasPendingChanges()
		{
			// This short-circuits, returning true on the first pending change in the container
			// itself or in any child.
			if (base.HasPendingChanges())
			{
				return true;
			}
			foreach (MetadataPackage package in ChildPackages())
			{
				if (package.HasPendingChanges())
				{
					return true;
				}
			}
			return false;
		}

		internal void RefreshValues(PropertyValue propertyValue)
		{
			// The loop below runs only when IsStoreReadOnly() returns true. It then commits each
			// package the value exposes, skipping null entries.
			if (!IsStoreReadOnly())
			{
				return;
			}
			foreach (MetadataPackage package in propertyValue.ToMetadataPackages())
			{
				package?.CommitStore();
			}
		}

		public abstract string GetXmpRepresentation();
	}
}
