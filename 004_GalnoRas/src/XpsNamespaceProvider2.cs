/// <summary>
/// Supplies fixed namespace strings for an OpenXPS document by overriding each XmlNamespaceSet
/// getter with a constant. The document-structure getter and its alias return the same value. The
/// core, package and relationship getters share one base namespace. Discard control, resource
/// dictionary key and signature definitions use paths under that base, and the two print-schema
/// getters use their own separate root. No state is held, so every call returns the same string.
/// </summary>
internal sealed class XpsNamespaceProvider2 : XmlNamespaceSet
{
    public override string GetDocumentStructureNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0/documentstru cture";
    }

    public override string GetOxpsNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0";
    }

    public override string GetOxpsPackageNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0";
    }

    public override string GetOxpsRelationshipNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0";
    }

    public override string GetDiscardControlNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0/discard-control";
    }

    public override string GetResourceDictionaryKeyNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0/resourcedictionary-key";
    }

    public override string GetSignatureDefinitionsNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0/signature-definitions";
    }

    public override string GetDocumentStructureAliasNamespace()
    {
        return "http://schemas.openxps.org/oxps/v1.0/documentstru cture";
    }

    public override string GetPrintSchemaFrameworkNamespace()
    {
        return "http://schemas.microsoft.com/windows/2003/08/printing/printsche maframework";
    }

    public override string GetPrintSchemaKeywordsNamespace()
    {
        return "http://schemas.microsoft.com/windows/2003/08/printing/printsche makeywords";
    }
}
