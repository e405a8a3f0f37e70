/*
 * Supplies the shared machinery of a 16-byte block cipher whose round steps use Serpent's
 * bitsliced S-box and linear-transform form. Initialize takes a KeyBytes key, records the
 * direction and stores the subclass's ExpandKey schedule. TransformBlock checks the buffers and
 * hands each block to EncryptBlock or DecryptBlock. Round steps communicate through Word0 to
 * Word3: every S-box writes its four results there, and the linear transforms update them in
 * place.
 */
using System;

internal abstract class SerpentCore : IStreamTransform
{
	/// <summary>
	/// One block is four 32-bit words, which Word0 to Word3 hold between round steps.
	/// </summary>
	protected static readonly int BlockSize = 16;

	protected bool Encrypting;

	/// <summary>
	/// Null until Initialize succeeds; TransformBlock refuses to run while it is null.
	/// </summary>
	protected int[] Subkeys;

	protected int Word0;

	protected int Word1;

	protected int Word2;

	protected int Word3;

	public virtual void Initialize(bool forEncryption, CipherParameters parameters)
	{
		// A parameter of any other type, null included, throws before Encrypting or Subkeys
		// change, so an earlier key stays in effect.
		if (!(parameters is KeyBytes))
		{
			throw new ArgumentException(StringPool.Lookup(-188398558) + GetText() + StringPool.Lookup(-188386697) + StreamUtil.GetTypeName(parameters));
		}
		Encrypting = forEncryption;
		Subkeys = ExpandKey(((KeyBytes)parameters).GetKey());
	}

	public virtual string GetText()
	{
		return StringPool.Lookup(-188398577);
	}

	public virtual bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// Returns the block size, 16, whatever the state.
	/// </summary>
	public virtual int GetPosition()
	{
		return BlockSize;
	}

	/// <summary>
	/// Processes exactly one 16-byte block and returns 16. The key check runs before the length
	/// checks, so an uninitialized instance reports the missing key first.
	/// </summary>
	public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		if (Subkeys == null)
		{
			throw new InvalidOperationException(GetText() + StringPool.Lookup(-188386748));
		}
		ArgumentGuard.CheckInputLength(input, inputOffset, BlockSize, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(output, outputOffset, BlockSize, StringPool.Lookup(-188389629));
		if (Encrypting)
		{
			EncryptBlock(input, inputOffset, output, outputOffset);
		}
		else
		{
			DecryptBlock(input, inputOffset, output, outputOffset);
		}
		return BlockSize;
	}

	/// <summary>
	/// Nothing is cleared: the key schedule and direction persist until the next Initialize.
	/// </summary>
	public virtual void Reset()
	{
	}

	protected abstract int[] ExpandKey(byte[] key);

	protected abstract void EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

	protected abstract void DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

	/// <summary>
	/// The right-hand part shifts as uint so that sign bits are not copied in; rotating 0x80000001
	/// left by 1 gives 0x00000003. A count of 0 also works, because C# masks a 32-bit shift of 32
	/// to 0.
	/// </summary>
	protected static int RotateLeft(int value, int count)
	{
		return value << count | (int)((uint)value >> 32 - count);
	}

	/// <summary>
	/// The inverse of RotateLeft for the same count, used only by InverseLinearTransform.
	/// </summary>
	private static int RotateRight(int value, int count)
	{
		return (int)((uint)value >> count) | value << 32 - count;
	}

	/// <summary>
	/// Every S-box uses only bitwise operations, so each bit position of x0..x3 is an independent
	/// 4-bit input and 32 of them run at once. Arguments are copied in, so callers may pass
	/// Word0..Word3 themselves. Later lines read Word results assigned earlier (t5 reads Word3), so
	/// the statement order must stay.
	/// </summary>
	protected void SBox0(int x0, int x1, int x2, int x3)
	{
		int t1 = x0 ^ x3;
		int t2 = x2 ^ t1;
		int t3 = x1 ^ t2;
		Word3 = (x0 & x3) ^ t3;
		int t4 = x0 ^ (x1 & t1);
		Word2 = t3 ^ (x2 | t4);
		int t5 = Word3 & (t2 ^ t4);
		Word1 = ~t2 ^ t5;
		Word0 = t5 ^ ~t4;
	}

	protected void SBox1(int x0, int x1, int x2, int x3)
	{
		int t1 = ~x0;
		int t2 = x0 ^ x1;
		int t3 = x3 ^ (t1 | t2);
		int t4 = x2 ^ t3;
		Word2 = t2 ^ t4;
		int t5 = t1 ^ (x3 & t2);
		Word1 = t3 ^ (Word2 & t5);
		Word3 = (x0 & t3) ^ (t4 | Word1);
		Word0 = Word3 ^ (t4 ^ t5);
	}

	protected void SBox2(int x0, int x1, int x2, int x3)
	{
		int t1 = x1 ^ ~x0;
		int t2 = x2 ^ (x0 | t1);
		Word2 = x3 ^ t2;
		int t3 = x1 ^ (x3 | t1);
		int t4 = t1 ^ Word2;
		Word3 = t4 ^ (t2 & t3);
		int t5 = t2 ^ t3;
		Word1 = Word3 ^ t5;
		Word0 = t2 ^ (t4 & t5);
	}

	protected void SBox3(int x0, int x1, int x2, int x3)
	{
		int t1 = x1 ^ x3;
		int t2 = x0 ^ (x1 & t1);
		int t3 = t1 ^ t2;
		Word3 = x2 ^ t3;
		int t4 = x1 ^ (t1 & t2);
		int t5 = Word3 | t4;
		Word1 = t2 ^ t5;
		int t6 = ~Word1;
		int t7 = Word3 ^ t4;
		Word0 = t6 ^ t7;
		Word2 = t3 ^ (t6 | t7);
	}

	protected void SBox4(int x0, int x1, int x2, int x3)
	{
		int t1 = ~x0;
		int t2 = x1 ^ x3;
		int t3 = x2 & t1;
		Word0 = t2 ^ t3;
		int t4 = x2 ^ t1;
		int t5 = x2 ^ Word0;
		int t6 = x1 & t5;
		Word3 = t4 ^ t6;
		Word2 = x0 ^ ((x3 | t6) & (Word0 | t4));
		Word1 = t2 ^ Word3 ^ (Word2 ^ (x3 | t1));
	}

	protected void SBox5(int x0, int x1, int x2, int x3)
	{
		int t1 = x1 ^ x3;
		int t2 = ~t1;
		int t3 = x0 ^ x2;
		int t4 = x2 ^ t1;
		int t5 = x1 & t4;
		Word0 = t3 ^ t5;
		int t6 = x0 | t2;
		int t7 = x3 ^ t6;
		int t8 = t3 | t7;
		Word3 = t1 ^ t8;
		int t9 = ~t4;
		int t10 = Word0 | Word3;
		Word1 = t9 ^ t10;
		Word2 = x3 & t9 ^ (t3 ^ t10);
	}

	protected void SBox6(int x0, int x1, int x2, int x3)
	{
		int t1 = x0 ^ x1;
		int t2 = x0 & x2;
		int t3 = x0 | x3;
		int t4 = x2 ^ x3;
		int t5 = t1 & t3;
		int t6 = t2 | t5;
		Word2 = t4 ^ t6;
		int t7 = x1 ^ t3;
		int t8 = t6 ^ t7;
		int t9 = t4 & t8;
		Word0 = t1 ^ t9;
		int t10 = Word2 & Word0;
		Word1 = t8 ^ t10;
		Word3 = (x1 | x3) ^ (t4 ^ t10);
	}

	protected void SBox7(int x0, int x1, int x2, int x3)
	{
		int t1 = x0 | x1;
		int t2 = x1 ^ x2;
		int t3 = x1 & t2;
		int t4 = x0 ^ t3;
		int t5 = x2 ^ t4;
		int t6 = x3 | t4;
		Word0 = t2 ^ t6;
		int t7 = t2 | t6;
		int t8 = x3 ^ t7;
		Word2 = t5 ^ t8;
		int t9 = t1 ^ t8;
		int t10 = Word0 & t9;
		Word3 = t4 ^ t10;
		Word1 = Word3 ^ (Word0 ^ t9);
	}

	/// <summary>
	/// The inverse boxes keep the same convention: four words come in and four results are written
	/// to Word0..Word3. Some of those results are built from ones already assigned.
	/// </summary>
	protected void InverseSBox0(int x0, int x1, int x2, int x3)
	{
		int t1 = x0 ^ x3;
		int t2 = x3 & t1;
		int t3 = x2 ^ t2;
		int t4 = x1 | t3;
		Word3 = t1 ^ t4;
		int t5 = ~x1;
		int t6 = t1 | t5;
		Word0 = t3 ^ t6;
		int t7 = x0 & Word0;
		int t8 = t1 ^ t5;
		int t9 = t4 & t8;
		Word2 = t7 ^ t9;
		Word1 = x0 ^ (t3 ^ (t8 & Word2));
	}

	protected void InverseSBox1(int x0, int x1, int x2, int x3)
	{
		int t1 = x2 | x3;
		int t2 = x0 & t1;
		int t3 = x1 ^ t2;
		int t4 = x0 & t3;
		int t5 = x2 ^ t4;
		int t6 = x3 ^ t5;
		Word1 = t6;
		int t7 = ~x0;
		int t8 = t5 & t6;
		int t9 = t3 ^ t8;
		Word3 = t9;
		int t10 = x3 ^ (t6 | t7);
		Word0 = t9 ^ t10;
		Word2 = t3 & t10 ^ (t6 ^ t7);
	}

	protected void InverseSBox2(int x0, int x1, int x2, int x3)
	{
		int t1 = ~x0;
		int t2 = x0 ^ x1;
		int t3 = x0 ^ x3;
		int t4 = x2 ^ t1;
		int t5 = t2 | t3;
		Word0 = t4 ^ t5;
		int t6 = x3 & Word0;
		int t7 = t2 ^ Word0;
		Word1 = t6 ^ t7;
		int t8 = t1 | Word0;
		int t9 = t2 | t6;
		int t10 = t3 ^ t8;
		Word2 = t9 ^ t10;
		Word3 = x1 ^ t6 ^ (Word1 & t10);
	}

	protected void InverseSBox3(int x0, int x1, int x2, int x3)
	{
		int t1 = ~x2;
		int t2 = x1 & t1;
		int t3 = x3 ^ t2;
		int t4 = x0 & t3;
		Word3 = (x1 ^ t1) ^ t4;
		int t5 = x1 | Word3;
		int t6 = x0 & t5;
		Word1 = t3 ^ t6;
		int t7 = x0 | x3;
		int t8 = t1 ^ t5;
		Word0 = t7 ^ t8;
		Word2 = x1 & t7 ^ (t4 | x0 ^ x2);
	}

	protected void InverseSBox4(int x0, int x1, int x2, int x3)
	{
		int t1 = ~x0;
		int t2 = x0 ^ x3;
		int t3 = x1 ^ t2;
		int t4 = t1 | t2;
		int t5 = x2 ^ t4;
		Word1 = x1 ^ t5;
		int t6 = t2 | Word1;
		int t7 = x3 ^ t6;
		int t8 = t5 & t7;
		Word2 = t3 ^ t8;
		int t9 = t5 ^ t7;
		Word0 = Word2 ^ t9;
		Word3 = ~t5 ^ (t3 & t9);
	}

	protected void InverseSBox5(int x0, int x1, int x2, int x3)
	{
		int t1 = ~x0;
		int t2 = x0 ^ x1;
		int t3 = x2 ^ t2;
		int t4 = x2 | t1;
		int t5 = x3 ^ t4;
		Word1 = t3 ^ t5;
		int t6 = t3 & t5;
		int t7 = t2 ^ t6;
		int t8 = x1 | t7;
		Word3 = t5 ^ t8;
		int t9 = x1 | Word3;
		Word0 = t7 ^ t9;
		Word2 = x3 & t1 ^ (t3 ^ t9);
	}

	protected void InverseSBox6(int x0, int x1, int x2, int x3)
	{
		int t1 = x1 ^ x2;
		int t2 = x2 & t1;
		int t3 = x3 ^ t2;
		int t4 = x0 ^ t3;
		int t5 = x3 | t1;
		int t6 = t4 & t5;
		Word1 = x1 ^ t6;
		int t7 = t3 | Word1;
		int t8 = x0 & t4;
		Word3 = t1 ^ t8;
		int t9 = t4 ^ t7;
		int t10 = Word3 & t9;
		Word2 = t3 ^ t10;
		Word0 = ~t9 ^ (Word3 & Word2);
	}

	protected void InverseSBox7(int x0, int x1, int x2, int x3)
	{
		int t1 = x2 | (x0 & x1);
		int t2 = x3 & (x0 | x1);
		Word3 = t1 ^ t2;
		int t3 = ~x3;
		int t4 = x1 ^ t2;
		int t5 = t4 | Word3 ^ t3;
		Word1 = x0 ^ t5;
		Word0 = x2 ^ t4 ^ (x3 | Word1);
		Word2 = t1 ^ Word1 ^ (Word0 ^ x0 & Word3);
	}

	/// <summary>
	/// The shifts by 3 and 7 are plain left shifts that drop high bits, unlike the rotations. The
	/// new Word0 and Word2 depend on the updated Word1 and Word3, so the steps must run in this
	/// order. The constants 13, 3, 1, 7, 5 and 22 are Serpent's.
	/// </summary>
	protected void LinearTransform()
	{
		int t0 = RotateLeft(Word0, 13);
		int t2 = RotateLeft(Word2, 3);
		int t1 = Word1 ^ t0 ^ t2;
		int t3 = Word3 ^ t2 ^ t0 << 3;
		Word1 = RotateLeft(t1, 1);
		Word3 = RotateLeft(t3, 7);
		Word0 = RotateLeft(t0 ^ Word1 ^ Word3, 5);
		Word2 = RotateLeft(t2 ^ Word3 ^ (Word1 << 7), 22);
	}

	protected void InverseLinearTransform()
	{
		// Runs the forward steps backwards. t2 and t0 are recovered while Word1 and Word3 still
		// hold the forward outputs, and only after that are Word3 and Word1 overwritten.
		int t2 = RotateRight(Word2, 22) ^ Word3 ^ (Word1 << 7);
		int t0 = RotateRight(Word0, 5) ^ Word1 ^ Word3;
		int t3 = RotateRight(Word3, 7);
		int t1 = RotateRight(Word1, 1);
		Word3 = t3 ^ t2 ^ (t0 << 3);
		Word1 = t1 ^ t0 ^ t2;
		Word2 = RotateRight(t2, 3);
		Word0 = RotateRight(t0, 13);
	}
}
