/*
 * Supplies a new CadEntity9-based entity for the stored object type. A zero type gives a plain
 * CadEntity9, any other type goes through CadEntity9.Create, and the parameterless constructor
 * stores NONE.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
sealed class CadObjectTypeResolver : IPageSource
{
	// Fields
	private CadObjectTypeName objectType;

	// Constructors
	public CadObjectTypeResolver(CadObjectTypeName typeName)
	{
		objectType = typeName;
	}

	public CadObjectTypeResolver()
		: this(CadObjectTypeName.NONE)
	{
	}

	// Instance Methods
	public CadEntity8 GetPage()
	{
		CadEntity8 page;
		if (this.objectType == 0)
		{
			page = new CadEntity9();
		}
		else
		{
			page = CadEntity9.Create(this.objectType);
		}
		return page;
	}
}
