/// <summary>
/// Holds the settings of a placed layer as get and set method pairs: flags, a Guid, page number and
/// total pages, a depth index, the placed type, a transform array, an origin, object type
/// structures, a name and a class id. No setter checks or links fields, so keeping related values
/// consistent, such as page number against total pages, is left to callers.
/// </summary>
internal sealed class PlacedLayerInfo
{
	private int flags;
	private System.Guid uniqueId;
	private int pageNumber;
	private int totalPages;
	private int depthIndex;
	private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedLayerType placedType;
	private double[] transform;
	private int originX;
	private int originY;
	private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] objectTypes;
	private string name;
	private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classId;

	public PlacedLayerInfo()
	{
	}

	internal int Flags()
	{
		return flags;
	}

	internal void Flags(int value)
	{
		flags = value;
	}

	internal System.Guid UniqueId()
	{
		return uniqueId;
	}

	internal void UniqueId(System.Guid value)
	{
		uniqueId = value;
	}

	internal int PageNumber()
	{
		return pageNumber;
	}

	internal void PageNumber(int value)
	{
		pageNumber = value;
	}

	internal int TotalPages()
	{
		return totalPages;
	}

	internal void TotalPages(int value)
	{
		totalPages = value;
	}

	internal int DepthIndex()
	{
		return depthIndex;
	}

	internal void DepthIndex(int value)
	{
		depthIndex = value;
	}

	internal Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedLayerType PlacedType()
	{
		return placedType;
	}

	internal void PlacedType(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedLayerType value)
	{
		placedType = value;
	}

	internal double[] Transform()
	{
		return transform;
	}

	/// <summary>
	/// Stores the array reference it is given, so later changes to that array show through
	/// Transform().
	/// </summary>
	internal void Transform(double[] value)
	{
		transform = value;
	}

	internal int OriginX()
	{
		return originX;
	}

	internal void OriginX(int value)
	{
		originX = value;
	}

	internal int OriginY()
	{
		return originY;
	}

	internal void OriginY(int value)
	{
		originY = value;
	}

	internal Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] ObjectTypes()
	{
		return objectTypes;
	}

	/// <summary>
	/// Keeps the passed array itself, as Transform does, so the caller and this object share it.
	/// </summary>
	internal void ObjectTypes(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] value)
	{
		objectTypes = value;
	}

	internal string Name()
	{
		return name;
	}

	internal void Name(string value)
	{
		name = value;
	}

	internal Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID ClassId()
	{
		return classId;
	}

	internal void ClassId(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID value)
	{
		classId = value;
	}
}
