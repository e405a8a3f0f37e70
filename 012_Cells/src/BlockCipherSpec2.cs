/// <summary>
/// Configures a BlockCipherBase with the fixed values 233, 74, 0 and 0 and acts as the factory for
/// the CipherEngine2 and KeyParameterWrapper objects built on it. BuildKeyState packs the bcqv
/// arrays of a run of IPoint values into one ulong buffer, which the nested KeyState holds together
/// with its owner and the point count.
/// </summary>
internal sealed class BlockCipherSpec2 : BlockCipherBase
{
	protected readonly CipherEngine2 Engine;

	private static readonly FieldElement2[] DefaultElements = new FieldElement2[] { new KeyParameterWrapper(BigNumber2.anva) };

	public BlockCipherSpec2()
		: base(233, 74, 0, 0)
	{
		// Engine is built before the inherited fields are assigned, with null for both elements.
		Engine = new CipherEngine2(this, null, null);
		bhhv = CreateKeyParameter(BigNumber2.anva);
		bhhw = CreateKeyParameter(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188320428))));
		bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188320314)));
		bhhy = BigNumber2.anvb;
		bhhz = 6;
	}

	protected override FieldContext CreateCopy()
	{
		// Returns a new instance rather than copying this one; the constructor sets the same
		// values each time.
		return new BlockCipherSpec2();
	}

	public override bool IsSupportedMode(int mode)
	{
		// Only mode 6 is accepted, the same value the constructor assigns to bhhz.
		if (mode != 6)
		{
			return false;
		}
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override IPoint Context()
	{
		return Engine;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int BlockSize()
	{
		return 233;
	}

	public override FieldElement2 CreateKeyParameter(BigNumber2 value)
	{
		return new KeyParameterWrapper(value);
	}

	protected internal override IPoint CreateEngine(FieldElement2 first, FieldElement2 second, bool compressed)
	{
		return new CipherEngine2(this, first, second, compressed);
	}

	protected internal override IPoint CreateEngineWithParams(FieldElement2 first, FieldElement2 second, FieldElement2[] parameters, bool compressed)
	{
		return new CipherEngine2(this, first, second, parameters, compressed);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsStreaming()
	{
		return false;
	}

	public int GetBlockSize()
	{
		return 233;
	}

	public bool SupportsIv()
	{
		return true;
	}

	public int GetKeySize()
	{
		return 74;
	}

	public int GetIvSize()
	{
		return 0;
	}

	public int GetTagSize()
	{
		return 0;
	}

	public override Buffers BuildKeyState(IPoint[] array, int offset, int count)
	{
		// Each point adds two four-word groups, from brqz and then from brra, so the buffer holds
		// count * 8 ulongs; with count 3 that is 24 words, and point i starts at word 8 * i.
		ulong[] array2 = new ulong[count * 4 * 2];
		int num = 0;
		for (int i = 0; i < count; i++)
		{
			IPoint point = array[offset + i];
			ArrayHelper2.alpr(((KeyParameterWrapper)point.brqz()).bcqv, 0, array2, num);
			num += 4;
			ArrayHelper2.alpr(((KeyParameterWrapper)point.brra()).bcqv, 0, array2, num);
			num += 4;
		}
		return new KeyState(this, array2, count);
	}

	private sealed class KeyState : DataSourceBase
	{
		private readonly BlockCipherSpec2 owner;

		private readonly ulong[] words;

		private readonly int count;

		internal KeyState(BlockCipherSpec2 owner, ulong[] words, int count)
		{
			this.owner = owner;
			this.words = words;
			this.count = count;
		}
	}
}
