/*
 * Delegate that returns a texture name string from a thr texture, a name and a MemoryImage.
 */
using ZenviNor.FileFormats.GLB.Memory;

internal delegate string TextureNameResolver(thr texture, string name, MemoryImage image);
