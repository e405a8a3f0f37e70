/*
 * Abstract base for two-point block parameters that adds a third parameter list and two optional
 * shorts tagged with codes 280 and 281. The shorts are kept in plain fields that hold
 * Int16.MinValue to mean unset, and the nullable properties translate that value to and from null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    /// <summary>
    /// Worked case: setting OptionalShortOne to 5 stores 5 and reads back 5. Setting it to null
    /// stores Int16.MinValue and reads back null, and so does setting it to -32768, so that one
    /// value cannot be held.
    /// </summary>
    [ComVisible(false)]
    public abstract class CadBlock2PtParameters : CadBlockElement
    {
        /// <summary>
        /// Block2PtParameteList.
        /// </summary>
        public List<CadParameter> Block2PtParameterList { get { return block2PtParameterList; } set { block2PtParameterList = value; } }

        /// <summary>
        /// Attribute 280
        /// </summary>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.Optional, "AcDbBlockParameter")]
        public short? OptionalShortOne { get { return optionalShortOne == Int16.MinValue ? null : (short?)optionalShortOne; } set { optionalShortOne = value ?? Int16.MinValue; } }

        /// <summary>
        /// Attribute 281
        /// </summary>
        [CadShort(CadEntityAttribute.Cad281, CadParameterType.Optional, "AcDbBlockParameter")]
        public short? OptionalShortTwo { get { return optionalShortTwo == Int16.MinValue ? null : (short?)optionalShortTwo; } set { optionalShortTwo = value ?? Int16.MinValue; } }

        /// <summary>
        /// Block2PtParameteList.
        /// </summary>
        private List<CadParameter> block2PtParameterList;

        /// <summary>
        /// Attribute 280
        /// </summary>
        private short optionalShortOne = Int16.MinValue;
        /// <summary>
        /// Attribute 281
        /// </summary>
        private short optionalShortTwo = Int16.MinValue;

        /// <summary>
        /// Both short fields already hold Int16.MinValue from their initializers, so both
        /// properties read null until they are assigned.
        /// </summary>
        public CadBlock2PtParameters()
        {
            this.Block2PtParameterList = new List<CadParameter>();
        }
    }
}
