/*
 * Binds to one bitmap cell through Enqueue, then Peek checks that a position argument belongs to
 * that cell's spec and lies within its field, and computes the next value from it. Enqueue must
 * run before Peek, because Peek throws while no bitmap is held.
 */
using System;
using System.Web;

internal sealed class BitmapRowAccessor : IMessageQueue
{
	private Bitmap2 bitmap;
	private CodeSpec codeSpec;
	public void Enqueue(CipherParameters a)
	{
		// A wrapper is unwrapped once through zbc before the type check, so wrapped and unwrapped
		// arguments are both accepted.
		if (a is AuthOptionsWrapper)
		{
			a = ((AuthOptionsWrapper)a).zbc();
		}
		if (!(a is Bitmap2))
		{
			throw new ArgumentException("Unexpected cell type");
		}

		bitmap = (Bitmap2)a;
		codeSpec = bitmap.bldm();
	}

	public int GetPendingCount()
	{
		// Rounds up to whole groups of eight: a value of 9 gives (9 + 7) / 8 = 2, and 8 gives 1.
		return (bitmap.bldm().GetField().anwa() + 7) / 8;
	}
	public BigNumber2 Peek(CipherParameters a)
	{
		if (bitmap == null)
		{
			throw new System.InvalidOperationException("Validator is not associated with a cell");
		}

		PixelSource2 rowcol = (PixelSource2)a;

		if (!rowcol.bldm().Equals(codeSpec))
		{
			throw new System.ArgumentException("Argument is not the sub-range for the validator");
		}

		BigNumber2 next = codeSpec.GetField();

		BigNumber2 rowcolOffset = rowcol.bbkx();

		// The offset must be non-null and lie strictly between anva and the field minus anva.
		// Values equal to either end are rejected.
		if (rowcolOffset == null || rowcolOffset.anwc(BigNumber2.anva) <= 0 || rowcolOffset.anwc(next.anwn(BigNumber2.anva)) >= 0)
		{
			throw new System.ArgumentException("Index argument out of range");
		}

		next = rowcolOffset.anvv(bitmap.mtz(), next);

		// A computed value equal to anva marks the final cell and is reported as an error rather
		// than returned.
		if (next.Equals(BigNumber2.anva))
		{
			throw new System.InvalidOperationException("The argument is the final cell");
		}

		return next;
	}
}
