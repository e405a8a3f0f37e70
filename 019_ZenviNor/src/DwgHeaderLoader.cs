/// <summary>
/// Identifies a DWG stream from its first six bytes, decodes those bytes to a version label and
/// stores the label in a DimensionData. TryLoad is a probe that does not throw: it checks the label
/// against NameRegistry3's reserved names. ReadBody instead requires a supported version and throws
/// an invalid-format error for the Dwg format when the check fails. On success, ReadBody writes the
/// label into the document header's ACADVER entry. Both paths rewind the stream to position 0 after
/// reading the signature, so whatever reads next starts from the first byte.
/// </summary>
internal sealed class DwgHeaderLoader : HandlerBase
{
    private global::System.IO.Stream stream;

    private global::DimensionData versionData;

    private global::CadDocument2 document;

    private byte[] signature;

    public DwgHeaderLoader(global::System.IO.Stream source, global::CadDocument2 image)
    {
        document = image;
        stream = source;
        versionData = new global::DimensionData();
        signature = new byte[6];
    }

    public bool TryLoad()
    {
        bool dval = false;
        // A stream of six bytes or fewer is rejected before anything is read, so TryLoad returns
        // false and the stream position is left untouched.
        if (stream.Length > 6L)
        {
            signature = global::ByteConverter.ReadBytes(stream, 6);
            stream.Position = 0L;
            dval = IsKnownVersion();
        }

        return dval;
    }

    public override void ReadBody()
    {
        signature = global::ByteConverter.ReadBytes(stream, 6);
        stream.Position = 0L;
        ValidateVersion();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public global::DimensionData GetVersionStore()
    {
        return versionData;
    }

    private bool IsKnownVersion()
    {
        string s = global::ByteConverter.DecodeString(signature, 0, 6, (global::CodePageSettings)null, global::ZenviNor.CodePages.Default);
        // The only difference from IsSupportedVersion is which registry check is used: IsReserved
        // here, IsSupported there.
        bool result = global::NameRegistry3.IsReserved(s);
        if (result)
        {
            // The label is written only on a match, so a failed check leaves any earlier label in
            // versionData unchanged.
            versionData.SetLabel(s);
        }

        return result;
    }

    private bool IsSupportedVersion()
    {
        string s = global::ByteConverter.DecodeString(signature, 0, 6, (global::CodePageSettings)null, global::ZenviNor.CodePages.Default);
        bool result = global::NameRegistry3.IsSupported(s);
        if (result)
        {
            versionData.SetLabel(s);
        }

        return result;
    }

    private void ValidateVersion()
    {
        if (!IsSupportedVersion())
        {
            throw new global::ExceptionFactory2().CreateInvalidFormat(global::CadFileFormat2.Dwg);
        }

        UpdateVersionHeader();
    }

    private void UpdateVersionHeader()
    {
        global::System.Collections.Generic.Dictionary<global::ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute, global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Cad.CadParameters.CadParameter>> headerProperties = document.GetHeader().HeaderProperties;
        // When an ACADVER entry already exists, its first parameter is cast to a string parameter
        // and its value is overwritten. Otherwise a new one-item list is built and added under
        // ACADVER.
        if (headerProperties.ContainsKey(global::ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER))
        {
            ((global::ZenviNor.FileFormats.Cad.CadParameters.CadStringParameter)(object)headerProperties[global::ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER][0]).Value = versionData.GetLabel();
        }
        else
        {
            global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Cad.CadParameters.CadParameter> dval = new global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Cad.CadParameters.CadParameter>();
            // The new parameter is created with the Cad001 attribute and holds the decoded label
            // as its value.
            global::ZenviNor.FileFormats.Cad.CadParameters.CadParameter dval2 = global::CadParameterFactory.CreateParameter(global::ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, (object)versionData.GetLabel());
            dval.Add(dval2);
            document.GetHeader().HeaderProperties.Add(global::ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER, dval);
        }
    }
}
