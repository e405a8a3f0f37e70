/*
 * Describes one author-mesh material: a flag word whose bit 0 and bit 1 appear as HasDiffuseColors
 * and HasSpecularColors, a texture layer count, per-layer texture coordinate dimensions and a
 * shading id. Read and Write move these fields in one fixed order, so the two methods must change
 * together.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[ComVisible(false)]
	public class U3dAuthorMaterial
	{
		/// <summary>
		/// Bit flags, where value 1 marks diffuse colors and value 2 marks specular colors. Any
		/// other bits are kept exactly as read.
		/// </summary>
		private uint materialAttributes;
		private uint numTextureLayers;
		private uint originalShadingId;
		/// <summary>
		/// Has eight slots, one per texture layer. Read and Write touch only the first
		/// NumTextureLayers entries.
		/// </summary>
		public uint[] TexCoordDimensions;
		/// <summary>
		/// Not part of the field sequence handled by Read and Write.
		/// </summary>
		public bool HasNormals;
		public U3dAuthorMaterial()
		{
			TexCoordDimensions = new uint[8];
		}
		
		public uint MaterialAttributes
		{
			get
			{
				return materialAttributes;
			}
			set
			{
				materialAttributes = value;
			}
		}
		
		public uint NumTextureLayers
		{
			get
			{
				return numTextureLayers;
			}
			set
			{
				numTextureLayers = value;
			}
		}
		
		public uint OriginalShadingID
		{
			get
			{
				return originalShadingId;
			}
			set
			{
				originalShadingId = value;
			}
		}
		
		public bool HasDiffuseColors
		{
			get
			{
				return (1u & materialAttributes) != 0;
			}
			set
			{
				if (value)
				{
					materialAttributes = materialAttributes | 1u;
				}
				else
				{
					// Clearing uses the complement mask so the other bits survive: attributes 3
					// becomes 3 & ~1 = 2, which keeps the specular flag.
					materialAttributes = materialAttributes & (~1u);
				}
			}
		}
		
		public bool HasSpecularColors
		{
			get
			{
				return (2u & materialAttributes) != 0;
			}
			set
			{
				if (value)
				{
					materialAttributes = materialAttributes | 2u;
				}
				else
				{
					materialAttributes = materialAttributes & (~2u);
				}
			}
		}
		internal void Read(ArithmeticBitReader reader)
		{
			// Stream order is the attribute word, the layer count, one dimension per layer, then
			// the shading id. This must match Write.
			reader.ReadUInt32(out materialAttributes);
			reader.ReadUInt32(out numTextureLayers);
			for (int layer = 0; layer < numTextureLayers; layer++)
			{
				uint textureLayer;
				reader.ReadUInt32(out textureLayer);
				TexCoordDimensions[layer] = textureLayer;
			}
			reader.ReadUInt32(out originalShadingId);
		}
		internal void Write(RangeEncoder writer)
		{
			writer.WriteUInt32(materialAttributes);
			writer.WriteUInt32(numTextureLayers);
			for (int layer = 0; layer < numTextureLayers; layer++)
			{
				writer.WriteUInt32(TexCoordDimensions[layer]);
			}
			writer.WriteUInt32(originalShadingId);
		}
	}
}
