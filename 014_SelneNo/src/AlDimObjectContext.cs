/*
 * Configures one CAD object type in its constructor. The constructor sets the object type name,
 * then makes nineteen calls to CadAttributeFactory.aseg, each passing a group code, this object
 * and a string from StringTable. The class has no fields and no other members, so all it
 * contributes is that ordered set of calls.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
sealed class AlDimObjectContext: CadFlagCodeHandler
{
	public AlDimObjectContext() //constructor
	{
		SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS);
		// Group code 340 alone uses this string key. The fifteen codes after it share a second
		// key, and the last three share a third.
		CadAttributeFactory.aseg(CadEntityAttribute.Cad340, this, StringTable.GetString(1522672890));
		// The value aseg returns is not kept here, so this class holds no direct reference to any
		// of these attributes.
		CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad293, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad010, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad020, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad294, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad140, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad298, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad291, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad292, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad071, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad295, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad296, this, StringTable.GetString(1522672832));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad297, this, StringTable.GetString(1522672832));
		// Codes 011, 021 and 031 use one shared key and close the sequence as its last three
		// entries.
		CadAttributeFactory.aseg(CadEntityAttribute.Cad011, this, StringTable.GetString(1522672815));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad021, this, StringTable.GetString(1522672815));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad031, this, StringTable.GetString(1522672815));
	}
}
