/*
 * Holds either a float child or a param child in Item. XmlSerializer chooses
 * FxCommonFloatOrParameterFloat or FxCommonFloatOrParameterParameter by element name when reading,
 * and by runtime type when writing.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "fx_common_float_or_param_type")]
    public class FxCommonFloatOrParameter : ColladaElement
    {
        private object _item;

        [XmlElement("float", typeof (FxCommonFloatOrParameterFloat))]
        [XmlElement("param", typeof (FxCommonFloatOrParameterParameter))]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }
    }
}
