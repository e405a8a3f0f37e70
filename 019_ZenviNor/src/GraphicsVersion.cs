/// <summary>
/// Two graphics versions; GraphicsVersion1 is 1, so GraphicsVersion1_1 takes 2 implicitly.
/// </summary>
internal enum GraphicsVersion
{
	GraphicsVersion1 = 1,
	GraphicsVersion1_1
}
