using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
	/// <summary>
	/// Written as key, length, version, section name, optional class ID, item count and items. A
	/// two-byte trailer follows when the first List item has an odd type count.
	/// </summary>
	public class AnimatedDataSectionStructure : OSTypeStructure
	{
		public const int StructureKey = 1097745523;
        public override int Key
        {
			get
			{
				return AnimatedDataSectionStructure.StructureKey;
			}
		}

		/// <summary>
		/// Must match what SaveData writes byte for byte. Example: a 3-char name, an 8-byte class
		/// ID and no items give 4+4+4+10+8+4 = 34.
		/// </summary>
		public override int Length {
			get {
				int length = 4; //<key:4 bytes>
				length += 4; //<count: 4 bytes>
				// This is the version field. The next line adds the name's 4-byte prefix plus two
				// bytes per char.
				length += 4; //<classID length: 4 bytes> //<classID body:N bytes>
				length += 4 + (this.classIDString.Length) * 2;
				length += (this.classIDEmpty == null) ? 0 : this.classIDEmpty.Length;
				length += 4; //<items count>

				if (this.Items != null) {
					foreach (OSTypeStructure s in this.Items) {
						length += s.Length;
						var strn = s.KeyName.ClassName;
					}
				}
				// Should add 2 bytes if has List with types.Length (odd number)
				if (AnimatedDataSectionStructure.HasOddListStructure(this.Items)) {
					// Reading Length creates the trailer if it is missing, so a later SaveData
					// writes the same two bytes that were counted here.
					this.additionalBytes = this.additionalBytes != null ? this.additionalBytes : new byte[2];
					length += (this.additionalBytes != null) ? this.additionalBytes.Length : 0;
				}

				return length;
			}
		}

		/// <summary>
		/// Gets or sets the classID length.
		/// </summary>
		int classIDLength;
		/// <summary>
		/// Gets or sets the classID string.
		/// </summary>
		string classIDString;
		/// <summary>
		/// Gets or sets the classID empty value.
		/// </summary>
		ClassID classIDEmpty;
		/// <summary>
		/// Gets or sets array of data structures.
		/// </summary>
		OSTypeStructure[] items;
		/// <summary>
		/// Gets or sets additional bytes.
		/// </summary>
		byte[] additionalBytes;

		internal AnimatedDataSectionStructure(ClassID classID) : base(classID) { }

		internal AnimatedDataSectionStructure()
			: this(ClassID.CreateDefault())
        {
			this.SetVersion(16);

			// id string: "0000 0001 0000" (\0\0\0\1\0\0);
			this.SetSectionName(TextEncodingHolder2.GetUnicodeString(new byte[] { 0, 0, 0, 1, 0, 0 }));
			this.SetClassId(new ClassID("0000"));
			Items = new OSTypeStructure[0];
		}

		/// <summary>
		/// Gets the classID length.
		/// </summary>
		internal int GetVersion() {
			return this.classIDLength;
		}

		/// <summary>
		/// Sets the classID length.
		/// </summary>
		internal void SetVersion(int value) {
			this.classIDLength = value;
		}

		/// <summary>
		/// Gets the classID string.
		/// </summary>
		internal string GetSectionName() {
			return this.classIDString;
		}

		/// <summary>
		/// Sets the classID string.
		/// </summary>
		internal void SetSectionName(string value) {
			this.classIDString = value;
		}

		/// <summary>
		/// Gets the classID empty value.
		/// </summary>
		internal ClassID GetClassId() {
			return this.classIDEmpty;
		}

		/// <summary>
		/// Sets the classID empty value.
		/// </summary>
		internal void SetClassId(ClassID value) {
			this.classIDEmpty = value;
		}

		/// <summary>
		/// Gets or sets array of data structures.
		/// </summary>
		public OSTypeStructure[] Items {
			get { return this.items; }
			internal set { this.items = value; }
		}

		/// <summary>
		/// Gets additional bytes.
		/// </summary>
		internal byte[] GetTrailer() {
			return this.additionalBytes;
		}

		/// <summary>
		/// Sets additional bytes.
		/// </summary>
		internal void SetTrailer(byte[] value) {
			this.additionalBytes = value;
		}

		protected override void SaveData(StreamContainer streamContainer) {
			streamContainer.Write(ByteReader.GetBytes(this.Key));
			// The stored length excludes the key and this length field, hence minus 8: 34 becomes
			// 26.
			streamContainer.Write(ByteReader.GetBytes(this.Length - 8)); //<length: 4 bytes>
			streamContainer.Write(ByteReader.GetBytes(this.GetVersion()));
			TextEncodingHolder2.WriteUnicodeString(streamContainer, this.GetSectionName());
			if (this.GetClassId() != null) {
				this.GetClassId().Save(streamContainer);
			}
			
			// items
			if (this.Items != null) {
				streamContainer.Write(ByteReader.GetBytes(Items.Length));
				foreach (OSTypeStructure s in this.Items)
				{
					s.Save(streamContainer);
				}
				if (AnimatedDataSectionStructure.HasOddListStructure(this.Items)) {
					this.additionalBytes = this.additionalBytes != null ? this.additionalBytes : new byte[2];
					//Should add 2 bytes if has List with types.Length (odd number)
					streamContainer.Write(this.additionalBytes);
				}
			} else {
				// Null items still write a zero count, matching the 4 bytes Length always counts.
				streamContainer.Write(ByteReader.GetBytes(0));
			}
		}

		/// <summary>
		/// Only the first item named List is checked. A null sequence, or one with no List, gives
		/// false.
		/// </summary>
		internal static bool HasOddListStructure(IEnumerable<OSTypeStructure> animDataStructList) {
			if (animDataStructList != null) {
				ListStructure currList = null;
				foreach (OSTypeStructure s in animDataStructList) {
					if (s.KeyName.ClassName == "List") {
						currList = s as ListStructure;
						break;
					}
				}

				if (currList != null && (currList.Types.Length % 2) == 1) {
					return true;
				}
			}
			return false;
		}
	}
}
