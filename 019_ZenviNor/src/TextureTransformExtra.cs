/*
 * Describes a texture reference by index and texture coordinate set; the two are written as JSON
 * properties and the index is validated against the root's logical textures. SetTextureTransform
 * attaches a TextureTransform extension built from offset, scale, rotation and an optional
 * coordinate override. It removes that extension instead when the new transform reports itself as
 * default.
 */
using System;
using System.Numerics;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.GLB.Validation;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;

internal class TextureTransformExtra : ExtraProperties
{
    private int textureIndex;
    /// <summary>
    /// Starts at 0, the same value that WriteJson passes as the texCoord default.
    /// </summary>
    private int? textureCoordinate = 0;

    internal TextureTransformExtra(Node node)
        : base(null)
    {
    }

    internal override void WriteJson(ValueWriter5 writer)
    {
        base.WriteJson(writer);
        // The index is always passed as a value with a null default, while texCoord is given 0 as
        // its default.
        JsonSerializable.SerializeProperty(writer, "index", new int?(textureIndex), null);
        JsonSerializable.SerializeProperty(writer, "texCoord", textureCoordinate, 0);
    }

    internal int GetTextureIndex()
    {
        return textureIndex;
    }

    internal void SetTextureIndex(int value)
    {
        textureIndex = value;
    }

    public TextureTransform GetTextureTransform()
    {
        return base.GetExtension<TextureTransform>();
    }

    public void SetTextureTransform(Vector2 offset, Vector2 scale, float rotation, int? coordinateOverride)
    {
        TextureTransform transform = new TextureTransform(this){TextureCoordinateOverride = coordinateOverride, Offset = offset, Scale = scale, Rotation = rotation};
        // A default transform is dropped rather than stored, so an earlier non-default transform
        // is removed too.
        if (transform.IsDefault())
        {
            this.RemoveExtensions<TextureTransform>();
            return;
        }
        this.SetExtension<TextureTransform>(transform);
    }

    protected override void OnValidateReferences(ValidationContext context)
    {
        context.IsNullOrIndex<Texture>("Index", new int?(textureIndex), context.Root.LogicalTextures);
        base.OnValidateReferences(context);
    }
}
