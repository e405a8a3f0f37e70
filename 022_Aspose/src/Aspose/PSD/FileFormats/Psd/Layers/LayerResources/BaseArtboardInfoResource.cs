using System.Collections.Generic;
using System.Linq;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
	public abstract class BaseArtboardInfoResource: LayerResource 
	{
		internal List<OSTypeStructure> structures;
		private int descriptorVersion;
		private string classIDString;
		private ClassID classIDEmpty;

		/// <summary>
		/// The getter returns a copy, and the setter copies the array, so later edits on either
		/// side leave the stored list alone. Setting null throws.
		/// </summary>
		public OSTypeStructure[] Items {
			get {return this.structures.ToArray(); }
			set { this.structures = new List<OSTypeStructure>(value);}
		}

		/// <summary>
		/// The class ID must be set first, because the constructor leaves it null. Example: 4 +
		/// (4+2*3) + 8 + 4 + 17 = 43, rounded up to 44.
		/// </summary>
		public override int Length {
			get {
				int length = 4; //<descriptor version: 4 bytes>
				length +=  4 + (this.classIDString.Length) * 2;//<classID length: 4 bytes>
				length += this.classIDEmpty.Length; //<classID body:N bytes>
				
				length += 4;//artboardDataLength
				if(this.structures != null) {
					foreach (var d in this.structures)
					{
						if(d != null)
						{
							length += d.Length; //<artboard Data structure Length>
						}
					}
				}
				
				//need to pad this value with zero bytes so that the total length is a multiple of 4
				length = BlockLengthHelper.AlignToFour(length);
				
				return length;
			}
		}

		/// <summary>
		/// Gets Descriptor Version.
		/// </summary>
		internal int GetInfoVersion() {
			return this.descriptorVersion;
		}

		/// <summary>
		/// Sets Descriptor Version.
		/// </summary>
		internal void SetInfoVersion(int value) {
			this.descriptorVersion = value;
		}

		/// <summary>
		/// Gets classID string.
		/// </summary>
		internal string GetInfoName() {
			return this.classIDString;
		}

		/// <summary>
		/// Sets classID string.
		/// </summary>
		internal void SetInfoName(string value) {
			this.classIDString = value;
		}

		/// <summary>
		/// Gets the class ID.
		/// </summary>
		internal ClassID GetInfoClassId() {
			return this.classIDEmpty;
		}

		/// <summary>
		/// Sets the class ID.
		/// </summary>
		internal void SetInfoClassId(ClassID value) {
			this.classIDEmpty = value;
		}

		internal BaseArtboardInfoResource(int key) : base(key, 6) {
			//Create new empty list;
			this.structures = new List<OSTypeStructure>();
			this.SetInfoName(TextEncodingHolder2.GetUnicodeString(new byte[] { 0, 0, 0, 1, 0, 0 }));
		}
		 
		public override void Save(StreamContainer streamContainer, int psdVersion)
		{
			this.SaveResourceHeader(streamContainer);
			// Padding counts from here, after the resource header, so the written size matches the
			// aligned Length.
			var startPosition = streamContainer.Position;

			streamContainer.Write(ByteReader.GetBytes(this.GetInfoVersion()));		
			TextEncodingHolder2.WriteUnicodeString(streamContainer, this.GetInfoName());
			this.GetInfoClassId().Save(streamContainer);
			
			streamContainer.Write(ByteReader.GetBytes(this.structures.Count));
			
			foreach (var d in this.structures)
			{
				d.Save(streamContainer);
			}

			// Writes zero bytes until the data since startPosition is a multiple of four.
			BlockLengthHelper.PadToFour(streamContainer, startPosition);
		}
	}
}
