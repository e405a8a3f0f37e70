using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadTables
{
    /// <summary>
    /// NET CadAppIdTableObject class
    /// </summary>
    [ComVisible(false)]
    public class CadAppIdTableObject : CadOwnedObjectBase
    {

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbRegAppTableRecord")]
        public string AppName
        {
            // Mapped to Cad002 under the AcDbRegAppTableRecord marker. No check is made for null
            // or duplicate names.
            get { return _appName; }
            set { _appName = value; }
        }

        /// <summary>
        /// Gets or sets the application flag.
        /// </summary>
        /// <value>The application flag.</value>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbRegAppTableRecord")]
        public short ApplicationFlag
        {
            // Mapped to Cad070 under AcDbRegAppTableRecord. The short is stored without any range
            // check.
            get { return _applicationFlag; }
            set { _applicationFlag = value; }
        }
        private string _appName;
        private short _applicationFlag;
        [System.Runtime.CompilerServices.SpecialName]
        internal override AcDbObjectType GetDwgObjectType()
        {
            // Every instance reports APPID, whatever its AppName or flag.
            return AcDbObjectType.APPID;
        }
    }
}
