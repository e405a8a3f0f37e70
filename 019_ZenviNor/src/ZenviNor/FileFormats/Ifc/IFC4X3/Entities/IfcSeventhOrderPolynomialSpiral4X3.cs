/*
 * Holds the eight coefficients of a seventh-degree polynomial spiral, from the septic term down to
 * the constant term, on top of what IfcSpiral4X3 already carries. Each coefficient sits in its own
 * private field. It is exposed through a property tagged with EntityAttribute, whose getter
 * returns the field and whose setter overwrites it without checks. Nothing here computes with the
 * coefficients, so the properties can be set in any order and independently of one another.
 */
using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.DocObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  This clothoid type of transition curve is used on highways and in rail alignments. It contains a seventh degree polynomial in its start and end parts. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSeventhOrderPolynomialSpiral4X3 : IfcSpiral4X3
    {
        /// <summary>
        /// Fields run from the highest degree to the lowest, and a field that is never assigned
        /// keeps the default value of IfcLengthMeasure4X3.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 septicTerm;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 sexticTerm;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 quinticTerm;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 quarticTerm;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 cubicTerm;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 quadraticTerm;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 linearTerm;
        /// <summary>
        /// Despite the property summary calling it normally 0, this field gets no initializer and
        /// starts out like the other seven.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 constantTerm;
        /// <summary>
        ///  Seventh degree coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 SepticTerm
        {
            // Returns the stored coefficient as is, with no evaluation, scaling or unit conversion
            // on read.
            get
            {
                return
                    this.septicTerm
;
            }
            // Accepts any value, because nothing in this class enforces schema validity at
            // assignment.
            set
            {
                this.septicTerm = value;
            }
        }
        /// <summary>
        ///  Sixth degree coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 SexticTerm
        {
            // Reads the backing field directly, so it returns exactly what the setter last stored.
            get
            {
                return
                    this.sexticTerm
;
            }
            set
            {
                // Replaces only the sixth-degree value and leaves the other seven coefficients
                // untouched.
                this.sexticTerm = value;
            }
        }
        /// <summary>
        ///  Fifth degree coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 QuinticTerm
        {
            get
            {
                return
                    this.quinticTerm
;
            }
            set
            {
                this.quinticTerm = value;
            }
        }
        /// <summary>
        ///  Fourth degree coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 QuarticTerm
        {
            get
            {
                return
                    this.quarticTerm
;
            }
            set
            {
                this.quarticTerm = value;
            }
        }
        /// <summary>
        ///  Cubic coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 CubicTerm
        {
            get
            {
                return
                    this.cubicTerm
;
            }
            set
            {
                this.cubicTerm = value;
            }
        }
        /// <summary>
        ///  Quadratic coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 QuadraticTerm
        {
            get
            {
                return
                    this.quadraticTerm
;
            }
            set
            {
                this.quadraticTerm = value;
            }
        }
        /// <summary>
        ///  Linear coefficient of polynomial. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 LinearTerm
        {
            get
            {
                return
                    this.linearTerm
;
            }
            set
            {
                // Stores the first-degree coefficient, and no other term is derived from or
                // adjusted by this value.
                this.linearTerm = value;
            }
        }
        /// <summary>
        ///  Constant coefficient of polynomial. This coefficient is normally 0. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 ConstantTerm
        {
            get
            {
                return
                    this.constantTerm
;
            }
            set
            {
                // Nothing here sets this field to zero, so a caller that wants the usual zero
                // constant has to assign it explicitly.
                this.constantTerm = value;
            }
        }
    }
}
