using System;
using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
	/// <summary>
	/// Typed kind of metadata package which represents a custom property collection for Windows Media Video formats.
	/// 
	/// Header Object can contain metadata descriptors which may repeat in case of different metadata values 
	/// are connected to different streams (metadata and stream numbers). This collection wraps those 
	/// values as <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraMetadataDescriptor" /> objects so a descriptor can be obtained via 
	/// its name only.
	/// </summary>
	[ComVisible(false)]
	public class TelraraMetadataDescriptorCollection : CustomPackage
	{
		/// <summary>
		/// Keys use ordinal comparison, so names that differ only in case stay separate entries.
		/// </summary>
		internal TelraraMetadataDescriptorCollection(TelraraBaseDescriptor[] descriptors)
			: base(MetadataType.Telrara, StringComparer.Ordinal)
		{
			foreach (TelraraBaseDescriptor item in descriptors)
			{
				// Insertion goes through the indexer, so a repeated Name replaces the earlier
				// descriptor instead of throwing.
				Add(item);
			}
		}

		internal TelraraBaseDescriptor[] ToDescriptorArray()
		{
			TelraraBaseDescriptor[] array = new TelraraBaseDescriptor[base.Count];
			int num = 0;
			foreach (MetadataProperty value2 in GetPropertyDictionary().Values)
			{
				// Add stores only TelraraBaseDescriptor values, and this cast relies on that.
				array[num] = (TelraraBaseDescriptor)(object)value2;
				num++;
			}
			return array;
		}

		private void Add(TelraraBaseDescriptor descriptor)
		{
			GetPropertyDictionary()[descriptor.Name] = descriptor;
		}
	}
}
