/*
 * Holds a lit-texture shader block of a U3D scene: mode, scale, U and V wrap, filter, usage mask,
 * format, texture name and a list of layer records. WriteCore reads these fields from an
 * ArithmeticBitReader, and BuildCore writes them to a RangeEncoder in the same order, so the two
 * must change together. The low eight bits of the usage mask decide which layer records are
 * present when reading.
 */
#nullable disable
using System;
using System.Collections.Generic;

#nullable enable

internal sealed class TextureState : TreeNode9
{
    private uint mode;
    private float scale;
    private uint wrapU;
    private uint wrapV;
    private uint filter;
    private uint usageMask;
    private uint format;
    private string textureName;
    private List<SceneNodeRecord> layers;

    /// <summary>
    /// Starts with an empty layer list so that WriteCore can append to it.
    /// </summary>
    public TextureState(U3dScene scene)
      : base(scene)
    {
        this.SetInfo(U3dBlockType.ResourceLitTextureShaderU3D);
        this.SetLayers(new List<SceneNodeRecord>());
    }

    public uint GetMode() => this.mode;

    public void SetMode(uint value) => this.mode = value;

    public float GetScale() => this.scale;

    public void SetScale(float value) => this.scale = value;

    public uint GetWrapU() => this.wrapU;

    public void SetWrapU(uint value) => this.wrapU = value;

    public uint GetWrapV() => this.wrapV;

    public void SetWrapV(uint value) => this.wrapV = value;

    public uint GetFilter() => this.filter;

    public void SetFilter(uint value) => this.filter = value;

    public uint GetUsageMask() => this.usageMask;

    public void SetUsageMask(uint value) => this.usageMask = value;

    public uint GetFormat() => this.format;

    public void SetFormat(uint value) => this.format = value;

    public string GetName4() => this.textureName;

    public void SetName4(string value) => this.textureName = value;

    public List<SceneNodeRecord> GetLayers() => this.layers;

    public void SetLayers(List<SceneNodeRecord> value) => this.layers = value;

    protected override void WriteCore(
      ArithmeticBitReader reader)
    {
        // The inherited deoa string comes first, ahead of this block's own fields.
        reader.ReadString(out this.deoa);
        reader.ReadUInt32(out this.mode);
        reader.ReadSingle(out this.scale);
        reader.ReadUInt32(out this.wrapU);
        reader.ReadUInt32(out this.wrapV);
        reader.ReadUInt32(out this.filter);
        reader.ReadUInt32(out this.usageMask);
        reader.ReadUInt32(out this.format);
        reader.ReadString(out this.textureName);
        // Reading appends to the current layer list, so reading into a state that already has
        // layers keeps the old layers.
        for (uint index = 0; index < 8U; ++index)
        {
            // Each set bit among bits 0 to 7 means one layer record follows, and higher bits are
            // ignored. For example, a mask of 5 (binary 101) reads two records, for bits 0 and 2.
            if (((int) this.usageMask & 1 << (int) index) > 0)
            {
                SceneNodeRecord layer = new SceneNodeRecord();
                layer.ReadFrom(reader);
                this.GetLayers().Add(layer);
            }
        }
    }

    /// <summary>
    /// Every layer in the list is written, so the list length must equal the number of set bits
    /// among the mask's low eight bits, or a reader will read a different number of records.
    /// </summary>
    protected override void BuildCore(
      RangeEncoder encoder)
    {
        encoder.WriteString(this.deoa);
        encoder.WriteUInt32(this.mode);
        encoder.WriteSingle(this.scale);
        encoder.WriteUInt32(this.wrapU);
        encoder.WriteUInt32(this.wrapV);
        encoder.WriteUInt32(this.filter);
        encoder.WriteUInt32(this.usageMask);
        encoder.WriteUInt32(this.format);
        encoder.WriteString(this.textureName);
        // The layer records follow the name with no count; the mask bits tell the reader which
        // layers are present.
        foreach (SceneNodeRecord layer in this.GetLayers())
            layer.WriteTo(encoder);
    }

    /// <summary>
    /// Builds a label that puts resource strings around the block name and the texture name.
    /// </summary>
    public override string ToString() => ResourceStrings2.GetString(-923423741) + this.GetName() + ResourceStrings2.GetString(-923423236) + this.GetName4() + ResourceStrings2.GetString(-923309250);
}
