/*
 * Holds the data of a multiline style object, with attributes tying each scalar property to a
 * group code under the AcDbMlineStyle subclass. The optional fill color and angles are kept in
 * fields that use a sentinel for "absent", and their nullable properties translate between the two
 * forms. The constructor sets the type name and an empty element list, and Write passes the object
 * to a visitor for output.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Cad.CadConsts;
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    [ComVisible(false)]
    public class CadMLineStyleObject : CadBaseObject
    {
        #region fields

        private string _styleName;
        private short _flags;
        private string _styleDescription;
        /// <summary>
        /// -32768 marks "no fill color": FillColor reads it as null, and assigning null stores it,
        /// so assigning -32768 itself also reads back as null.
        /// </summary>
        private short _fillColor = -32768;
        /// <summary>
        /// NaN marks an absent angle; the properties check it with double.IsNaN because NaN never
        /// compares equal to itself.
        /// </summary>
        private double _startAngle = double.NaN;
        private double _endAngle = double.NaN;
        private short _elementsNumber;
        private List<CadMLineStyleElement> _mLineStyleElements;

        #endregion
        #region properties
        [CadString(CadEntityAttribute.Cad002, CadConsts.CadParameterType.MustHave, "AcDbMlineStyle")]
        public string StyleName
        {
            get { return _styleName; }
            set { _styleName = value; }
        }
        [CadShort(CadEntityAttribute.Cad070, CadConsts.CadParameterType.MustHave, "AcDbMlineStyle")]
        public short Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }
        [CadString(CadEntityAttribute.Cad003, CadConsts.CadParameterType.MustHave, "AcDbMlineStyle")]
        public string StyleDescription
        {
            get { return _styleDescription; }
            set { _styleDescription = value; }
        }
        [CadShort(CadEntityAttribute.Cad062, CadConsts.CadParameterType.Optional, "AcDbMlineStyle")]
        public short? FillColor { get => _fillColor == -32768 ? (short?)null : _fillColor; set => _fillColor = value ?? -32768; }
        [CadDouble(CadEntityAttribute.Cad051, CadConsts.CadParameterType.Optional, "AcDbMlineStyle")]
        public double? StartAngle { get => double.IsNaN(_startAngle) ? (double?)null : _startAngle; set => _startAngle = value ?? double.NaN; }
        [CadDouble(CadEntityAttribute.Cad052, CadConsts.CadParameterType.Optional, "AcDbMlineStyle")]
        public double? EndAngle { get => double.IsNaN(_endAngle) ? (double?)null : _endAngle; set => _endAngle = value ?? double.NaN; }
        /// <summary>
        /// The count is stored on its own and is not derived from MLineStyleElements.Count, so
        /// callers must keep the two in step themselves.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadConsts.CadParameterType.MustHave, "AcDbMlineStyle")]
        public short ElementsNumber
        {
            get { return _elementsNumber; }
            set { _elementsNumber = value; }
        }
        /// <summary>
        /// Unlike the properties above, this list has no group-code attribute.
        /// </summary>
        public List<CadMLineStyleElement> MLineStyleElements
        {
            get { return _mLineStyleElements; }
            set { _mLineStyleElements = value; }
        }
     
        #endregion

        public CadMLineStyleObject()
        {

            SetTypeName(CadObjectTypeName.MLINESTYLE);

            MLineStyleElements =  new List<CadMLineStyleElement>();

        }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.MLINESTYLE;
        }


        internal override void Write(ICadEntityVisitor visitor)
        {
            // Double dispatch: the visitor's Visit overload for this type does the actual writing.
            visitor.Visit(this);
        }
    }
}
