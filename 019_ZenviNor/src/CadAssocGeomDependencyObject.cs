using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents AcDbAssocGeomDependency data class.
/// </summary>
internal class CadAssocGeomDependencyObject : AssocDependencyLoader
{
	private readonly CadAcDbAssocGeomDependency owningObject;
	/// <summary>
	/// Initializes a new instance of the<see cref="CadAssocGeomDependencyObject" /> class.
	/// </summary>
	/// <param name="owner">The owner.</param>
	/// <param name="classType">Type of the class.</param>
	/// <param name="ver">The version of AutoCAD.</param>
	public CadAssocGeomDependencyObject(CadAcDbAssocGeomDependency owner, AcDbObjectType classType, DimensionData ver)
        : base(owner, classType, ver)
    {
		this.owningObject = owner;
    }

	/// <summary>
	/// Read values from CAD stream.
	/// </summary>
	public override void ReadBody()
	{
		// The fields below are read in stream order after the base dependency data. The values
		// read without being stored are consumed only to keep the position aligned.
		base.ReadBody();
		owningObject.GeomDependencyClassVersion = ReadInt();
		owningObject.IsEnabled = ReadBit();
		// These bit, int and short values are read and then dropped.
		ReadBit();
		ReadInt();
		ReadShort();
		owningObject.Index1 = ReadInt();
		owningObject.Index2 = ReadInt();
		owningObject.IsDependentOnCompoundObject = ReadBit();
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		// The object is added to the document's object table without any duplicate check.
		document.GetObjectTable().Add(this.owningObject);
	}
}
