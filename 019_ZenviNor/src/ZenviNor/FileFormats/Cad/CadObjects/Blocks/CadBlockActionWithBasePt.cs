/*
 * Concrete block action carrying five optional values: two ints (codes 92 and 93), two strings
 * (codes 301 and 302) and a short (code 280), each declared with the AcDbBlockActionWithBasePt
 * group name. The numeric values live in non-nullable fields that start at their type's MinValue,
 * and the nullable properties map that value to null in both directions. The strings use null
 * directly to mean unset. Unlike its sibling classes, this class neither calls SetObjectTypeName
 * nor overrides Accept.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    /// <summary>
    /// Worked case: setting OptionalIntOne to 7 stores 7 and reads back 7. Setting it to null
    /// stores Int32.MinValue, and so does setting it to Int32.MinValue itself; both read back as
    /// null, so that one int value cannot be held.
    /// </summary>
    [ComVisible(false)]
    public class CadBlockActionWithBasePt : CadBlockAction
    {
        /// <summary>
        /// Attribute 92
        /// </summary>
        [CadInt(CadEntityAttribute.Cad092, CadParameterType.Optional, "AcDbBlockActionWithBasePt")]
        public int? OptionalIntOne { get { return optionalIntOne == Int32.MinValue ? null : (int?)optionalIntOne; } set { optionalIntOne = value ?? Int32.MinValue; } }

        /// <summary>
        /// Attribute 301
        /// </summary>
        [CadString(CadEntityAttribute.Cad301, CadParameterType.Optional, "AcDbBlockActionWithBasePt")]
        public string OptionalStringOne { get { return optionalStringOne; } set { optionalStringOne = value; } }

        /// <summary>
        /// Attribute 93
        /// </summary>
        [CadInt(CadEntityAttribute.Cad093, CadParameterType.Optional, "AcDbBlockActionWithBasePt")]
        public int? OptionalIntTwo { get { return optionalIntTwo == Int32.MinValue ? null : (int?)optionalIntTwo; } set { optionalIntTwo = value ?? Int32.MinValue; } }

        /// <summary>
        /// Attribute 302
        /// </summary>
        [CadString(CadEntityAttribute.Cad302, CadParameterType.Optional, "AcDbBlockActionWithBasePt")]
        public string OptionalStringTwo { get { return optionalStringTwo; } set { optionalStringTwo = value; } }

        /// <summary>
        /// Attribute 280
        /// </summary>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbBlockActionWithBasePt")]
        public short? OptionalShort { get { return optionalShort == Int16.MinValue ? null : (short?)optionalShort; } set { optionalShort = value ?? Int16.MinValue; } }

        /// <summary>
        /// Attribute 92
        /// </summary>
        private int optionalIntOne = Int32.MinValue;
 
        /// <summary>
        /// Attribute 301
        /// </summary>
        private string optionalStringOne;
 
        /// <summary>
        /// Attribute 93
        /// </summary>
        private int optionalIntTwo = Int32.MinValue;
 
        /// <summary>
        /// Attribute 302
        /// </summary>
        private string optionalStringTwo;
 
        /// <summary>
        /// Attribute 280
        /// </summary>
        private short optionalShort = Int16.MinValue;
    }
}
