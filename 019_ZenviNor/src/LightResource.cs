/*
 * Holds the settings of a light resource block and moves them to and from a bit stream. The
 * settings are flags, a kind byte, an RGBA colour, intensity, range and three attenuation factors.
 * WriteCore fills the fields from an ArithmeticBitReader, and BuildCore writes them to a
 * RangeEncoder in the same order, so one reads back field for field what the other writes. The
 * accessors only store and return values.
 */
using System;
using Vector4F = ZenviNor.Vector4F;

/// <summary>
/// Represents a U3D object for light resource.
/// </summary>
internal sealed class LightResource : TreeNode9
{
    private UInt32 mFlags;
    private byte mKind;
    private Vector4F mColor;
    private float mIntensity;
    private float mRange;
    private float mConstantAttenuation;
    private float mLinearAttenuation;
    private float mQuadraticAttenuation;

    public LightResource(U3dScene container)
        : base(container)
    {
        // Marks the block with the light resource type at construction, before any field is read
        // or written.
        this.SetInfo(U3dBlockType.ResourceLightU3D);
    }

    public UInt32 GetFlags() => mFlags;

    public void SetFlags(UInt32 value)
    {
        mFlags = value;
    }

    public byte GetKind() => mKind;

    public void SetKind(byte value)
    {
        mKind = value;
    }

    public Vector4F GetColor() => mColor;

    public void SetColor(Vector4F value)
    {
        mColor = value;
    }

    public float GetIntensity() => mIntensity;

    public void SetIntensity(float value)
    {
        mIntensity = value;
    }

    public float GetRange() => mRange;

    public void SetRange(float value)
    {
        mRange = value;
    }

    public float GetConstantAttenuation() => mConstantAttenuation;

    public void SetConstantAttenuation(float value)
    {
        mConstantAttenuation = value;
    }

    public float GetLinearAttenuation() => mLinearAttenuation;

    public void SetLinearAttenuation(float value)
    {
        mLinearAttenuation = value;
    }

    public float GetQuadraticAttenuation() => mQuadraticAttenuation;

    public void SetQuadraticAttenuation(float value)
    {
        mQuadraticAttenuation = value;
    }

    protected override void WriteCore(ArithmeticBitReader readerContainer)
    {
        // This method reads rather than writes. It fills the block name and every field from the
        // reader in a fixed order that must match BuildCore, because reordering either side shifts
        // every later value.
        readerContainer.ReadString(out mBlockName);
        readerContainer.ReadUInt32(out mFlags);
        readerContainer.ReadByte(out mKind);
        // The four colour components arrive as separate singles in R, G, B, A order and are packed
        // into one Vector4F.
        readerContainer.ReadSingle(out float n1);
        readerContainer.ReadSingle(out float n2);
        readerContainer.ReadSingle(out float n3);
        readerContainer.ReadSingle(out float n4);
        SetColor(new Vector4F(n1, n2, n3, n4));
        readerContainer.ReadSingle(out mIntensity);
        readerContainer.ReadSingle(out mRange);
        readerContainer.ReadSingle(out mConstantAttenuation);
        readerContainer.ReadSingle(out mLinearAttenuation);
        readerContainer.ReadSingle(out mQuadraticAttenuation);
    }

    protected override void BuildCore(RangeEncoder stream)
    {
        // Mirrors WriteCore: block name, flags, kind, then the colour as four singles in R, G, B,
        // A order, then intensity, range and the constant, linear and quadratic attenuation.
        stream.WriteString(mBlockName);
        stream.WriteUInt32(mFlags);
        stream.WriteByte(mKind);
        stream.WriteSingle(GetColor().R);
        stream.WriteSingle(GetColor().G);
        stream.WriteSingle(GetColor().B);
        stream.WriteSingle(GetColor().A);
        stream.WriteSingle(mIntensity);
        stream.WriteSingle(mRange);
        stream.WriteSingle(mConstantAttenuation);
        stream.WriteSingle(mLinearAttenuation);
        stream.WriteSingle(mQuadraticAttenuation);
    }
}
