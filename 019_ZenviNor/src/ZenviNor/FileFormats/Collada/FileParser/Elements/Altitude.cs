/*
 * Maps an altitude element's mode attribute and text content for XmlSerializer. The constructor
 * sets the mode to RelativeToGround, matching its DefaultValue, so that mode is assumed when the
 * attribute is missing and is left out on write.
 */
using ZenviNor.FileFormats.Collada.FileParser.Enums;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using ZenviNor.FileFormats.Collada.FileParser.Utils;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType(AnonymousType = true)]

    public class Altitude : ColladaElement
    {
        private EnumAltitudeMode modeField;

        private string valueField;

        public Altitude()
        {
            this.modeField = EnumAltitudeMode.RelativeToGround;
        }

        [XmlAttribute("mode")]
        [DefaultValue(EnumAltitudeMode.RelativeToGround)]
        public EnumAltitudeMode Mode
        {
            get
            {
                return this.modeField;
            }
            set
            {
                this.modeField = value;
            }
        }

        /// <summary>
        /// The element text is kept as a raw string; nothing here parses it as a number.
        /// </summary>
        [XmlText()]

        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
