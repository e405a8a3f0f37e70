using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextDataClasses
{
    /// <summary>
    /// Represents ACDB_OBJECTCONTEXTDATA_CLASS entity.
    /// </summary>
    [ComVisible(false)]
    public class CadAcDbObjectContextData : CadBaseObject
    {
        /// <summary>
        /// short.MinValue marks an unset version, so Version reads null until assigned. Storing
        /// short.MinValue also reads back as null.
        /// </summary>
        private short _version = short.MinValue;
        /// <summary>
        /// A nullable bool needs no marker, because its default null already means unset.
        /// </summary>
        private bool? scaleIsInitialized;

        /// <summary>
        /// Gets or sets version
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadConsts.CadParameterType.Optional, CadConsts.DxfConsts.AcDbObjectContextData)]
        internal short? Version
        {
            get { return _version == short.MinValue ? default(short?) : _version; }
            set { _version = value.GetValueOrDefault(short.MinValue); }
        }

        /// <summary>
        /// Gets or sets whether the object scale is initialized.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad290, CadConsts.CadParameterType.Optional, CadConsts.DxfConsts.AcDbObjectContextData)]
        internal bool? ScaleIsInitialized
        {
            get { return scaleIsInitialized; }
            set { scaleIsInitialized = value; }
        }
    }
}
