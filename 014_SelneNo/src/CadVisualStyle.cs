/*
 * Holds the settings of a visual style object as 34 attribute entries. The constructor creates
 * each one through CadAttributeFactory against this object, using one shared string key, and casts
 * it to a short, int, double, string or bool entry type. Every getter returns the live entry
 * object, so a caller edits a value in place, and every setter only swaps the field reference. A
 * separate list of code/object pairs starts out empty. AcceptPrimary passes the object to the
 * visitor's VisitEntity108.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadVisualStyle : CadEntity8
{

 /// <summary>
 /// Pairs of attribute code and object kept in insertion order; as a List it allows a code to
 /// appear more than once.
 /// </summary>
 private System.Collections.Generic.List<KeyValuePair<CadEntityAttribute, CadObjectBase>> attributeEntries;

 public CadVisualStyle()
 {
	// The object type is set first, and the 34 factory calls that follow then register attributes
	// against this object.
	SetObjectType(CadConsts.CadObjectTypeName.VISUALSTYLE);
	// Each cast assumes the factory returns the entry type matching its code; a mismatch throws
	// InvalidCastException during construction.
	this.broa = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brob = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broc = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brod = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad072, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broe = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad073, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brof = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brog = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broh = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broi = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad062, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broj = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad063, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brok = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad421, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brol = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad074, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brom = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.bron = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad064, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broo = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad065, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brop = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad075, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broq = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad175, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.bror = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.bros = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brot = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad066, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brou = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brov = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad076, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brow = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad077, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brox = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad078, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broy = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad067, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.broz = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad079, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpa = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad170, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpb = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad171, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpc = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpd = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad174, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpe = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpf = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brpg = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad173, (CadDocumentBase)this, StringTable.GetString(1522672909));
	this.brph = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad291, (CadDocumentBase)this, StringTable.GetString(1522672909));
	// A fresh empty list is installed so that GetAttributeEntries on a new object returns an empty
	// list, not null.
	SetAttributeEntries(
	new System.Collections.Generic.List<KeyValuePair<CadEntityAttribute, CadObjectBase>>()); 
 }

 /// <summary>
 /// Returns the list itself, so callers that add pairs change this object's state directly.
 /// </summary>
 public System.Collections.Generic.List<KeyValuePair<CadEntityAttribute, CadObjectBase>> GetAttributeEntries()
 {
	return this.attributeEntries;
 }

 public void SetAttributeEntries(System.Collections.Generic.List<KeyValuePair<CadEntityAttribute, CadObjectBase>> a)
 {
	this.attributeEntries = a;
 }

 /// <summary>
 /// Backed by the Cad291 boolean entry, the last attribute the constructor creates.
 /// </summary>
 public CadBoolEntry GetShadowSetting()
 {
	return this.brph;
 }

 /// <summary>
 /// Replaces only this field's reference; nothing else is updated here, and the same holds for
 /// every setter below.
 /// </summary>
 public void SetShadowSetting(CadBoolEntry a)
 {
	this.brph = a;
 }

 /// <summary>
 /// Backed by the Cad002 entry, the only string entry in this object.
 /// </summary>
 public CadStringEntry GetStyleName()
 {
	return this.broa;
 }

 public void SetStyleName(CadStringEntry a)
 {
	this.broa = a;
 }

 /// <summary>
 /// Backed by the Cad070 short entry.
 /// </summary>
 public CadShortEntry GetFaceColorMode()
 {
	return this.brob;
 }

 public void SetFaceColorMode(CadShortEntry a)
 {
	this.brob = a;
 }

 /// <summary>
 /// Backed by the Cad071 short entry.
 /// </summary>
 public CadShortEntry GetFaceHighlight()
 {
	return this.broc;
 }

 public void SetFaceHighlight(CadShortEntry a)
 {
	this.broc = a;
 }

 /// <summary>
 /// Backed by the Cad072 short entry.
 /// </summary>
 public CadShortEntry GetFaceOpacity()
 {
	return this.brod;
 }

 public void SetFaceOpacity(CadShortEntry a)
 {
	this.brod = a;
 }

 /// <summary>
 /// Backed by the Cad073 short entry.
 /// </summary>
 public CadShortEntry GetFaceReflectance()
 {
	return this.broe;
 }

 public void SetFaceReflectance(CadShortEntry a)
 {
	this.broe = a;
 }

 /// <summary>
 /// Backed by the Cad090 int entry.
 /// </summary>
 public CadInt32EntityProperty GetFaceMaterial()
 {
	return this.brof;
 }

 public void SetFaceMaterial(CadInt32EntityProperty a)
 {
	this.brof = a;
 }

 /// <summary>
 /// Backed by the Cad040 double entry.
 /// </summary>
 public CadDoubleProperty GetEdgeIntensity()
 {
	return this.brog;
 }

 public void SetEdgeIntensity(CadDoubleProperty a)
 {
	this.brog = a;
 }

 /// <summary>
 /// Backed by the Cad041 double entry.
 /// </summary>
 public CadDoubleProperty GetEdgeJitter()
 {
	return this.broh;
 }

 public void SetEdgeJitter(CadDoubleProperty a)
 {
	this.broh = a;
 }

 /// <summary>
 /// Backed by the Cad062 short entry.
 /// </summary>
 public CadShortEntry GetEdgeStyle()
 {
	return this.broi;
 }

 public void SetEdgeStyle(CadShortEntry a)
 {
	this.broi = a;
 }

 /// <summary>
 /// Backed by the Cad063 short entry.
 /// </summary>
 public CadShortEntry GetEdgeColorMode()
 {
	return this.broj;
 }

 public void SetEdgeColorMode(CadShortEntry a)
 {
	this.broj = a;
 }

 /// <summary>
 /// Backed by the Cad421 int entry.
 /// </summary>
 public CadInt32EntityProperty GetEdgeOverride()
 {
	return this.brok;
 }

 public void SetEdgeOverride(CadInt32EntityProperty a)
 {
	this.brok = a;
 }

 /// <summary>
 /// Backed by the Cad074 short entry.
 /// </summary>
 public CadShortEntry GetSilhouetteWidth()
 {
	return this.brol;
 }

 public void SetSilhouetteWidth(CadShortEntry a)
 {
	this.brol = a;
 }

 /// <summary>
 /// Backed by the Cad091 int entry.
 /// </summary>
 public CadInt32EntityProperty GetSilhouetteMaterial()
 {
	return this.brom;
 }

 public void SetSilhouetteMaterial(CadInt32EntityProperty a)
 {
	this.brom = a;
 }

 /// <summary>
 /// Backed by the Cad064 short entry.
 /// </summary>
 public CadShortEntry GetEdgeStyleFlags()
 {
	return this.bron;
 }

 public void SetEdgeStyleFlags(CadShortEntry a)
 {
	this.bron = a;
 }

 /// <summary>
 /// Backed by the Cad065 short entry.
 /// </summary>
 public CadShortEntry GetEdgeOpacity()
 {
	return this.broo;
 }

 public void SetEdgeOpacity(CadShortEntry a)
 {
	this.broo = a;
 }

 /// <summary>
 /// Backed by the Cad075 short entry.
 /// </summary>
 public CadShortEntry GetEdgeOverhang()
 {
	return this.brop;
 }

 public void SetEdgeOverhang(CadShortEntry a)
 {
	this.brop = a;
 }

 /// <summary>
 /// Backed by the Cad175 short entry.
 /// </summary>
 public CadShortEntry GetEdgeColorIndex()
 {
	return this.broq;
 }

 public void SetEdgeColorIndex(CadShortEntry a)
 {
	this.broq = a;
 }

 /// <summary>
 /// Backed by the Cad042 double entry.
 /// </summary>
 public CadDoubleProperty GetEdgeOffset()
 {
	return this.bror;
 }

 public void SetEdgeOffset(CadDoubleProperty a)
 {
	this.bror = a;
 }

 /// <summary>
 /// Backed by the Cad092 int entry.
 /// </summary>
 public CadInt32EntityProperty GetEdgeCrease()
 {
	return this.bros;
 }

 public void SetEdgeCrease(CadInt32EntityProperty a)
 {
	this.bros = a;
 }

 /// <summary>
 /// Backed by the Cad066 short entry.
 /// </summary>
 public CadShortEntry GetSpecularScale()
 {
	return this.brot;
 }

 public void SetSpecularScale(CadShortEntry a)
 {
	this.brot = a;
 }

 /// <summary>
 /// Backed by the Cad043 double entry.
 /// </summary>
 public CadDoubleProperty GetSpecularOffset()
 {
	return this.brou;
 }

 public void SetSpecularOffset(CadDoubleProperty a)
 {
	this.brou = a;
 }

 /// <summary>
 /// Backed by the Cad076 short entry.
 /// </summary>
 public CadShortEntry GetDisplayHints()
 {
	return this.brov;
 }

 public void SetDisplayHints(CadShortEntry a)
 {
	this.brov = a;
 }

 /// <summary>
 /// Backed by the Cad077 short entry.
 /// </summary>
 public CadShortEntry GetDisplayFlags()
 {
	return this.brow;
 }

 public void SetDisplayFlags(CadShortEntry a)
 {
	this.brow = a;
 }

 /// <summary>
 /// Backed by the Cad078 short entry.
 /// </summary>
 public CadShortEntry GetDisplayAmbient()
 {
	return this.brox;
 }

 public void SetDisplayAmbient(CadShortEntry a)
 {
	this.brox = a;
 }

 /// <summary>
 /// Backed by the Cad067 short entry.
 /// </summary>
 public CadShortEntry GetDisplayThickness()
 {
	return this.broy;
 }

 public void SetDisplayThickness(CadShortEntry a)
 {
	this.broy = a;
 }

 /// <summary>
 /// Backed by the Cad079 short entry.
 /// </summary>
 public CadShortEntry GetDisplayBrightness()
 {
	return this.broz;
 }

 public void SetDisplayBrightness(CadShortEntry a)
 {
	this.broz = a;
 }

 /// <summary>
 /// Backed by the Cad170 short entry.
 /// </summary>
 public CadShortEntry GetShadowType()
 {
	return this.brpa;
 }

 public void SetShadowType(CadShortEntry a)
 {
	this.brpa = a;
 }

 /// <summary>
 /// Backed by the Cad171 short entry.
 /// </summary>
 public CadShortEntry GetShadowFlags()
 {
	return this.brpb;
 }

 public void SetShadowFlags(CadShortEntry a)
 {
	this.brpb = a;
 }

 /// <summary>
 /// Backed by the Cad290 boolean entry, one of only two boolean entries here.
 /// </summary>
 public CadBoolEntry GetShadowMaterial()
 {
	return this.brpc;
 }

 public void SetShadowMaterial(CadBoolEntry a)
 {
	this.brpc = a;
 }

 /// <summary>
 /// Backed by the Cad174 short entry.
 /// </summary>
 public CadShortEntry GetShadowSoftness()
 {
	return this.brpd;
 }

 public void SetShadowSoftness(CadShortEntry a)
 {
	this.brpd = a;
 }

 /// <summary>
 /// Backed by the Cad093 int entry.
 /// </summary>
 public CadInt32EntityProperty GetShadowOverride()
 {
	return this.brpe;
 }

 public void SetShadowOverride(CadInt32EntityProperty a)
 {
	this.brpe = a;
 }

 /// <summary>
 /// Backed by the Cad044 double entry.
 /// </summary>
 public CadDoubleProperty GetShadowLength()
 {
	return this.brpf;
 }

 public void SetShadowLength(CadDoubleProperty a)
 {
	this.brpf = a;
 }

 /// <summary>
 /// Backed by the Cad173 short entry.
 /// </summary>
 public CadShortEntry GetShadowAngle()
 {
	return this.brpg;
 }

 public void SetShadowAngle(CadShortEntry a)
 {
	this.brpg = a;
 }

 /// <summary>
 /// Double dispatch: the visitor receives this object through its VisitEntity108 overload.
 /// </summary>
 internal override void AcceptPrimary(CadEntityVisitor visitor)
 {
	visitor.VisitEntity108(this);
 }
}
