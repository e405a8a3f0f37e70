/*
 * Defines an object for the ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION type name that holds one
 * optional group-70 short, exposed as a nullable value.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Cad.CadConsts;
    using ZenviNor.FileFormats.Cad.CadObjects.Attributes;

    [ComVisible(false)]
    public class CadAcDbDynamicBlockPurgePreventerVersion : CadBaseObject
    {
        public CadAcDbDynamicBlockPurgePreventerVersion()
        {
            fokl(CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION);
        }

        /// <summary>
        /// short.MinValue marks "no value", so the field starts out unset.
        /// </summary>
        short attribute70 = short.MinValue;

        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbDynamicBlockPurgePreventer")]
        public short? Attribute70
        {
            get
            {
                // Because MinValue is the sentinel, a stored -32768 reads back as null.
                if (short.MinValue == attribute70)
                    return null;
                return this.attribute70;
            }

            set
            {
                // Assigning null stores the sentinel, and assigning short.MinValue itself also
                // reads back as null.
                attribute70 = value.GetValueOrDefault(short.MinValue);
            }
        }
    }
}
