/*
 * Grip block element holding four optional numbers under the AcDbBlockGrip group name: ints for
 * codes 91, 92 and 93 and a short for code 280, all internal. Each numeric field starts at its
 * type's MinValue, and the nullable property turns that value into null. Assigning null writes the
 * MinValue back.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    /// <summary>
    /// Unlike the other bases here, this class is not abstract, so it can be created directly.
    /// Worked case: GripShort set to 3 reads back 3; set to null, it stores Int16.MinValue and
    /// reads back null, and an explicit -32768 also reads back null.
    /// </summary>
    [ComVisible(false)]
    public class CadBlockGrip : CadBlockElement
    {
		/// <summary>
        /// Attribute 91.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDbBlockGrip")]
        internal int? GripIntOne { get { return gripIntOne == Int32.MinValue ? null : (int?)gripIntOne; } set { gripIntOne = value ?? Int32.MinValue; } }
 
        /// <summary>
        /// Attribute 92.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad092, CadParameterType.Optional, "AcDbBlockGrip")]
        internal int? GripIntTwo { get { return gripIntTwo == Int32.MinValue ? null : (int?)gripIntTwo; } set { gripIntTwo = value ?? Int32.MinValue; } }

		/// <summary>
        /// Attribute 280.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbBlockGrip")]
        internal short? GripShort { get { return gripShort == Int16.MinValue ? null : (short?)gripShort; } set { gripShort = value ?? Int16.MinValue; } }

        /// <summary>
        /// Attribute 93.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad093, CadParameterType.Optional, "AcDbBlockGrip")]
        internal int? GripIntThree { get { return gripIntThree == Int32.MinValue ? null : (int?)gripIntThree; } set { gripIntThree = value ?? Int32.MinValue; } }

        /// <summary>
        /// Attribute 91.
        /// </summary>
        private int gripIntOne = Int32.MinValue;
 
        /// <summary>
        /// Attribute 92.
        /// </summary>
        private int gripIntTwo = Int32.MinValue;

		/// <summary>
        /// Attribute 280.
        /// </summary>
        private short gripShort = Int16.MinValue;

        /// <summary>
        /// Attribute 93.
        /// </summary>
        private int gripIntThree = Int32.MinValue;
    }
}
