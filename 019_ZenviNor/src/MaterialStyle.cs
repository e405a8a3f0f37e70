/*
 * Serializable scalar holding two Color values and an ImageKind3 texture behind plain getter and
 * setter pairs, with nothing validated or derived.
 */
using System;

using ZenviNor;

[Serializable]
internal sealed class MaterialStyle : ScalarBase
{
    private Color ambientColor;
    private Color diffuseColor;
    private ImageKind3 texture;

    public Color GetAmbientColor() => ambientColor;

    public void SetAmbientColor(Color value) => ambientColor = value;

    public Color GetDiffuseColor() => diffuseColor;

    public void SetDiffuseColor(Color value) => diffuseColor = value;

    public ImageKind3 GetTexture() => texture;

    public void SetTexture(ImageKind3 value) => texture = value;
}
