namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPixelTexture.cs
	/// Title: The IfcPixelTexture defines the texture as a sequence of IfcBinary values that define individual pixel colour rasters, with the pixels occurring from left to right and bottom to top.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPixelTexture : IfcSurfaceTexture
	{
		private IfcInteger width;
		/// <summary>
		/// Title: Width 
		/// Description:  Width of the texture in pixels.
		/// </summary>
		[IfcAttribute]
		public IfcInteger Width
		{
			get
			{
				return width;
			} 

			set
			{
				width = value;
			} 
		}

		private IfcInteger height;
		/// <summary>
		/// Title: Height 
		/// Description:  Height of the texture in pixels.
		/// </summary>
		[IfcAttribute]
		public IfcInteger Height
		{
			get
			{
				return height;
			} 

			set
			{
				height = value;
			} 
		}

		private IfcInteger colourComponents;
		/// <summary>
		/// Title: ColourComponents 
		/// Description:  Number of bytes per pixel. This is set to one for monochromatic pixel colours, and set to three for R, G, B components that form the colour of each pixel.
		/// </summary>
		[IfcAttribute]
		public IfcInteger ColourComponents
		{
			get
			{
				return colourComponents;
			} 

			set
			{
				colourComponents = value;
			} 
		}

		private IfcCollection<IfcBinary> pixel;
		/// <summary>
		/// Title: Pixel 
		/// Description: Pixel colour raster. The colour is defined as a sequence of bytes with the length of the sequence defined by the entity attribute ColorComponents. The left bottom pixel is stored first in the sequence, followed by the pixel to the right on the same row. The sequence is continued along the top row, with the last pixel being at the right upper corner.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcBinary))]
		public IfcCollection<IfcBinary> Pixel
		{
			get
			{
				return pixel;
			} 

			set
			{
				pixel = value;
			} 
		}
	} 
}
