/*
 * Holds the properties of a CAD image-style record and writes them as group-code/value fields. The
 * constructor creates each property as a column tied to its group code and registers the four
 * vectors with this element. WriteContent emits the fields in a fixed order: an opening 302 field,
 * the 290/291 flags, the vectors, 90 and 40, the child section, the optional render context and a
 * closing 303 field. Accessors read and change the column values, so each write uses whatever was
 * set last.
 */
using System.Globalization;
using SelneNo;

[Tag]
internal sealed partial class ImageRecordWriter : StyledElement
{
    private Vector3D origin;
    private SceneSectionWriter children;
    private Vector3D scale;
    private Vector3D offset;
    private Vector3D shadowOffset;
    public ImageRecordWriter()
    {
        // ColumnFactory returns a general column. The cast assumes code 290 yields a BoolProperty,
        // and an InvalidCastException results otherwise.
        visibleFlag = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad290);
        enabledFlag = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad291);
        origin = new Vector3D();
        // Each vector is bound to codes ten apart for X, Y and Z, here 10/20/30. These are the
        // same codes WriteContent later emits for it.
        origin = new Vector3D(CadGroupCode.Cad010,
            CadGroupCode.Cad020, CadGroupCode.Cad030);
        // All four vectors are registered with this element under the same decoded name argument.
        origin.SaveTo(StringDecoder.DecodeString(312963996), this);
        scale = new Vector3D();
        scale = new Vector3D(CadGroupCode.Cad011,
            CadGroupCode.Cad021, CadGroupCode.Cad031);
        scale.SaveTo(StringDecoder.DecodeString(312963996), this);
        offset = new Vector3D();
        offset = new Vector3D(CadGroupCode.Cad012,
            CadGroupCode.Cad022, CadGroupCode.Cad032);
        offset.SaveTo(StringDecoder.DecodeString(312963996), this);
        shadowOffset = new Vector3D();
        shadowOffset = new Vector3D(CadGroupCode.Cad013,
            CadGroupCode.Cad023, CadGroupCode.Cad033);
        shadowOffset.SaveTo(StringDecoder.DecodeString(312963996), this);
        widthSetting = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
        opacitySetting = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
        renderContext = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad271);
        // The child section starts empty and is written from WriteContent after the width and
        // opacity fields.
        children = new SceneSectionWriter();
    }

    public ShortProperty GetRenderContext() { return this.renderContext; }
    public void SetRenderContext(ShortProperty value) { renderContext = value; }
    public bool GetEnabled() { return enabledFlag.Value; }
    public void SetEnabled(bool value) { enabledFlag.Value = value; }
    public bool GetVisible() { return visibleFlag.Value; }
    public void SetVisible(bool value) { visibleFlag.Value = value; }

    public Vector3D GetShadowOffset() { return shadowOffset; }
    /// <summary>
    /// A replaced vector is still written under the literal codes 13/23/33, whatever codes the new
    /// object was built with.
    /// </summary>
    public void SetShadowOffset(Vector3D value) { shadowOffset = value; }
    public Vector3D GetOffset() { return offset; }
    public void SetOffset(Vector3D value) { offset = value; }
    public Vector3D GetScale() { return scale; }
    public void SetScale(Vector3D value) { scale = value; }
    public Vector3D GetOrigin() { return origin; }
    public void SetOrigin(Vector3D value) { origin = value; }

    public SceneSectionWriter GetChildren() { return children; }

    /// <summary>
    /// WriteContent calls WriteContent on this value, so a null section makes writing throw a
    /// NullReferenceException.
    /// </summary>
    public void SetChildren(SceneSectionWriter value) { children = value; }

    public int GetWidth() { return widthSetting.Value; }
    public void SetWidth(int value) { widthSetting.Value = value; }
    public double GetOpacity() { return opacitySetting.Value; }
    public void SetOpacity(double value) { opacitySetting.Value = value; }

    internal override void WriteContent(DocumentWriter stream, StreamContainer streamContainer)
    {
        // The opening 302 marker must come first and the 303 marker last, so the record's fields
        // sit between them.
        stream.WriteField(streamContainer, 302.ToString(CultureInfo.InvariantCulture), StringDecoder.DecodeString(312964006), AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 290.ToString(CultureInfo.InvariantCulture), GetVisible(), AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 291.ToString(CultureInfo.InvariantCulture), GetEnabled(), AutoCadVersion.NONE, 3, 1);

        // Codes are formatted with the invariant culture so the written text does not depend on
        // the machine's locale.
        stream.WriteField(streamContainer, 10.ToString(CultureInfo.InvariantCulture), GetOrigin().X, AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 20.ToString(CultureInfo.InvariantCulture), GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 30.ToString(CultureInfo.InvariantCulture), GetOrigin().Z, AutoCadVersion.NONE, 3, 1);

        stream.WriteField(streamContainer, 11.ToString(CultureInfo.InvariantCulture), GetScale().X, AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 21.ToString(CultureInfo.InvariantCulture), GetScale().Y, AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 31.ToString(CultureInfo.InvariantCulture), GetScale().Z, AutoCadVersion.NONE, 3, 1);

        // All three offset components are written only when the X binding is set. An offset with
        // only Y set skips 12/22/32 entirely.
        if (GetOffset().GetXBinding().IsSet)
        {
            stream.WriteField(streamContainer, 12.ToString(CultureInfo.InvariantCulture), GetOffset().X, AutoCadVersion.NONE, 3, 1);
            stream.WriteField(streamContainer, 22.ToString(CultureInfo.InvariantCulture), GetOffset().Y, AutoCadVersion.NONE, 3, 1);
            stream.WriteField(streamContainer, 32.ToString(CultureInfo.InvariantCulture), GetOffset().Z, AutoCadVersion.NONE, 3, 1);
        }

        // Shadow offset follows the same rule: X being unset suppresses all of 13/23/33.
        if (GetShadowOffset().GetXBinding().IsSet)
        {
            stream.WriteField(streamContainer, 13.ToString(CultureInfo.InvariantCulture), GetShadowOffset().X, AutoCadVersion.NONE, 3, 1);
            stream.WriteField(streamContainer, 23.ToString(CultureInfo.InvariantCulture), GetShadowOffset().Y, AutoCadVersion.NONE, 3, 1);
            stream.WriteField(streamContainer, 33.ToString(CultureInfo.InvariantCulture), GetShadowOffset().Z, AutoCadVersion.NONE, 3, 1);
        }

        stream.WriteField(streamContainer, 90.ToString(CultureInfo.InvariantCulture), GetWidth(), AutoCadVersion.NONE, 3, 1);
        stream.WriteField(streamContainer, 40.ToString(CultureInfo.InvariantCulture), GetOpacity(), AutoCadVersion.NONE, 3, 1);

        GetChildren().WriteContent(stream, streamContainer);
        // The render context goes through WriteOptional with its own column rather than a literal
        // code.
        stream.WriteOptional(streamContainer, GetRenderContext());
        stream.WriteField(streamContainer, 303.ToString(CultureInfo.InvariantCulture), StringDecoder.DecodeString(312678069), AutoCadVersion.NONE, 3, 1);
    }
}
