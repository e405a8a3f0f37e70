/*
 * Models an underlay definition object as two plain string properties. Each property carries an
 * attribute naming a code in the Cad001/Cad002 series, the MustHave parameter type and the
 * AcDbUnderlayDefinition group. The constructor fixes the object's type name.
 */
using ZenviNor.FileFormats.Cad.Dwg.DwgObjectManagement.TypedObjectProvider;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.HelperClasses;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.Dwg.DwgObjectManagement.Entities;

namespace ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition
{
	/// <summary>
	/// UnderlayDefinition class represents an UNDERLAYDEFINITION object of CAD format
	/// </summary>
	[ComVisible(false)]
    public class CadUnderlayDefinition: CadBaseObject
    {		
        public CadUnderlayDefinition()
        {
            // Setting the type name here means each new instance carries the UNDERLAYDEFINITION
            // tag without the caller doing anything further.
            SetTypeName(CadObjectTypeName.UNDERLAYDEFINITION);
        }
		
		private string _underlayPathAndFileName;

		/// <summary>
		/// MustHave is only declared by the attribute; the setter itself checks nothing, so null or
		/// empty strings are still stored.
		/// </summary>
		[CadString(CadEntityAttribute.Cad001, CadParameterType.MustHave, "AcDbUnderlayDefinition")]
		public string UnderlayPathAndFileName
		{
			get { return _underlayPathAndFileName; }
			set { _underlayPathAndFileName = value; }
		}

		private string _underlayName;

		[CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbUnderlayDefinition")]
		public string UnderlayName
		{
			get { return _underlayName; }
			set { _underlayName = value; }
		}
    }
}
