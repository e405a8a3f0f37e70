/*
 * Render-global CAD entity holding nine attribute entries (integer, boolean and string). It offers
 * plain getters and setters and hands itself to visitors through VisitEntity34. The constructor
 * fixes the object type and gives every attribute a fresh entry tagged with its group code, so
 * getters on a new instance return non-null entries.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
sealed partial class CadRenderSettings2 : CadEntity8
{
	// Constructors
	public CadRenderSettings2()
	{
		// Integer attributes are tagged Cad090, boolean ones Cad290 and the style string Cad001,
		// so several entries share the same tag.
		SetObjectType(CadObjectTypeName.RENDERGLOBAL);
		layerAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		lineTypeAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		colorAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		thicknessAttribute = new CadBoolEntry(CadEntityAttribute.Cad290);
		styleAttribute = new CadStringEntry(CadEntityAttribute.Cad001);
		plotStyleAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		materialAttribute = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		scaleAttribute = new CadBoolEntry(CadEntityAttribute.Cad290);
		transparencyAttribute = new CadBoolEntry(CadEntityAttribute.Cad290);
	}

	// Instance Methods
	public CadInt32EntityProperty GetLayerAttribute()
	{
		return this.layerAttribute;
	}

	/// <summary>
	/// Each setter stores the given entry without checks, so a null entry or one with another tag
	/// is kept as given.
	/// </summary>
	public void SetLayerAttribute(CadInt32EntityProperty value)
	{
		this.layerAttribute = value;
	}

	public CadInt32EntityProperty GetLineTypeAttribute()
	{
		return this.lineTypeAttribute;
	}

	public void SetLineTypeAttribute(CadInt32EntityProperty value)
	{
		this.lineTypeAttribute = value;
	}

	public CadInt32EntityProperty GetColorAttribute()
	{
		return this.colorAttribute;
	}

	public void SetColorAttribute(CadInt32EntityProperty value)
	{
		this.colorAttribute = value;
	}

	public CadBoolEntry GetThicknessAttribute()
	{
		return this.thicknessAttribute;
	}

	public void SetThicknessAttribute(CadBoolEntry value)
	{
		this.thicknessAttribute = value;
	}

	public CadStringEntry GetStyleAttribute()
	{
		return this.styleAttribute;
	}

	public void SetStyleAttribute(CadStringEntry value)
	{
		this.styleAttribute = value;
	}

	public CadInt32EntityProperty GetPlotStyleAttribute()
	{
		return this.plotStyleAttribute;
	}

	public void SetPlotStyleAttribute(CadInt32EntityProperty value)
	{
		this.plotStyleAttribute = value;
	}

	public CadInt32EntityProperty GetMaterialAttribute()
	{
		return this.materialAttribute;
	}

	public void SetMaterialAttribute(CadInt32EntityProperty value)
	{
		this.materialAttribute = value;
	}

	public CadBoolEntry GetScaleAttribute()
	{
		return this.scaleAttribute;
	}

	public void SetScaleAttribute(CadBoolEntry value)
	{
		this.scaleAttribute = value;
	}

	public CadBoolEntry GetTransparencyAttribute()
	{
		return this.transparencyAttribute;
	}

	public void SetTransparencyAttribute(CadBoolEntry value)
	{
		this.transparencyAttribute = value;
	}

	/// <summary>
	/// Visiting passes this entity to the visitor's VisitEntity34, and the visitor decides what to
	/// do with it.
	/// </summary>
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity34(this);
	}
}
