/// <summary>
/// XML node carrying the declaration's version, encoding, standalone value and text.
/// </summary>
internal interface IXmlDeclaration : IXmlNode
{
    string XmlVersion();

    string XmlEncoding();

    string XmlStandalone();

    string DeclarationText();
}
