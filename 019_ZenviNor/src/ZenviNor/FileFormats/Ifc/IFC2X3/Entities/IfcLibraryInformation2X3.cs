using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLibraryInformation2X3 : IfcEntityBase
    {
        IfcLabel2X3 _name;
        IfcLabel2X3 _version;
        IfcOrganization2X3 _publisher;
        IfcCalendarDate2X3 _versionDate;
        IfcCollection<IfcLibraryReference2X3> _libraryReference;

        [EntityAttribute()]
        public IfcLabel2X3 Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [EntityAttribute()]
        public IfcLabel2X3 Version
        {
            get { return this._version; }
            set { this._version = value; }
        }

        [EntityAttribute()]
        public IfcOrganization2X3 Publisher
        {
            get { return this._publisher; }
            set { this._publisher = value; }
        }

        [EntityAttribute()]
        public IfcCalendarDate2X3 VersionDate
        {
            get { return this._versionDate; }
            set { this._versionDate = value; }
        }

        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcLibraryReference2X3))]
        public IfcCollection<IfcLibraryReference2X3> LibraryReference
        {
            get { return this._libraryReference; }
            set { this._libraryReference = value; }
        }
    }
}
