/*
 * Holds fixed string keys: a texture file name, two identical face-texture name templates taking
 * three format arguments, and two plain labels.
 */
using ZenviNor.Extensions;

[StringValue]
internal sealed class KnownNames
{
    public static readonly string FirstKey = "Texture.png";
    public static readonly string SecondKey = "texture/face_{0}_{1}_{2}.png";
    public static readonly string ThirdKey = "texture/face_{0}_{1}_{2}.png";
    public static readonly string FourthKey = "Unit";
    public static readonly string FifthKey = "Segments";
}
