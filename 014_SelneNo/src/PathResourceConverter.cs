using System;
using SelneNo.FileFormats.Tiff.PathResources;

/// <summary>
/// Represents a PathResource factory
/// </summary>
internal static class PathResourceConverter
{
	/// <summary>
	/// Creates path resource instance.
	/// </summary>
	/// <param name="resourceBlock">The path resource data block.</param>
	/// <returns>PathResource instance.</returns>
	/// <exception cref="System.ArgumentNullException"><paramref name="resourceBlock">resourceBlock</paramref> is null.</exception>
	public static PathResource ToPathResource(NamedResource resourceBlock)
	{
		if (resourceBlock == null)
		{
			throw new ArgumentNullException("resourceBlock");
		}

		return TiffPathRecordFilter.IsPathClosingRecord(resourceBlock.GetId()) ? CreateNameResource(resourceBlock) : CreateRecordsResource(resourceBlock);
	}

	/// <summary>
	/// Creates path resource data block.
	/// </summary>
	/// <param name="resource">Path resource.</param>
	/// <returns>Created data block.</returns>
	/// <exception cref="System.ArgumentNullException"><paramref name="resource">resource</paramref> is null.</exception>
	public static NamedResource ToBlock(PathResource resource)
	{
		if (resource == null)
		{
			throw new ArgumentNullException("resource");
		}

		return TiffPathRecordFilter.IsPathClosingRecord(resource.BlockId) ? BuildNameBlock(resource) : BuildRecordsBlock(resource);
	}

	/// <summary>
	/// Create path resource instance from  path resource block.
	/// </summary>
	/// <param name="resourceBlock">Path resource block.</param>
	/// <returns>Created PathResource instance.</returns>
	private static PathResource CreateNameResource(NamedResource resourceBlock)
	{
		var nameLengh = resourceBlock.GetData()[0];
		var name = System.Text.Encoding.UTF8.GetString(resourceBlock.GetData(), 1, nameLengh);

		return new PathResource { BlockId = resourceBlock.GetId(), Name = name };
	}

	/// <summary>
	/// Creates path resource instance from path resource data block.
	/// </summary>
	/// <param name="resourceBlock">Path resource data block.</param>
	/// <returns>Created PathResource instance.</returns>
	private static PathResource CreateRecordsResource(NamedResource resourceBlock)
	{
		return new PathResource { BlockId = resourceBlock.GetId(), Name = resourceBlock.GetName(), Records = VectorPathRecordSerializer.FromBytes(resourceBlock.GetData()) };
	}

	/// <summary>
	/// Builds new path resource data block.
	/// </summary>
	/// <param name="resource">The path resource.</param>
	/// <returns>Created path resource data block.</returns>
	private static NamedResource BuildNameBlock(PathResource resource)
	{
		var nameBytes = System.Text.Encoding.UTF8.GetBytes(resource.Name);
		var nameLength = (byte)Math.Min(nameBytes.Length, byte.MaxValue);
		while (nameLength < nameBytes.Length && (nameBytes[nameLength] & 0xC0) == 0x80)
		{
			nameLength--;
		}
		var data = new byte[nameLength + 1 + 6];
		data[0] = nameLength;
		Array.Copy(nameBytes, 0, data, 1, nameLength);
		return new NamedResource(resource.BlockId, string.Empty, data);
	}

	/// <summary>
	/// Creates path resource data block.
	/// </summary>
	/// <param name="resource">The path resource.</param>
	/// <returns>Created path resource data block</returns>
	private static NamedResource BuildRecordsBlock(PathResource resource)
	{
		return new NamedResource(resource.BlockId, resource.Name, VectorPathRecordSerializer.ToBytes(resource.Records));
	}
}
