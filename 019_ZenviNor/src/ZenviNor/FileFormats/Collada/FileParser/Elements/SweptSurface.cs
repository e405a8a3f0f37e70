/*
 * Maps a swept_surface_type element: a single curve child, an interleaved list of origin, axis and
 * direction numbers, and extra children. The numbers live in Items, and a parallel
 * ItemsElementName array records which element each number came from.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("swept_surface_type")]
    [Serializable]
    public class SweptSurface : ColladaElement
    {
        private Curve curve;
        private double[] items;
        private EnumChoiceSweptType[] itemsElementName;
        private Extra[] extras;
        [XmlElement("curve")]
        public Curve Curve
        {
            get
            {
                return curve;
            }
            set
            {
                curve = value;
            }
        }
        /// <summary>
        /// XmlChoiceIdentifier pairs Items[i] with ItemsElementName[i]. For example, Items {0, 0,
        /// 1} tagged origin, axis, direction writes three elements, so both arrays must stay the
        /// same length.
        /// </summary>
        [XmlElement("origin", typeof(double))]
        [XmlElement("axis", typeof(double))]
        [XmlElement("direction", typeof(double))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public double[] Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }
        /// <summary>
        /// XmlIgnore keeps this array out of the XML itself. The serializer only fills it and reads
        /// it as the element-name tag for each entry of Items.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public EnumChoiceSweptType[] ItemsElementName
        {
            get
            {
                return itemsElementName;
            }
            set
            {
                itemsElementName = value;
            }
        }
        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return extras;
            }
            set
            {
                extras = value;
            }
        }
        internal override ElementHolder CreateWriter()
        {
            return new CadHandlerFactory(this);
        }
    }
}
