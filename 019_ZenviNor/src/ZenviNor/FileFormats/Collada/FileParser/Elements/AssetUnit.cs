/*
 * Holds a unit element's scale factor and unit name for XmlSerializer. Both properties carry
 * DefaultValue attributes, so an attribute whose value equals its default is skipped on write.
 */
using ZenviNor.FileFormats.Collada.FileParser.Utils;

using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType(AnonymousType = true)]

    public class AssetUnit : ColladaElement
    {
        private double meterField;

        private string nameField;

        /// <summary>
        /// The meter value and the name from ResourceStrings2 are what a read leaves in place when
        /// the meter or name attribute is missing.
        /// </summary>
        public AssetUnit()
        {
            this.meterField = 1D;
            this.nameField = ResourceStrings2.GetString(-923276816);
        }

        [XmlAttribute("meter")]
        [DefaultValue(1D)]
        public double Meter
        {
            get
            {
                return this.meterField;
            }
            set
            {
                this.meterField = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN", AttributeName = "name")]
        [DefaultValue("meter")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

}
