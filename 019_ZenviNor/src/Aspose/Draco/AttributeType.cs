namespace Aspose.Draco
{
	/// <summary>
	/// Possible types of attribute value types.
	/// </summary>	
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum AttributeType
	{
		/// <summary>
		/// Invalid type.
		/// </summary>
		Invalid = -1,
		/// <summary>
		/// Spatial coordinates.
		/// </summary>
		Position = 0,
		/// <summary>
		/// Normal vector.
		/// </summary>
		Normal,
		/// <summary>
		/// Color value.
		/// </summary>
		Color,
		/// <summary>
		/// Texture coordinates.
		/// </summary>
		TexCoord,
		/// <summary>
		/// Generic attribute.
		/// </summary>
		Generic,
		/// <summary>
		/// Marks the end of the list of standard attribute types.
		/// </summary>
		NamedAttributesCount
	}
}
