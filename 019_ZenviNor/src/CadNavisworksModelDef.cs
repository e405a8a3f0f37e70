using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Class representing the <c>AcDbNavisworksModelDef</c> SubClassMarker.
/// </summary>
internal sealed class CadNavisworksModelDef : CadBaseObject
{
	private bool dirty;

	private bool enabled;

	private string modelDefName;

	private bool locked;

	private Cad3DPoint minPoint;

	private Cad3DPoint maxPoint;

	/// <summary>
	/// Both corner points start as fresh points so they are never null.
	/// </summary>
	public CadNavisworksModelDef()
	{
		fokl(CadConsts.CadObjectTypeName.ACDBNAVISWORKSMODELDEF);
		MinPoint = new Cad3DPoint();
		MaxPoint = new Cad3DPoint();
	}

	/// <summary>
	/// Gets or sets path to NMS file that contains model definition.
	/// </summary>
	[CadString(CadEntityAttribute.Cad001, CadConsts.CadParameterType.MustHave, "AcDbNavisworksModelDef")]
	public string ModelDefName
	{
		get
		{
			return modelDefName;
		}
		set
		{
			modelDefName = value;
		}
	}

	/// <summary>
	/// The visibility state of the attached Navisworks product.
	/// If true, the Navisworks object is set to be visible and the user
	/// sees both AutoCAD objects and Navisworks objects in the drawing.
	/// If false, the Navisworks object is set to be invisible and the user
	/// sees only AutoCAD objects in the drawing.
	/// </summary>
	public bool IsEnabled()
	{
		return enabled;
	}

	/// <summary>
	/// The visibility state of the attached Navisworks product.
	/// If true, the Navisworks object is set to be visible and the user
	/// sees both AutoCAD objects and Navisworks objects in the drawing.
	/// If false, the Navisworks object is set to be invisible and the user
	/// sees only AutoCAD objects in the drawing.
	/// </summary>
	public void SetEnabled(bool value)
	{
		enabled = value;
		// Only the enabled setter marks the object dirty.
		dirty = true;
	}

	internal bool IsDirty()
	{
		return dirty;
	}

	/// <summary>
	/// Reloading value.
	/// If true, force-reload the NWD file when the host document is opened (0 or 1)
	/// </summary>
	public bool IsLocked()
	{
		return locked;
	}

	/// <summary>
	/// Reloading value.
	/// If true, force-reload the NWD file when the host document is opened (0 or 1)
	/// </summary>
	public void SetLocked(bool value)
	{
		locked = value;
	}

	/// <summary>
	/// Gets or sets 3D point representing location (long, lat, alt) of model (already in UTM coordinates with the model origin applied)
	/// </summary>
	[Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadConsts.CadParameterType.MustHave, "AcDbNavisworksModelDef", false)]
	public Cad3DPoint MinPoint
	{
		get
		{
			return minPoint;
		}
		set
		{
			minPoint = value;
		}
	}

	/// <summary>
	/// Gets or sets 3D point representing size (displacement) of the model, already in UTM coordinates
	/// </summary>
	[Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadConsts.CadParameterType.MustHave, "AcDbNavisworksModelDef", false)]
	public Cad3DPoint MaxPoint
	{
		get
		{
			return maxPoint;
		}
		set
		{
			maxPoint = value;
		}
	}

	/// <inheritdoc/>
	internal override void Accept(ICadEntityVisitor visitor)
	{
		// The visitor must be a CadObjectVisitor2, or the cast throws.
		CadObjectVisitor2 objectVisitor = (CadObjectVisitor2)visitor;
		objectVisitor.VisitCadAcDbGeoPositionMarker(this);
	}
}
