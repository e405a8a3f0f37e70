/*
 * Holds a set of typed properties for a render environment object and gives each a getter and a
 * setter. The constructor sets the style reference, then creates four properties through
 * ColumnFactory and two boolean code-290 properties directly. The visitor hook passes the object
 * to VisitRecord52.
 */
using SelneNo;

[Tag]
internal sealed partial class RenderEnvironment : EntityWithChildren
{
	public RenderEnvironment()
	{
		SetStyleRef(ObjectType.RAPIDRTRENDERENVIRONMENT);

		// Each factory result is cast to its expected property type, and a type that does not
		// match throws InvalidCastException here in the constructor.
		primaryStore = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, "RapidRTRenderEnvironment");
		cache = new BoolProperty(CadGroupCode.Cad290);
		layerTable = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, "RapidRTRenderEnvironment");
		styleTable = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, "RapidRTRenderEnvironment");
		pendingCache = new BoolProperty(CadGroupCode.Cad290);
		lookupCache = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, "RapidRTRenderEnvironment");
	}

	public IntProperty GetPrimaryStore()
	{
		return primaryStore;
	}

	/// <summary>
	/// The setters replace the stored reference only; they do not register the new property with
	/// ColumnFactory.
	/// </summary>
	public void SetPrimaryStore(IntProperty value)
	{
		primaryStore = value;
	}

	public BoolProperty GetCache()
	{
		return cache;
	}

	public void SetCache(BoolProperty value)
	{
		cache = value;
	}

	public StringProperty GetLayerTable()
	{
		return layerTable;
	}

	public void SetLayerTable(StringProperty value)
	{
		layerTable = value;
	}

	public DoubleProperty GetStyleTable()
	{
		return styleTable;
	}

	public void SetStyleTable(DoubleProperty value)
	{
		styleTable = value;
	}

	public BoolProperty GetPendingCache()
	{
		return pendingCache;
	}

	public void SetPendingCache(BoolProperty value)
	{
		pendingCache = value;
	}

	public BoolProperty GetLookupCache()
	{
		return lookupCache;
	}

	public void SetLookupCache(BoolProperty value)
	{
		lookupCache = value;
	}

	internal override void __nd0648ff5de115ffec6462e08(RecordVisitor target)
	{
		target.VisitRecord52(this);
	}
}
