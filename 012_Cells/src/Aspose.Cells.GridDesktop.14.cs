/// <summary>
/// Collects several unrelated internal types. DialPainter draws an outlined ellipse, two small
/// filled ellipses and a curve whose bend follows the shape's first adjustment value.
/// TypeNameResolver turns attribute text into an ASN.1 object chosen by object identifier.
/// DoubleSequence and PointData expose or read numeric data. KeyStreamCipher2 is a 64-byte-block
/// XOR stream cipher built on the Salsa20 core, and it needs Initialize before any byte is
/// transformed. CombinedBranch merges several child cursors through one shared reader, and
/// WordTableRecord writes a long list of 16-bit entries as a first record plus continuation pieces.
/// </summary>
internal sealed class DialPainter : ShapeBase2
{
    internal override void Paint()
    {
        // maxRect supplies the full width and height, and every inner part below is placed as a
        // fraction of these two numbers.
        System.Drawing.RectangleF maxRect = this.RenderContext.rlu();

        float maxWidth = maxRect.Width;
        float maxHeight = maxRect.Height;

        // Alter Smoothing Mode (anti-aliasing) of the graphics object to AntiAlias
        System.Drawing.Drawing2D.GraphicsState state = this.Canvas3.lpx();
        this.Canvas3.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);

        float left = this.startX;
        float top = this.startY;

        // The outer ellipse fills the whole rect from startX/startY, and its path also shapes the
        // fill brush.
        System.Drawing.RectangleF rect = new System.Drawing.RectangleF((left), (top), maxWidth, maxHeight);
        System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();
        gPath.AddEllipse(rect);
        System.Drawing.Brush b = CanvasPainter.CreateFillBrush(this.RenderContext.rlv(), gPath);
        OutlinePen p = CanvasPainter.CreateOutlinePen(this.RenderContext.rlw());

        this.Canvas3.lpn(b, rect);
        this.Canvas3.lpn(p, rect);

        System.Drawing.Drawing2D.GraphicsPath gPath1 = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Drawing2D.GraphicsPath circlePath1 = gPath1;
        // The first small ellipse is 10% of the width and height, with its corner 30% across and
        // 30% down, offset by rlq/rlr plus Space; for 200x100 that gives a 20x10 ellipse at 60 and
        // 30 plus the offsets.
        circlePath1.AddEllipse(this.RenderContext.rlq() + maxWidth * .3f + this.Space, this.RenderContext.rlr() + maxHeight * .3f + this.Space, maxWidth * .1f, maxHeight * .1f);
        System.Drawing.Brush sourceBrush = null;

        // When arxc() is true, the brush is built for the small ellipse's own path; otherwise it
        // is laid out over the outer rect.
        if (this.RenderContext.rlv().arxc())
        {
            sourceBrush = CanvasPainter.CreateFillBrushAt(this.RenderContext.rlv(), gPath1, 0.8f, 0);
        }
        else
        {
            sourceBrush = CanvasPainter.CreateFillBrushForRectOffset(this.RenderContext.rlv(), rect, 0.8f, 0);
        }

        this.Canvas3.lpn(sourceBrush, this.RenderContext.rlq() + maxWidth * .3f + this.Space, this.RenderContext.rlr() + maxHeight * .3f + this.Space, maxWidth * .1f, maxHeight * .1f);
        this.Canvas3.lpn(p, this.RenderContext.rlq() + maxWidth * .3f + this.Space, this.RenderContext.rlr() + maxHeight * .3f + this.Space, maxWidth * .1f, maxHeight * .1f);

        System.Drawing.Drawing2D.GraphicsPath gPath2 = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Drawing2D.GraphicsPath circlePath2 = gPath2;
        // The second small ellipse has the same size and height as the first but sits 60% across.
        circlePath2.AddEllipse(this.RenderContext.rlq() + maxWidth * .6f + this.Space, this.RenderContext.rlr() + maxHeight * .3f + this.Space, maxWidth * .1f, maxHeight * .1f);
        System.Drawing.Brush targetBrush = null;

        if (this.RenderContext.rlv().arxc())
        {
            targetBrush = CanvasPainter.CreateFillBrushAt(this.RenderContext.rlv(), gPath2, 0.8f, 0);
        }
        else
        {
            targetBrush = CanvasPainter.CreateFillBrushForRectOffset(this.RenderContext.rlv(), rect, 0.8f, 0);
        }

        this.Canvas3.lpn(targetBrush, this.RenderContext.rlq() + maxWidth * .6f + this.Space, this.RenderContext.rlr() + maxHeight * .3f + this.Space, maxWidth * .1f, maxHeight * .1f);
        this.Canvas3.lpn(p, this.RenderContext.rlq() + maxWidth * .6f + this.Space, this.RenderContext.rlr() + maxHeight * .3f + this.Space, maxWidth * .1f, maxHeight * .1f);


        // The curve's chord starts 2/9 of the width in and spans 5/9, so it ends at 7/9; its
        // midline lies at 0.7H + 0.05H, which is 75% of the height.
        float gaugeWidth = 2 * maxWidth / 9f;
        float gaugeHeight = 7 * maxHeight / 10f;

        float arcWidth = 5 * maxWidth / 9f;
        float arcHeight = maxHeight / 10;

        float arcAngle = 0;
        float radius = 0;
        float arcAngleForDraw = 0f;

        // The first adjustment gives a vertical offset of (yValue − 16473) / 1888 × arcHeight,
        // which is negative below 16473 and zero at it; 18361 gives +arcHeight and 14585 gives
        // −arcHeight. With no adjustments the offset defaults to half of arcHeight.
        if (this.RenderContext.rkv.amgj.Count > 0)
        {
            float yValue = System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.rkv.amgj[0]).aygm());
            if (yValue < 16473)
            {
                arcAngle = -(16473 - yValue) / 1888 * arcHeight;
            }
            else if (yValue == 16473)
            {
                arcAngle = 0;
            }
            else
            {
                arcAngle = ((yValue - 16473) / 1888) * arcHeight;
            }
        }
        else
        {
            arcAngle = 0.5f * arcHeight;
        }

        float arcAngleAbs = System.Math.Abs(arcAngle);


        // The zero check avoids dividing by zero. The radius is |a| + w²/(16|a|), which is the
        // circle through the chord ends with a rise of 2|a|; for w=50 and a=5, r=36.25, and r −
        // sqrt(r² − 25²) = 10. The half-sweep θ = asin((w/2)/r) is about 43.6° here.
        if (arcAngleAbs != 0)
        {
            radius = (16 * arcAngleAbs * arcAngleAbs + arcWidth * arcWidth) / 16 / arcAngleAbs;
            arcAngleForDraw = System.Convert.ToSingle(180 * System.Math.Asin((arcWidth / 2) / radius) / System.Math.PI);
        }

        if (arcAngle < 0)
        {
            // For a negative offset, the circle's top sits at midline − |a| and the sweep is
            // centred on 270°, the top in y-down coordinates. The arc bulges upward, and its ends
            // land at midline + |a|.
            this.Canvas3.lpn(p, gaugeWidth + arcWidth / 2 - radius + this.Space + this.RenderContext.rlq(), gaugeHeight + arcHeight / 2 - arcAngleAbs + this.Space + this.RenderContext.rlr(), 2 * radius, 2 * radius, 270 - arcAngleForDraw, 2 * arcAngleForDraw);
        }
        else if (arcAngle > 0)
        {
            // For a positive offset, the circle's bottom sits at midline + |a| and the sweep is
            // centred on 90°, the bottom. The arc sags downward, and its ends land at midline −
            // |a|.
            this.Canvas3.lpn(p, gaugeWidth + arcWidth / 2 - radius + this.Space + this.RenderContext.rlq(), gaugeHeight + arcHeight / 2 + arcAngleAbs - 2 * radius + this.Space + this.RenderContext.rlr(), 2 * radius, 2 * radius, 90 - arcAngleForDraw, 2 * arcAngleForDraw);
        }
        else
        {
            // A zero offset draws a straight line along the midline across the chord.
            this.Canvas3.lpo(p, gaugeWidth + this.Space + this.RenderContext.rlq(), gaugeHeight + arcHeight / 2 + this.Space + this.RenderContext.rlr(), gaugeWidth + arcWidth + this.Space + this.RenderContext.rlq(), gaugeHeight + arcHeight / 2 + this.Space + this.RenderContext.rlr());
        }

        // base.pdx() runs while anti-aliasing is still on, before the saved state comes back.
        base.pdx();
        this.Canvas3.lpn(state);

        gPath.Dispose();
        gPath1.Dispose();
        gPath2.Dispose();
        b.Dispose();
        // Both small-ellipse brushes are assigned in every branch, so they are non-null here.
        sourceBrush.Dispose();
        targetBrush.Dispose();
        p.Dispose();
    }
}
/// <summary>
/// Converts attribute text into an ASN.1 object whose concrete type depends on the attribute's
/// object identifier.
/// </summary>
internal sealed class TypeNameResolver : ParserBase
{
    public override Asn1Object Parse(ObjectIdentifier type, string text)
    {
        Asn1Object result = null;
    	
        // Text starting with '#' is parsed by ParseSegment from index 1. An IOException is
        // rethrown as a plain Exception with the identifier appended, so the caller can see which
        // attribute failed.
        if (text.Length > 0 && text[0] == '#')
        {
            try
            {
                Asn1Object stream = base.ParseSegment(text, 1);
                result = stream;
                return result;
            }
            catch (System.IO.IOException)
            {
                throw new System.Exception(StringPool.Lookup(-188301835) + type.GetIdentifier());
            }
        }


        // Only one leading backslash is removed, and this happens after the '#' check; text `\#ab`
        // therefore becomes `#ab` and is kept as a string, not parsed.
        if (text.Length > 0)
        {
            if (text[0] == '\\')
            {
                text = text.Substring(1);
            }
        }

        // Identifiers that match none of these checks fall through to DerUtf8String. Empty text
        // skips both prefix checks and is still wrapped.
        if (type.Equals(AlternateKey.nnr) || type.Equals(AlternateKey.nnv))
        {
            return new DescriptorBase2(text);
        }

        if (type.Equals(AlternateKey.nng))
        {
            return new IsoDateTimeValue(text);
        }
        if (type.Equals(AlternateKey.nmo) || type.Equals(AlternateKey.nmu) || type.Equals(AlternateKey.nne) || type.Equals(AlternateKey.nno))
        {
            return new PointerTypeRef(text);
        }
        
        return new DerUtf8String(text);
    }

}
/// <summary>
/// Exposes a double array by index through ArrayBase, and it stores the caller's array reference
/// itself.
/// </summary>
internal sealed class DoubleSequence : ArrayBase
{
    private readonly double[] values;
    internal DoubleSequence(double[] values, string[] names)
		:    base(names)
	{
		this.values = values;
	}
    /// <summary>
    /// The base receives 1 when single is true and the array length otherwise, yet Length() reports
    /// the array length in both cases.
    /// </summary>
    internal DoubleSequence(double[] values, bool single)
		:    base((single ? 1 : values.Length))
	{
		this.values = values;
	}
    [System.Runtime.CompilerServices.SpecialName]
	internal override int Length()
	{
		return this.values.Length;
	}
    /// <summary>
    /// The double is boxed, and an index outside the array throws IndexOutOfRangeException.
    /// </summary>
    internal override object GetValue(int index)
	{
		return this.values[index];
	}
}
internal sealed class PointData
{
    internal double X;
    internal double Y;
    /// <summary>
    /// Reads a length prefix, then loops over tags: field 1 sets X, field 2 sets Y, and any other
    /// field is skipped by its wire type so that unknown fields do not stop parsing. Fields that
    /// never appear stay 0, and a repeated field keeps its last value.
    /// </summary>
    internal static PointData Read(ByteReader2 reader)
    {
        PointData result = new PointData();
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.fieldNumber)
            {
                default:
                    {
                        reader.SkipField(token.wireType);
                        continue;
                    }
                case 0:
                    {
                        // This break only leaves the switch, reaching the return below; every
                        // other case continues the loop.
                        break;
                    }
                case 1:
                    {
                        result.X = reader.ReadFloat();
                        continue;
                    }
                case 2:
                    {
                        result.Y = reader.ReadFloat();
                        continue;
                    }
            }
            return result;
        }
    }
}
/// <summary>
/// State holds 16 words: constants at 0, 5, 10 and 15, the key at 1–4 and 11–14, the nonce at 6–7
/// and a block counter at 8–9. Each 64-byte keystream block comes from RunRounds over State.
/// </summary>
internal class KeyStreamCipher2 : IStreamCipher
{
    internal readonly uint[] State = new uint[16];
    internal readonly uint[] Block = new uint[16];
    /// <summary>
    /// keyStream holds the current block, and index is the next byte to use from 0 to 63; an index
    /// of 0 means a fresh block is needed.
    /// </summary>
    private byte[] keyStream = new byte[64];
    protected int BlockSize;
    private int index;
    private bool initialised;
    /// <summary>
    /// counter0 to counter2 form a 96-bit count of processed bytes that is used only by the limit
    /// checks.
    /// </summary>
    private uint counter0;
    private uint counter1;
    private uint counter2;
    public KeyStreamCipher2(int rounds)
    {
        // Rounds must be positive and even because RunRounds performs two rounds per loop pass; 20
        // is accepted, while 0 or 7 is rejected.
        if (rounds <= 0 || (rounds & 1) != 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188399020));
        }
        this.BlockSize = rounds;
    }
    public static readonly int DefaultRounds = 20;
    private static readonly uint[] ConstantWords = ArrayUtil.bgqy(Base64Codec.aeer((StringPool.Lookup(-188399099))), 0, 8);
    protected static readonly byte[] ConstantsOne = Base64Codec.aeer((StringPool.Lookup(-188398878)));
    protected static readonly byte[] ConstantsTwo = Base64Codec.aeer((StringPool.Lookup(-188398853)));
	internal void CopyConstants(int keyLength, uint[] target, int offset)
	{
		// A 16-byte key selects words 0–3, and a 32-byte key selects words 4–7, since (32 − 16) /
		// 4 = 4.
		int num = (keyLength - 16) / 4;
		target[offset] = KeyStreamCipher2.ConstantWords[num];
		target[offset + 1] = KeyStreamCipher2.ConstantWords[num + 1];
		target[offset + 2] = KeyStreamCipher2.ConstantWords[num + 2];
		target[offset + 3] = KeyStreamCipher2.ConstantWords[num + 3];
	}
	/// <summary>
	/// The parameters must be a CascadeStream carrying a nonce of NonceLength() bytes. A null key
	/// is allowed only after an earlier successful Initialize: it keeps the old key and swaps only
	/// the nonce. Reset then rewinds the counters.
	/// </summary>
	public virtual void Initialize(bool forEncryption, CipherParameters parameters)
	{
		byte[] nonce = null;
		CascadeStream withNonce = parameters as CascadeStream;
		if (!(parameters is CascadeStream))
		{
			throw new System.ArgumentException(this.GetText() + (StringPool.Lookup(-188398896)), (StringPool.Lookup(-188398923)));
		}
		byte[] suppliedNonce = withNonce.atmi();
		if (suppliedNonce != null)
		{
			nonce = suppliedNonce;
		}
		if (nonce == null || nonce.Length != this.NonceLength())
		{
			throw new System.ArgumentException(this.GetText() + (StringPool.Lookup(-188398914)) + this.NonceLength().ToString() + (StringPool.Lookup(-188398959)));
		}
		CipherParameters keyParameters = withNonce.atmj();
		if (keyParameters == null)
		{
			if (!this.initialised)
			{
				throw new System.InvalidOperationException(this.GetText() + (StringPool.Lookup(-188398238)));
			}
            SetKey(null, nonce);
		}
		else
		{
			if (!(keyParameters is KeyBytes))
			{
				throw new System.ArgumentException(this.GetText() + (StringPool.Lookup(-188398303)));
			}
            SetKey(((KeyBytes)keyParameters).GetKey(), nonce);
		}
        Reset();
		this.initialised = true;
	}
	protected virtual int NonceLength()
	{
		return 8;
	}
    [System.Runtime.CompilerServices.SpecialName]
    public virtual string GetText()
	{
		string text = (StringPool.Lookup(-188398104));
		if (this.BlockSize != KeyStreamCipher2.DefaultRounds)
		{
			text = text + (StringPool.Lookup(-187744852)) + this.BlockSize.ToString();
		}
		return text;
	}
    public virtual byte Transform(byte input)
	{
		// The limit is checked for each byte. At index 0 a block is generated before the counter
		// advances, so the first byte after Reset uses counter 0; the &63 wraps the index after 64
		// bytes.
		if (this.LimitExceeded())
		{
			throw new CipherException((StringPool.Lookup(-188398082)));
		}
		if (this.index == 0)
		{
			GenerateKeyStream(this.keyStream);
            IncrementCounter();
		}
		byte result = (byte)(this.keyStream[this.index] ^ input);
		this.index = (this.index + 1 & 63);
		return result;
	}
    protected virtual void IncrementCounter()
	{
        // State[8] is the low word of a 64-bit block counter and carries into State[9] when it
        // wraps to zero.
        ref uint var = ref State[8];
        var += 1u;
        if (var == 0u)
        {
            State[9]++;
        }	
    }

    /// <summary>
    /// Works like Transform for each byte but checks the limit once for the whole length. It shares
    /// index with Transform, so the two can be mixed and resume mid-block.
    /// </summary>
    public virtual void TransformBlock(byte[] input, int inOff, int length, byte[] output, int outOff)
	{
		if (!this.initialised)
		{
			throw new System.InvalidOperationException(this.GetText() + (StringPool.Lookup(-188386748)));
		}
		ArgumentGuard.CheckInputLength(input, inOff, length, (StringPool.Lookup(-188386451)));
		ArgumentGuard.CheckOutputLength(output, outOff, length, (StringPool.Lookup(-188389629)));
		if (this.LimitExceeded((uint)length))
		{
			throw new CipherException((StringPool.Lookup(-188398170)));
		}
		for (int i = 0; i < length; i++)
		{
			if (this.index == 0)
			{
				GenerateKeyStream(this.keyStream);
                IncrementCounter();
			}
			output[i + outOff] = (byte)(this.keyStream[this.index] ^ input[i + inOff]);
			this.index = (this.index + 1 & 63);
		}
	}

    public virtual void Reset()
	{
		this.index = 0;
		this.ResetLimitCounter();
		ResetState();
	}

    protected virtual void ResetState()
	{
		this.State[8] = 0u;
		this.State[9] = 0u;
	}
	protected virtual void SetKey(byte[] key, byte[] nonce)
	{
		// A null key leaves the earlier constants and key words in place. For a 16-byte key, both
		// key slots are filled from bytes 0–15 because key.Length − 16 is 0, while a 32-byte key
		// fills the second slot from bytes 16–31.
		if (key != null)
		{
			if (key.Length != 16 && key.Length != 32)
			{
				throw new System.ArgumentException(this.GetText() + (StringPool.Lookup(-188386610)));
			}
			int num = (key.Length - 16) / 4;
			this.State[0] = KeyStreamCipher2.ConstantWords[num];
			this.State[5] = KeyStreamCipher2.ConstantWords[num + 1];
			this.State[10] = KeyStreamCipher2.ConstantWords[num + 2];
			this.State[15] = KeyStreamCipher2.ConstantWords[num + 3];
			ArrayUtil.bgqy(key, 0, this.State, 1, 4);
			ArrayUtil.bgqy(key, key.Length - 16, this.State, 11, 4);
		}
		ArrayUtil.bgqy(nonce, 0, this.State, 6, 2);
	}
	protected virtual void GenerateKeyStream(byte[] output)
	{
		// Runs the rounds on State into Block, then writes Block out as the 64 keystream bytes.
		KeyStreamCipher2.RunRounds(this.BlockSize, this.State, this.Block);
		ArrayUtil.bgrb(this.Block, output, 0);
	}
	/// <summary>
	/// Each loop pass runs the column quarter-rounds and then the row quarter-rounds with rotations
	/// 7, 9, 13 and 18. Each input word is then added back modulo 2^32.
	/// </summary>
	internal static void RunRounds(int rounds, uint[] input, uint[] output)
	{
		if (input.Length != 16)
		{
			throw new System.ArgumentException();
		}
		if (output.Length != 16)
		{
			throw new System.ArgumentException();
		}
		if (rounds % 2 != 0)
		{
			throw new System.ArgumentException((StringPool.Lookup(-188386633)));
		}
		uint num = input[0];
		uint num2 = input[1];
		uint num3 = input[2];
		uint num4 = input[3];
		uint num5 = input[4];
		uint num6 = input[5];
		uint num7 = input[6];
		uint num8 = input[7];
		uint num9 = input[8];
		uint num10 = input[9];
		uint num11 = input[10];
		uint num12 = input[11];
		uint num13 = input[12];
		uint num14 = input[13];
		uint num15 = input[14];
		uint num16 = input[15];
		for (int i = rounds; i > 0; i -= 2)
		{
			num5 ^= KeyStreamCipher2.RotateLeft(num + num13, 7);
			num9 ^= KeyStreamCipher2.RotateLeft(num5 + num, 9);
			num13 ^= KeyStreamCipher2.RotateLeft(num9 + num5, 13);
			num ^= KeyStreamCipher2.RotateLeft(num13 + num9, 18);
			num10 ^= KeyStreamCipher2.RotateLeft(num6 + num2, 7);
			num14 ^= KeyStreamCipher2.RotateLeft(num10 + num6, 9);
			num2 ^= KeyStreamCipher2.RotateLeft(num14 + num10, 13);
			num6 ^= KeyStreamCipher2.RotateLeft(num2 + num14, 18);
			num15 ^= KeyStreamCipher2.RotateLeft(num11 + num7, 7);
			num3 ^= KeyStreamCipher2.RotateLeft(num15 + num11, 9);
			num7 ^= KeyStreamCipher2.RotateLeft(num3 + num15, 13);
			num11 ^= KeyStreamCipher2.RotateLeft(num7 + num3, 18);
			num4 ^= KeyStreamCipher2.RotateLeft(num16 + num12, 7);
			num8 ^= KeyStreamCipher2.RotateLeft(num4 + num16, 9);
			num12 ^= KeyStreamCipher2.RotateLeft(num8 + num4, 13);
			num16 ^= KeyStreamCipher2.RotateLeft(num12 + num8, 18);
			num2 ^= KeyStreamCipher2.RotateLeft(num + num4, 7);
			num3 ^= KeyStreamCipher2.RotateLeft(num2 + num, 9);
			num4 ^= KeyStreamCipher2.RotateLeft(num3 + num2, 13);
			num ^= KeyStreamCipher2.RotateLeft(num4 + num3, 18);
			num7 ^= KeyStreamCipher2.RotateLeft(num6 + num5, 7);
			num8 ^= KeyStreamCipher2.RotateLeft(num7 + num6, 9);
			num5 ^= KeyStreamCipher2.RotateLeft(num8 + num7, 13);
			num6 ^= KeyStreamCipher2.RotateLeft(num5 + num8, 18);
			num12 ^= KeyStreamCipher2.RotateLeft(num11 + num10, 7);
			num9 ^= KeyStreamCipher2.RotateLeft(num12 + num11, 9);
			num10 ^= KeyStreamCipher2.RotateLeft(num9 + num12, 13);
			num11 ^= KeyStreamCipher2.RotateLeft(num10 + num9, 18);
			num13 ^= KeyStreamCipher2.RotateLeft(num16 + num15, 7);
			num14 ^= KeyStreamCipher2.RotateLeft(num13 + num16, 9);
			num15 ^= KeyStreamCipher2.RotateLeft(num14 + num13, 13);
			num16 ^= KeyStreamCipher2.RotateLeft(num15 + num14, 18);
		}
		output[0] = num + input[0];
		output[1] = num2 + input[1];
		output[2] = num3 + input[2];
		output[3] = num4 + input[3];
		output[4] = num5 + input[4];
		output[5] = num6 + input[5];
		output[6] = num7 + input[6];
		output[7] = num8 + input[7];
		output[8] = num9 + input[8];
		output[9] = num10 + input[9];
		output[10] = num11 + input[10];
		output[11] = num12 + input[11];
		output[12] = num13 + input[12];
		output[13] = num14 + input[13];
		output[14] = num15 + input[14];
		output[15] = num16 + input[15];
	}
	internal static uint RotateLeft(uint value, int shift)
	{
		// Shifts here are 7 to 18, so 32 − shift stays within 14 to 25; for 7 the right shift is
		// 25.
		return value << shift | value >> 32 - shift;
	}
	private void ResetLimitCounter()
	{
		this.counter0 = 0u;
		this.counter1 = 0u;
		this.counter2 = 0u;
	}
	/// <summary>
	/// Adds one to the 96-bit count. The result is tested only on a carry into counter2 and is true
	/// when counter2 has bit 5 set, which first happens at 32, after 32 × 2^64 = 2^69 bytes.
	/// </summary>
	private bool LimitExceeded()
	{
		uint num = this.counter0 + 1u;
		this.counter0 = num;
		if (num == 0u)
		{
			num = this.counter1 + 1u;
			this.counter1 = num;
			if (num == 0u)
			{
				uint num2 = this.counter2 + 1u;
				this.counter2 = num2;
				return (num2 & 32u) > 0u;
			}
		}
		return false;
	}
	private bool LimitExceeded(uint length)
	{
		// An unsigned wrap is detected by the new counter0 being smaller than the old one, and the
		// carry then goes to counter1.
		uint num = this.counter0;
		this.counter0 += length;
		if (this.counter0 < num)
		{
			uint num2 = this.counter1 + 1u;
			this.counter1 = num2;
			if (num2 == 0u)
			{
				uint num3 = this.counter2 + 1u;
				this.counter2 = num3;
				return (num3 & 32u) > 0u;
			}
		}
		return false;
	}
}
/// <summary>
/// Merges several child cursors through one reader. After mgc() resets the reader, index and value
/// pairs are fed in; a true result from mgc(i, value) stops early with ktm(), and otherwise mgd()
/// builds the combined result.
/// </summary>
internal abstract class CombinedBranch : CellRange7
{
    protected readonly EvalContext evalContext;
    protected readonly ICursor[] cursors;
    protected readonly CellReader reader;
    protected Cell2 minResult;
    /// <summary>
    /// Both masks have one bit per cursor and are all set by Reset. In Current, a cursor whose
    /// active bit is cleared contributes its MinValue instead of its Current.
    /// </summary>
    protected BitArrayBase activeMask;
    protected BitArrayBase ExcludedMask;
    protected int CurrentIndex2;
    protected Cell2 LastResult;
    protected int lastIndex;
    public CombinedBranch(ICursor[] cursors, CellReader reader, EvalContext context)
    {
        this.cursors = cursors;
        this.reader = reader;
        this.evalContext = context;
        this.activeMask = BitArrayBase.bglq(cursors.Length);
        this.ExcludedMask = BitArrayBase.bglq(cursors.Length);
        // CurrentIndex2 starts at cursors.Length, one past the last cursor, so it must point at a
        // real cursor before CurrentRow, CurrentColumn or CurrentIndex is called.
        this.CurrentIndex2 = cursors.Length;
    }
    public override ICursor Transpose()
	{
		return this.Slice(this.evalContext);
	}
    protected ICursor[] BindAll(EvalContext context)
	{
		// BindAll and both Resolve methods build a new array in which entry i is derived from
		// cursor i in the same order.
		ICursor[] array = new ICursor[this.cursors.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.cursors[i].Slice(context);
		}
		return array;
	}
	protected ICursor[] ResolveAll()
	{
		ICursor[] array = new ICursor[this.cursors.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.cursors[i].CreateIterator();
		}
		return array;
	}
	protected ICursor[] ResolveAllAlt()
	{
		ICursor[] array = new ICursor[this.cursors.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.cursors[i].CreateSequence();
		}
		return array;
	}
    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind4 Context()
	{
		return this.reader.ktj();
	}
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSparse()
	{
		for (int i = 0; i < this.cursors.Length; i++)
		{
			if (this.cursors[i].IsSparse())
			{
				return true;
			}
		}
		return false;
	}
	public override Cell2 GetValue(int row, int column)
	{
		// While each cursor returns its own first result, nothing is fed to the reader. At the
		// first cursor that differs, the reader is reset and earlier cursors are replayed with
		// their MinValue; if only the third of three differs, the reader sees (0,Min0), (1,Min1),
		// (2,v2). If every cursor matches, the cached MinValue is returned.
		bool flag = true;
		for (int i = 0; i < this.cursors.Length; i++)
		{
			ICursor cursor = this.cursors[i];
			Cell2 value = cursor.GetValue(row, column);
			if (flag)
			{
				if (cursor.IsFirstResult(value))
				{
					continue;
				}
				flag = false;
				this.reader.mgc();
				if (i > 0)
				{
					for (int j = 0; j < i; j++)
					{
						if (this.reader.mgc(j, this.cursors[j].MinValue()))
						{
							return this.reader.ktm();
						}
					}
				}
			}
			if (this.reader.mgc(i, value))
			{
				return this.reader.ktm();
			}
		}
		if (flag)
		{
			return this.MinValue();
		}
		return this.reader.mgd();
	}
	public override Cell2 Evaluate(int position)
	{
		// Follows the same replay scheme as GetValue, but by position.
		bool flag = true;
		for (int i = 0; i < this.cursors.Length; i++)
		{
			ICursor cursor = this.cursors[i];
			Cell2 value = cursor.Evaluate(position);
			if (flag)
			{
				if (cursor.IsFirstResult(value))
				{
					continue;
				}
				flag = false;
				this.reader.mgc();
				if (i > 0)
				{
					for (int j = 0; j < i; j++)
					{
						if (this.reader.mgc(j, this.cursors[j].MinValue()))
						{
							return this.reader.ktm();
						}
					}
				}
			}
			if (this.reader.mgc(i, value))
			{
				return this.reader.ktm();
			}
		}
		if (flag)
		{
			return this.MinValue();
		}
		return this.reader.mgd();
	}
	public override void Reset()
	{
		// Reset leaves the minResult and LastResult caches as they are.
		for (int i = 0; i < this.cursors.Length; i++)
		{
			this.cursors[i].Reset();
		}
		this.activeMask.SetRange(0, this.cursors.Length, true);
		this.ExcludedMask.SetRange(0, this.cursors.Length, true);
		this.lastIndex = -1;
		this.CurrentIndex2 = this.cursors.Length;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 Current()
	{
		// The result is cached in LastResult. lastIndex is recorded only when an inactive cursor's
		// MinValue stops the reader and ktn() is true.
		if (this.LastResult != null)
		{
			return this.LastResult;
		}
		this.reader.mgc();
		for (int i = 0; i < this.cursors.Length; i++)
		{
			if (this.activeMask[i])
			{
				if (this.reader.mgc(i, this.cursors[i].Current()))
				{
					this.LastResult = this.reader.ktm();
					return this.LastResult;
				}
			}
			else if (this.reader.mgc(i, this.cursors[i].MinValue()))
			{
				if (this.reader.ktn())
				{
					this.lastIndex = i;
				}
				this.LastResult = this.reader.ktm();
				return this.LastResult;
			}
		}
		this.LastResult = this.reader.mgd();
		return this.LastResult;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 MinValue()
	{
		// Built once from every cursor's MinValue, and ped(false) is applied whether or not the
		// reader stopped early.
		if (this.minResult == null)
		{
			this.reader.mgc();
			for (int i = 0; i < this.cursors.Length; i++)
			{
				if (this.reader.mgc(i, this.cursors[i].MinValue()))
				{
					this.minResult = this.reader.ktm();
					this.minResult.ped(false);
					return this.minResult;
				}
			}
			this.minResult = this.reader.mgd(false);
			this.minResult.ped(false);
		}
		return this.minResult;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 FirstDefined()
	{
		// FirstDefined shares the minResult cache with MinValue, so whichever runs first fixes
		// what both return. A null from any cursor returns null without caching, so a later call
		// tries again.
		if (this.minResult == null)
		{
			this.reader.mgc();
			for (int i = 0; i < this.cursors.Length; i++)
			{
				Cell2 value = this.cursors[i].FirstDefined();
				if (value == null)
				{
					return null;
				}
				if (this.reader.mgc(i, value))
				{
					this.minResult = this.reader.ktm();
					this.minResult.ped(false);
					return this.minResult;
				}
			}
			this.minResult = this.reader.mgd(true);
			if (this.minResult != null)
			{
				this.minResult.ped(false);
			}
		}
		return this.minResult;
	}
	public override bool IsFirstResult(Cell2 value)
	{
		// This is reference equality: only the cached object itself counts, and an equal-valued
		// cell does not.
		return value == this.minResult;
	}
	public override void Handle(EvalContext context)
	{
		// The object's own context is kept. When a different context is passed, only two fields
		// are copied in, and then the own context is pushed to every cursor and to the reader.
		if (this.evalContext != context)
		{
			this.evalContext.bkye = context.bkye;
			this.evalContext.bkyf = context.bkyf;
		}
		for (int i = 0; i < this.cursors.Length; i++)
		{
			((ComponentBase)this.cursors[i]).Handle(this.evalContext);
		}
		this.reader.ktk(this.evalContext);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsReadOnly()
	{
		// Only the first cursor decides this, so an empty cursor array throws here and in IsEmpty.
		return this.cursors[0].IsReadOnly();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmpty()
	{
		return this.cursors[0].IsEmpty();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsSingleCell()
	{
		return false;
	}
	public override bool MergeBounds4(EvalContext context, int[] bounds)
	{
		// The first cursor's bounds are saved, and after each later cursor updates them, entries
		// 0–1 are lowered to the saved value and entries 2–3 raised to it. With a first
		// [2,3,10,12] and a second [1,5,8,15], the result is [1,3,10,15].
		this.cursors[0].MergeBounds4(context, bounds);
		int i = bounds[0];
		int num = bounds[1];
		int num2 = bounds[2];
		int num3 = bounds[3];
		for (int j = 1; j < this.cursors.Length; j++)
		{
			this.cursors[j].MergeBounds4(context, bounds);
			if (i < bounds[0])
			{
				bounds[0] = i;
			}
			if (num < bounds[1])
			{
				bounds[1] = num;
			}
			if (num2 > bounds[2])
			{
				bounds[2] = num2;
			}
			if (num3 > bounds[3])
			{
				bounds[3] = num3;
			}
		}
		return true;
	}
	public override bool MergeBounds2(EvalContext context, int[] bounds)
	{
		// Works like MergeBounds4 with two entries: entry 0 keeps the lower value and entry 1 the
		// higher.
		this.cursors[0].MergeBounds2(context, bounds);
		int i = bounds[0];
		int num = bounds[1];
		for (int j = 1; j < this.cursors.Length; j++)
		{
			this.cursors[j].MergeBounds2(context, bounds);
			if (i < bounds[0])
			{
				bounds[0] = i;
			}
			if (num > bounds[1])
			{
				bounds[1] = num;
			}
		}
		return true;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanWrite()
	{
		// Writing needs the reader and every cursor to allow it.
		if (!this.reader.ktk())
		{
			return false;
		}
		for (int i = 0; i < this.cursors.Length; i++)
		{
			if (!this.cursors[i].CanWrite())
			{
				return false;
			}
		}
		return true;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override void SetWrap(bool wrap)
	{
		this.reader.ktk(wrap);
		for (int i = 0; i < this.cursors.Length; i++)
		{
			this.cursors[i].SetWrap(wrap);
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool GetFlag()
	{
		// True only if every cursor's flag is true, which includes the case of an empty array.
		for (int i = 0; i < this.cursors.Length; i++)
		{
			if (!((ComponentBase)this.cursors[i]).GetFlag())
			{
				return false;
			}
		}
		return true;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override void SetFlag(bool flag)
	{
		for (int i = 0; i < this.cursors.Length; i++)
		{
			((ComponentBase)this.cursors[i]).SetFlag(flag);
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentRow()
	{
		return this.cursors[this.CurrentIndex2].CurrentRow();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentColumn()
	{
		return this.cursors[this.CurrentIndex2].CurrentColumn();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentIndex()
	{
		return this.cursors[this.CurrentIndex2].CurrentIndex();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsMerged()
	{
		return true;
	}
}
/// <summary>
/// Writes a record of kind 23 whose size is 2 bytes plus 2 per 16-bit entry.
/// </summary>
internal sealed class WordTableRecord : PayloadRecord
{
    internal System.Collections.ArrayList entries;
    internal WordTableRecord()
    {
        this.SetKind(23);
        this.SetSize(2);
        this.entries = new System.Collections.ArrayList();
    }
    internal override void Write(ByteSink2 sink)
    {
        this.SetSize((short)(2 + this.entries.Count * 2));
        // Fewer than 4107 entries fit in one record; 4106 entries give a size of 8214. The count
        // field is entries.Count / 3 with integer division, so 7 entries give 2.
        if (this.entries.Count < 4107)
        {
            sink.bucc(this.GetKind());
            sink.bucc(this.GetSize());
            sink.bucc((ushort)(this.entries.Count / 3));
            for (int i = 0; i < this.entries.Count; i++)
            {
                sink.bucc((ushort)this.entries[i]);
            }
        }
        else
        {
            sink.bucc(this.GetKind());
            // For longer lists the first record's size is fixed at 8210 = 2 + 4104 × 2, covering
            // 4104 entries.
            sink.bucc((short)8210);
            sink.bucc((ushort)(this.entries.Count / 3));
            for (int i = 0; i < 4104; i++)
            {
                sink.bucc((ushort)this.entries[i]);
            }
            int num = 4104;
            int num2 = this.entries.Count - num;
            while (true)
            {
                // Each continuation starts with bucd(60). Full pieces carry size 8220 = 4110 × 2
                // and 4110 entries, while the last piece carries the remaining count × 2; 5000
                // entries give 4104 entries and then one piece of size 1792 with 896 entries.
                sink.bucd(60);
                if (num2 <= 4110)
                {
                    break;
                }
                sink.bucc((short)8220);
                for (int j = 0; j < 4110; j++)
                {
                    sink.bucc((ushort)this.entries[num + j]);
                }
                num += 4110;
                num2 = this.entries.Count - num;
            }
            sink.bucc((short)(num2 * 2));
            for (int k = 0; k < num2; k++)
            {
                sink.bucc((ushort)this.entries[num + k]);
            }
        }
    }
}
