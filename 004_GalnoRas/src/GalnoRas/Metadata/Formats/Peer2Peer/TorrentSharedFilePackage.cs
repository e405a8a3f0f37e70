/*
 * Holds one shared file entry of a torrent. The internal constructor sets its name and length
 * once, storing them under TorrentKeys entries from which the read-only getters fetch them.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Peer2Peer
{
	[ComVisible(false)]
	public class TorrentSharedFilePackage : CustomPackage
	{
		internal TorrentSharedFilePackage(string name, long length)
			: base(MetadataType.Torrent)
		{
			SetName(name);
			SetLength(length);
		}

		public string Name
		{
			get
			{
				string result = GetValue(TorrentKeys.Name.actd()).ToClass<string>();
				return result;
			}
		}

		private void SetName(string value)
		{
			SetValue(TorrentKeys.Name.actd(), value);
		}

		public long Length
		{
			get
			{
				// A missing length reads as 0.
				long result = GetValue(TorrentKeys.Length.actd()).ToStruct<long>(0L);
				return result;
			}
		}

		private void SetLength(long value)
		{
			SetValue(TorrentKeys.Length.actd(), value);
		}

		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			// Only Length gets a descriptor, tagged as a measure; Name has none here.
			yield return new PropertyDescriptor(TorrentKeys.Length.actd(), new PropertyTag[1] { Tags.PropertyType.Measure });
		}
	}
}
