using ZenviNor.FileFormats.GLB;

/// <summary>
/// Represents an object that can be converted to GLTF data.
/// </summary>
internal interface IGltfConvertible
{
	/// <summary>
	/// Converts the current object to a generic GLTF node.
	/// </summary>
	GlbData ToGltf2();
}
