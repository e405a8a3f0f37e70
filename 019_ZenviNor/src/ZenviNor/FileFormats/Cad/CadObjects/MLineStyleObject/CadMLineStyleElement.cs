/*
 * Describes one element of a multiline style: its linetype name, colour and offset. Each property
 * is tied to its DXF code (6, 62, 49) through an attribute that also marks it MustHave; no reading
 * logic sits in this class, so those attributes are what connect the properties to the codes.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CadMLineStyleElement
	{
        private string elementLinetype;
        private short elementColor;
        private double elementOffset;

        /// <summary>
        ///  (code 6) MLINESTYLE element linetype
        /// </summary>
        [CadString(CadEntityAttribute.Cad006, CadConsts.CadParameterType.MustHave)]
        public string ElementLinetype
        {
            get { return elementLinetype; }
            set { elementLinetype = value; }
        }
		/// <summary>
        ///  (code 62) MLINESTYLE element color value
        /// </summary>
        [CadShort(CadEntityAttribute.Cad062, CadConsts.CadParameterType.MustHave)]
        public short ElementColor
        {
            get { return elementColor; }
            set { elementColor = value; }
        }
		/// <summary>
        ///  (code 49) MLINESTYLE element offset
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad049, CadConsts.CadParameterType.MustHave)]
        public double ElementOffset
        {
            get { return elementOffset; }
            set { elementOffset = value; }
        }
	}
}
