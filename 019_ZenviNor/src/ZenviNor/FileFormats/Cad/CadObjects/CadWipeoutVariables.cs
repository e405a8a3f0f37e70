/*
 * Holds a wipeout variables object with a class version and a frame display flag, both bound to
 * group codes under the "AcDbWipeoutVariables" subclass.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Wipeout Variables dxf entity object class
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadWipeoutVariables : CadBaseObject
    {
        /// <summary>
        /// Starts at int.MinValue rather than 0, so ClassVersion reads int.MinValue until something
        /// assigns it.
        /// </summary>
        internal int classVersionValue = int.MinValue;

        /// <summary>
        /// Gets or sets class version
        /// </summary>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbWipeoutVariables")]
        public int ClassVersion
        {
            get { return classVersionValue; }
            set { classVersionValue = value; }
        }

        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbWipeoutVariables")]
        public short DisplayImageFrameFlag { get; set; }

        [SpecialName]
        internal override AcDbObjectType GetObjectType() =>
            AcDbObjectType.WIPEOUTVARIABLE;

        /// <summary>
        /// Sets the WIPEOUTVARIABLES type name, while GetObjectType reports WIPEOUTVARIABLE, which
        /// is a separate enum member.
        /// </summary>
        public CadWipeoutVariables()
        {
            this.SetObjectTypeName(CadObjectTypeName.WIPEOUTVARIABLES);
        }
    }
}
