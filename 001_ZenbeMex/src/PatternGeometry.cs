/// <summary>
/// A geometry with fixed parameters: width 409, height 87 and origin 0, 0. These are passed once to
/// the base class and returned again by the getters. The constructor builds a default path with no
/// endpoints and two segments from constants, and it stores two more numbers and the value 6.
/// IsSpecialMode accepts mode 6 and no other. Segments are PointField values, and paths built from
/// them are PathBuilder instances tied to this geometry. PackPaths copies each path's two endpoint
/// coordinate arrays into one flat word array.
/// </summary>
internal sealed class PatternGeometry : ColorSpaceBase
{
	public PatternGeometry() : base(409, 87, 0, 0)
	{
		this.defaultPath = new PathBuilder(this, null, null);
		this.aoeh = this.CreateSegment(BigNumber2.eufq);
		this.aoei = this.CreateSegment(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.cgza(1246099996))));
		this.aoej = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.cgza(1246099885)));
		this.aoek = BigNumber2.eufr;
		this.aoel = 6;
	}
	private static readonly IFieldElement[] defaultSegments = new IFieldElement[]
	{
			new PointField(BigNumber2.eufq)
	};
	protected override CurveContext CloneEmpty()
	{
		return new PatternGeometry();
	}
	public override bool IsSpecialMode(int mode)
	{
		if (mode == 6)
		{
			return true;
		}
		return false;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override TreeNode4 GetPathBuilder()
	{
		return this.defaultPath;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetWidth()
	{
		return 409;
	}
	public override IFieldElement CreateSegment(BigNumber2 value)
	{
		return new PointField(value);
	}
	protected internal override TreeNode4 CreatePath(IFieldElement start, IFieldElement end)
	{
		return new PathBuilder(this, start, end);
	}
	protected internal override TreeNode4 CreatePathWithSegments(IFieldElement start, IFieldElement end, IFieldElement[] segments)
	{
		return new PathBuilder(this, start, end, segments);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsClosed()
	{
		return false;
	}
	public int GetDefaultWidth()
	{
		return 409;
	}
	public bool IsFixed()
	{
		return true;
	}
	public int GetHeight()
	{
		return 87;
	}
	public int GetOriginX()
	{
		return 0;
	}
	public int GetOriginY()
	{
		return 0;
	}
	public override ColorPack PackPaths(TreeNode4[] paths, int offset, int count)
	{
		// Each path takes two points of 7 words each, so 14 words per path. For count 3 the array
		// holds 42 words, and position ends at 42.
		ulong[] words = new ulong[count * 7 * 2];
		int position = 0;
		for (int i = 0; i < count; i++)
		{
			// Reads paths[offset] through paths[offset + count - 1], so that range must lie inside
			// the array.
			TreeNode4 path = paths[offset + i];
			WordArrays.cxcd(((PointField)path.bkne()).coordinates, 0, words, position);
			position += 7;
			WordArrays.cxcd(((PointField)path.bknf()).coordinates, 0, words, position);
			position += 7;
		}
		return new PatternGeometry.PackedPattern(this, words, count);
	}
	protected readonly PathBuilder defaultPath;

	private sealed class PackedPattern : PackedBase
	{
		private readonly PatternGeometry owner;
		private readonly ulong[] words;
		private readonly int count;

		internal PackedPattern(PatternGeometry owner, ulong[] words, int count)
		{
			this.owner = owner;
			this.words = words;
			this.count = count;
		}
	}
}
