/*
 * Snapshots one entry of a shape's text list as a type code and a string, and rebuilds an entry
 * from them. Codes are 0 for Cp, 1 for Pp, 2 for Tp and 3 for Txt and Fld; a field is stored as
 * plain text holding its displayed value.
 */
using Aspose.Diagram;
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    [Serializable()]
    public class FormatTxtState
    {
        public FormatTxtState(FormatTxt formatTxt, Shape shape)
        {
            if (formatTxt is Cp) FormatTxtType = 0;
            if (formatTxt is Pp) FormatTxtType = 1;
            if (formatTxt is Tp) FormatTxtType = 2;
            if (formatTxt is Txt) FormatTxtType = 3;
            
            Txt = formatTxt.Value;

            // For a value like x"2">Name</x the field ID is 2 and Txt becomes Name; date fields
            // are reparsed and reformatted as the current culture's short date.
            if (formatTxt is Fld)
            {
                FormatTxtType = 3;

                int fieldID = int.Parse((formatTxt.Value.Split('"')[1]));
                int fieldStart = formatTxt.Value.IndexOf('>') + 1;
                int fieldEnd = formatTxt.Value.LastIndexOf('<');
                Txt = shape.Fields[fieldID].Type.Value == TypeFieldValue.Date
                    ? DateTime.Parse(formatTxt.Value.Substring(fieldStart, fieldEnd - fieldStart)).ToShortDateString()
                    : formatTxt.Value.Substring(fieldStart, fieldEnd - fieldStart);
            }
        }

        public FormatTxt GetFormatTxt()
        {
            // Cp and Pp are rebuilt with the integer between the first two quotes, or 0 if Txt has
            // none; codes 2 and 3 come back as Txt.
            string[] id = Txt.Split('"');
            int value = 0;
            //Fix for Fields
            if (id.Length > 1 && (FormatTxtType == 0 || FormatTxtType == 1))
                value = int.Parse(id[1]);
            switch (FormatTxtType)
            {
                case 0:
                    return new Cp(value);
                case 1:
                    return new Pp(value);
                default:
                    return new Txt(Txt);
            }
        }

        [XmlElement]
        public int FormatTxtType;
        [XmlElement]
        public string Txt;
    }
}
