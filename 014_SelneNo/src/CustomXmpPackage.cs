/// <summary>
/// The default constructor passes a fixed file name and type to the base package.
/// </summary>
internal sealed class CustomXmpPackage : SelneNo.Xmp.XmpPackage
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CustomXmpPackage" /> class.
	/// </summary>
	public CustomXmpPackage() : base(StringTable.GetString(1522532375), StringTable.GetString(1522532355))
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CustomXmpPackage" /> class.
	/// </summary>
	internal CustomXmpPackage(string fileName, string fileType) : base(fileName, fileType)
	{
	}
}
