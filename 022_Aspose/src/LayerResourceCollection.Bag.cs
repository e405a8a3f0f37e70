using System;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed partial class LayerResourceCollection : ICloneable
{
	#region --- Fields, properties ---
	private PsdImage2 shapeType;

	/// <summary>
	/// A layer resources collection.
	/// </summary>
	private LayerResource[] resources;

	#endregion
	internal LayerResourceCollection(PsdImage2 shapeType)
	{
		this.shapeType = shapeType;
		// Starts with an empty array rather than null.
		xsl(new LayerResource[0]);
	}

	#region ICloneable Members

	/// <summary>
	/// Clone this object
	/// </summary>
	public object Clone()
	{
		// Shallow copy: the clone shares the same resources array and shapeType.
		return MemberwiseClone();
	}
	#endregion
}
