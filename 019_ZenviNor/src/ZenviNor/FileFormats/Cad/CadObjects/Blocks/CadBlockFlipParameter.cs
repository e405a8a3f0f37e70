/*
 * Flip parameter block object built on the two-point parameter base. It sets the
 * BLOCKFLIPPARAMETER type name, adds an optional int (code 96) and five optional strings (codes
 * 309 down to 305) under the AcDbBlockFlipParameter group name, and dispatches visits to
 * VisitBlockFlipParameter. All six added properties are internal. Unlike the alignment parameter,
 * it adds no parameter list of its own and uses the inherited Block2PtParameterList.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    /// <summary>
    /// The property names count up while the codes count down: FlipStringOne maps to 309,
    /// FlipStringTwo to 308, and so on to FlipStringFive at 305. Match properties by code, not by
    /// position.
    /// </summary>
    [ComVisible(false)]
    public class CadBlockFlipParameter : CadBlock2PtParameters
    {
        /// <summary>
        /// Only the type name is set here. The int field is already Int32.MinValue from its
        /// initializer, so FlipIntValue reads null, and the five strings stay null until they are
        /// assigned.
        /// </summary>
        public CadBlockFlipParameter()
        {
            this.SetObjectTypeName(CadObjectTypeName.BLOCKFLIPPARAMETER);
        }

        /// <summary>
        /// Attribute 96
        /// </summary>
        [CadInt(CadEntityAttribute.Cad096, CadParameterType.Optional, "AcDbBlockFlipParameter")]
        internal int? FlipIntValue { get { return flipIntValue == Int32.MinValue ? null : (int?)flipIntValue; } set { flipIntValue = value ?? Int32.MinValue; } }

        /// <summary>
        /// Attribute 309
        /// </summary>
        [CadString(CadEntityAttribute.Cad309, CadParameterType.Optional, "AcDbBlockFlipParameter")]
        internal string FlipStringOne { get { return flipStringOne; } set { flipStringOne = value; } }

        /// <summary>
        /// Attribute 308
        /// </summary>
        [CadString(CadEntityAttribute.Cad308, CadParameterType.Optional, "AcDbBlockFlipParameter")]
        internal string FlipStringTwo { get { return flipStringTwo; } set { flipStringTwo = value; } }

        /// <summary>
        /// Attribute 307
        /// </summary>
        [CadString(CadEntityAttribute.Cad307, CadParameterType.Optional, "AcDbBlockFlipParameter")]
        internal string FlipStringThree { get { return flipStringThree; } set { flipStringThree = value; } }

        /// <summary>
        /// Attribute 306
        /// </summary>
        [CadString(CadEntityAttribute.Cad306, CadParameterType.Optional, "AcDbBlockFlipParameter")]
        internal string FlipStringFour { get { return flipStringFour; } set { flipStringFour = value; } }

        /// <summary>
        /// Attribute 305
        /// </summary>
        [CadString(CadEntityAttribute.Cad305, CadParameterType.Optional, "AcDbBlockFlipParameter")]
        internal string FlipStringFive { get { return flipStringFive; } set { flipStringFive = value; } }

        /// <summary>
        /// Attribute 96
        /// </summary>
        private int flipIntValue = Int32.MinValue;

        /// <summary>
        /// Attribute 309
        /// </summary>
        private string flipStringOne;

        /// <summary>
        /// Attribute 308
        /// </summary>
        private string flipStringTwo;

        /// <summary>
        /// Attribute 307
        /// </summary>
        private string flipStringThree;

        /// <summary>
        /// Attribute 306
        /// </summary>
        private string flipStringFour;

        /// <summary>
        /// Attribute 305
        /// </summary>
        private string flipStringFive;

        /// <summary>
        /// Throws InvalidCastException when the visitor is not a CadObjectVisitor2.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {

            ((CadObjectVisitor2)visitor).VisitBlockFlipParameter(this);
        }
    }
}
