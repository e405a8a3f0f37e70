using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.AttEntities
{
    using ZenviNor.FileFormats.Cad.CadConsts;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base class for entities that carry extended record data
    /// </summary>
    [ComVisible(false)]
    public abstract class CadXrecordObject : CadExtrudedEntityBase
    {
        private List<string> mHardPointersIds;
        /// <summary>
        /// DefinitionTagString
        /// </summary>
        private string mDefinitionTagString;

        /// <summary>
        /// Clean-up indicator for duplicate object records
        /// 1 = Keep duplicate records
        /// 2 = Drop duplicate records; also do not check modified records (for backward compatibility)
        /// 3 = Check all records
        /// </summary>
        private short mDuplicateRecordCloningFlag = short.MinValue;
        /// <summary>
        /// MTEXT justification flag/ MTEXT flag
        /// </summary>
        private short mMTextFlag = short.MinValue;
        /// <summary>
        /// Indicates whether the attached object has really been locked
        /// 1 = Really locked
        /// 0 = Not locked
        /// </summary>
        private short mIsReallyLockedFlag = short.MinValue;
        /// <summary>
        /// Records the number of attributes(for INSERT) or attribute definitions (for BLOCK)
        /// </summary>
        private short mSecondaryAttributesOrAttributeDefinitionsNumber = short.MinValue;

        /// <summary>
        /// Current annotation scale/CurrentAnnotationScale
        /// </summary>
        private double mCurrentAnnotationScale = double.NaN;

        /// <summary>
        /// Default constructor for XRecord objectss
        /// </summary>
        public CadXrecordObject()
        {
            // The list starts empty rather than null, though the setter can still replace it with
            // null.
            HardPointerIds = new List<string>();
        }

        /// <summary>
        /// Gets or sets the DuplicateRecordCloningFlag
        /// </summary>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbXrecord")]
        public short? DuplicateRecordCloningFlag
        {
            // short.MinValue marks "not present" and reads as null. The documented values are 1 to
            // 3.
            get { return mDuplicateRecordCloningFlag == short.MinValue ? (short?)null : mDuplicateRecordCloningFlag; }
            // A null value is stored as short.MinValue, the same marker the getter tests for.
            set { mDuplicateRecordCloningFlag = value.GetValueOrDefault(short.MinValue); }
        }
        /// <summary>
        /// Gets or sets the MTEXT justification flag/ MTEXT flag
        /// </summary>
        public short? MTextFlag
        {
            // The same short.MinValue marker as the other optional flags.
            get { return mMTextFlag == short.MinValue ? (short?)null : mMTextFlag; }
            set { mMTextFlag = value.GetValueOrDefault(short.MinValue); }
        }
        /// <summary>
        /// Gets or sets the IsReallyLockedFlag
        /// </summary>
        public short? IsReallyLockedFlag
        {
            // The documented values are 1 (locked) and 0 (not locked); short.MinValue means not
            // present.
            get { return mIsReallyLockedFlag == short.MinValue ? (short?)null : mIsReallyLockedFlag; }
            set { mIsReallyLockedFlag = value.GetValueOrDefault(short.MinValue); }
        }
        /// <summary>
        /// Gets or sets the SecondaryAttributesOrAttributeDefinitionsNumber
        /// </summary>
        public short? SecondaryAttributesOrAttributeDefinitionsNumber
        {
            // Unset reads as null rather than 0, so a count of 0 stays distinguishable.
            get { return mSecondaryAttributesOrAttributeDefinitionsNumber == short.MinValue ? (short?)null : mSecondaryAttributesOrAttributeDefinitionsNumber; }
            set { mSecondaryAttributesOrAttributeDefinitionsNumber = value.GetValueOrDefault(short.MinValue); }
        }

        /// <summary>
        /// Gets or sets the HardPointerIds
        /// </summary>
        public List<string> HardPointerIds
        {
            get { return mHardPointersIds; }
            set { mHardPointersIds = value; }
        }

        /// <summary>
        /// Gets or sets the CurrentAnnotationScale
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbXrecord")]
        public double? CurrentAnnotationScale
        {
            // NaN marks "not present", so a stored NaN also reads as null.
            get { return double.IsNaN(mCurrentAnnotationScale) ? (double?)null : mCurrentAnnotationScale; }
            set { mCurrentAnnotationScale = value.GetValueOrDefault(double.NaN); }
        }

        /// <summary>
        /// Gets or sets the DefinitionTagString
        /// </summary>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.Optional, "AcDbXrecord")]
        public virtual string DefinitionTagString
        {
            // Virtual so that derived entities can map group code 2 to their own subclass;
            // CadAttrib maps it to AcDbAttribute.
            get { return mDefinitionTagString; }
            set { mDefinitionTagString = value; }
        }
    }
}
