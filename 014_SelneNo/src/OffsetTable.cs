/// <summary>
/// Wraps a rewound stream in a BinaryWriter and defines byte offsets for a fixed header, where each
/// offset is the previous one plus that field's width.
/// </summary>
internal sealed class OffsetTable
{
	private System.IO.BinaryWriter writer;

	public OffsetTable(System.IO.Stream stream)
	{
		// Writing starts at HeaderOffset, and a stream that cannot seek throws here.
		stream.Position = 0L;
		this.writer = new System.IO.BinaryWriter(stream);
	}

	internal static readonly int HeaderOffset = 0;

	/// <summary>
	/// Static initializers run in declaration order, so each offset must stay below the one it
	/// builds on.
	/// </summary>
	internal static readonly int VersionOffset = HeaderOffset + 4;

	internal static readonly int RecordCountOffset = VersionOffset + 4;

	internal static readonly int ChecksumOffset = RecordCountOffset + 4;

	internal static readonly int FlagsOffset = ChecksumOffset + 4;

	internal static readonly int LengthOffset = FlagsOffset + 4;

	internal static readonly int ReservedOffset = LengthOffset + 4;

	/// <summary>
	/// Reserved is 12 bytes wide, so the offsets run from Header 0 to Reserved 24 and then Data 36.
	/// </summary>
	internal static readonly int DataOffset = ReservedOffset + 12;

	internal static readonly int IndexOffset = DataOffset + 4;

	internal static readonly int TableCountOffset = IndexOffset + 4;

	internal static readonly int NameOffset = TableCountOffset + 4;

	internal static readonly int MetricsOffset = NameOffset + 4;

	internal static readonly int EncodingOffset = MetricsOffset + 4;

	internal static readonly int LocationOffset = EncodingOffset + 4;

	internal static readonly int StyleOffset = LocationOffset + 4;

	internal static readonly int BoundsOffset = StyleOffset + 4;

	/// <summary>
	/// Bounds is also 12 bytes wide, giving Extra 80 and End 84.
	/// </summary>
	internal static readonly int ExtraOffset = BoundsOffset + 12;

	internal static readonly int EndOffset = ExtraOffset + 4;
}
