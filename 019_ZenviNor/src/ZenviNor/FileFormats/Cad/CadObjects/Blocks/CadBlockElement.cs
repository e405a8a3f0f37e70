/*
 * Abstract root of the block element classes, built on CadDbEvalExpr. It holds an optional string
 * (code 300) and two optional ints (codes 98 and 99), declared under the AcDbBlockElement group
 * name. All three properties are internal, so only code in the same assembly can read or set them.
 * The ints keep Int32.MinValue in their fields to mean unset, and the properties expose that value
 * as null.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    /// <summary>
    /// Each other block class shown here inherits these three values, either directly or through an
    /// intermediate base.
    /// </summary>
    [ComVisible(false)]
    public abstract class CadBlockElement : CadDbEvalExpr
    {
        /// <summary>
        /// Attribute 300.
        /// </summary>
        [CadString(CadEntityAttribute.Cad300, CadParameterType.Optional, "AcDbBlockElement")]
        internal string ElementString { get { return elementString; } set { elementString = value; } }

        /// <summary>
        /// Attribute 98.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad098, CadParameterType.Optional, "AcDbBlockElement")]
        internal int? ElementIntOne { get { return elementIntOne == Int32.MinValue ? null : (int?)elementIntOne; } set { elementIntOne = value ?? Int32.MinValue; } }

        /// <summary>
        /// Attribute 99.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad099, CadParameterType.Optional, "AcDbBlockElement")]
        internal int? ElementIntTwo { get { return elementIntTwo == Int32.MinValue ? null : (int?)elementIntTwo; } set { elementIntTwo = value ?? Int32.MinValue; } }

        /// <summary>
        /// Attribute 300.
        /// </summary>
        private string elementString;

        /// <summary>
        /// Attribute 98.
        /// </summary>
        private int elementIntOne = Int32.MinValue;

        /// <summary>
        /// Attribute 99.
        /// </summary>
        private int elementIntTwo = Int32.MinValue;
    }
}
