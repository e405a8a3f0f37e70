/*
 * Returns null unless the stream's first XML node is a declaration. Otherwise it returns a
 * FileFormatInfo set to LoadFormat.Xml, whose encoding comes from a declaration attribute, or
 * UTF-8 when MN.t rejects that attribute.
 */
using System.Text;
using System.Xml;

using ZenbeMex;



internal static class XmlFormatDetector

{

    internal static FileFormatInfo Detect(tu stream)

    {

      stream.Y();

      string attribute;

      try

      {

        XmlTextReader xmlTextReader = HCB.t(stream.w());

        if (!xmlTextReader.Read() || xmlTextReader.NodeType != XmlNodeType.XmlDeclaration)

          return null;

        attribute = xmlTextReader.GetAttribute(YFP.O(-746453403));

      }

      catch (XmlException)

      {

        // Malformed XML counts as "not this format", so the exception is not propagated.
        return null;

      }

      FileFormatInfo fileFormatInfo = new FileFormatInfo();

      fileFormatInfo.V(LoadFormat.Xml);

      Encoding encoding = MN.t(attribute) ? Encoding.GetEncoding(attribute) : Encoding.UTF8;

      fileFormatInfo.U(encoding);

      return fileFormatInfo;

    }

}
