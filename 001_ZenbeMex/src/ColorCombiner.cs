internal static partial class ColorCombiner
{
	/// <summary>
	/// Returns second untouched when first has zero alpha. Otherwise a transparent second is
	/// replaced by transparent white, and the pen mode picks a shared BinaryOperation whose akwi
	/// combines the two colours. Modes with no case return the normalised second.
	/// </summary>
	public static Color3 CombineByLogicalOperation(Color3 first, Color3 second, ItemKind3 operation)
	{
		if (first.Alpha() == 0)
		{
			return second;
		}
		second = NormalizeTransparent(second);
		switch (operation)
		{
		case ItemKind3.Not:
			return BinaryOperation.NotSource.akwi(first, second);
		case ItemKind3.MaskPen:
			return BinaryOperation.Destination.akwi(first, second);
		case ItemKind3.MergePen:
			return BinaryOperation.Clear.akwi(first, second);
		case ItemKind3.XorPen:
			return BinaryOperation.Xor.akwi(first, second);
		case ItemKind3.MaskNotPen:
			return BinaryOperation.One.akwi(first, second);
		case ItemKind3.MaskPenNot:
			return BinaryOperation.Source.akwi(first, second);
		case ItemKind3.NotCopyPen:
			return BinaryOperation.NotDestination.akwi(first, second);
		case ItemKind3.MergeNotPen:
			return BinaryOperation.Zero.akwi(first, second);
		case ItemKind3.MergePenNot:
			return BinaryOperation.Copy.akwi(first, second);
		case ItemKind3.NotMaskPen:
			return BinaryOperation.Nand.akwi(first, second);
		case ItemKind3.NotMergePen:
			return BinaryOperation.Nor.akwi(first, second);
		case ItemKind3.NotXorPen:
			return BinaryOperation.Xnor.akwi(first, second);
		default:
			return second;
		}
	}

	/// <summary>
	/// Unlike the pen-mode combiner, there is no shortcut for a transparent first. Second is
	/// normalised, then one of five helpers runs, and any other mode returns the normalised second.
	/// </summary>
	public static Color3 CombineByBlendMode(Color3 first, Color3 second, BlendMode mode)
	{
		second = NormalizeTransparent(second);
		switch (mode)
		{
		case BlendMode.SrcInvert:
			return SourceInvert(first, second);
		case BlendMode.SrcErase:
			return SourceErase(first, second);
		case BlendMode.SrcPaint:
			return SourcePaint(first, second);
		case BlendMode.SrcAnd:
			return SourceAnd(first, second);
		case BlendMode.MergePaint:
			return MergePaint(first, second);
		default:
			return second;
		}
	}

	/// <summary>
	/// A first that is pure white in red, green and blue is rebuilt with a zero byte before
	/// combining. Each channel is second OR NOT first: with second red 0x01 and first red 0xF0,
	/// ~0xF0 has low byte 0x0F, so the result is 0x0F.
	/// </summary>
	private static Color3 MergePaint(Color3 first, Color3 second)
	{
		if (first.Red() == 255 && first.Green() == 255 && first.Blue() == 255)
		{
			first = new Color3(first, (byte)0);
		}
		return new Color3(second.Alpha() | first.Alpha(), second.Red() | ~first.Red(), second.Green() | ~first.Green(), second.Blue() | ~first.Blue());
	}

	/// <summary>
	/// Alpha-only colours win outright, with first checked before second, and a white side yields
	/// the other side. Otherwise the channels are ANDed, so 0xCC and 0xAA give 0x88.
	/// </summary>
	private static Color3 SourceAnd(Color3 first, Color3 second)
	{
		if (first.IsAlphaOnly())
		{
			return first;
		}
		if (second.IsAlphaOnly())
		{
			return second;
		}
		if (first.IsWhite())
		{
			return second;
		}
		if (second.IsWhite())
		{
			return first;
		}
		return new Color3(first.Alpha() | second.Alpha(), first.Red() & second.Red(), first.Green() & second.Green(), first.Blue() & second.Blue());
	}

	/// <summary>
	/// Clears from first every colour bit set in second. For example, 0xFF &amp; ~0x0F keeps 0xF0.
	/// </summary>
	private static Color3 SourceErase(Color3 first, Color3 second)
	{
		// Alpha is the OR of both alphas, as in every blend helper here that builds a new colour.
		return new Color3(first.Alpha() | second.Alpha(), first.Red() & ~second.Red(), first.Green() & ~second.Green(), first.Blue() & ~second.Blue());
	}

	/// <summary>
	/// Returns second only when first is alpha-only and second is transparent; after normalisation
	/// a transparent second is always transparent white. Otherwise the channels are ORed, so 0x0F
	/// and 0xF0 give 0xFF.
	/// </summary>
	private static Color3 SourcePaint(Color3 first, Color3 second)
	{
		if (first.IsAlphaOnly() && second.Alpha() == 0)
		{
			return second;
		}
		return new Color3(first.Alpha() | second.Alpha(), first.Red() | second.Red(), first.Green() | second.Green(), first.Blue() | second.Blue());
	}

	/// <summary>
	/// An alpha-only side yields the other side. A transparent second is rebuilt with byte 255,
	/// then the channels are XORed, so 0xFF and 0x0F give 0xF0.
	/// </summary>
	private static Color3 SourceInvert(Color3 first, Color3 second)
	{
		if (first.IsAlphaOnly())
		{
			return second;
		}
		if (second.IsAlphaOnly())
		{
			return first;
		}
		if (second.Alpha() == 0)
		{
			second = new Color3(second, (byte)255);
		}
		return new Color3(first.Alpha() | second.Alpha(), first.Red() ^ second.Red(), first.Green() ^ second.Green(), first.Blue() ^ second.Blue());
	}

	/// <summary>
	/// Collapses every zero-alpha colour to one value, alpha 0 with 255 in each colour channel, so
	/// the combining code sees all transparent inputs alike whatever their channels held.
	/// </summary>
	private static Color3 NormalizeTransparent(Color3 color)
	{
		if (color.Alpha() != 0)
		{
			return color;
		}
		return new Color3(0, 255, 255, 255);
	}

	/// <summary>
	/// Keeps alpha and complements each channel; ~0x0F has low byte 0xF0.
	/// </summary>
	public static Color3 InvertColor(Color3 color)
	{
		return new Color3((int)color.Alpha(), ~color.Red(), ~color.Green(), ~color.Blue());
	}

	private abstract partial class BinaryOperation
	{
		public static readonly BinaryOperation NotSource = new NotSourceOperation();

		public static readonly BinaryOperation Nor = new NorOperation();

		public static readonly BinaryOperation One = new OneOperation();

		public static readonly BinaryOperation NotDestination = new NotDestinationOperation();

		public static readonly BinaryOperation Source = new SourceOperation();

		public static readonly BinaryOperation Xor = new XorOperation();

		public static readonly BinaryOperation Nand = new NandOperation();

		public static readonly BinaryOperation Destination = new DestinationOperation();

		public static readonly BinaryOperation Xnor = new XnorOperation();

		public static readonly BinaryOperation Zero = new ZeroOperation();

		public static readonly BinaryOperation Copy = new CopyOperation();

		public static readonly BinaryOperation Clear = new ClearOperation();

		/// <summary>
		/// Each operation is one shared static instance. Apply takes two int operands, and each
		/// subclass defines it.
		/// </summary>
		protected abstract int Apply(int first, int second);
	}

	private sealed class NotSourceOperation : BinaryOperation
	{
		protected override int Apply(int first, int second)
		{
			// Ignores first and complements second.
			return ~second;
		}
	}

	private sealed partial class ZeroOperation : BinaryOperation
	{
	}

	private sealed class XnorOperation : BinaryOperation
	{
		protected override int Apply(int first, int second)
		{
			// Equal operands give all bits set: 0x0F with 0x0F gives ~0, which is -1.
			return ~(second ^ first);
		}
	}

	private sealed partial class DestinationOperation : BinaryOperation
	{
	}

	private sealed class NandOperation : BinaryOperation
	{
		protected override int Apply(int first, int second)
		{
			// With 0xFF and 0x0F, the AND is 0x0F, and its complement has low byte 0xF0.
			return ~(second & first);
		}
	}

	private sealed partial class SourceOperation : BinaryOperation
	{
	}

	private sealed class NorOperation : BinaryOperation
	{
		protected override int Apply(int first, int second)
		{
			return ~(second | first);
		}
	}

	private sealed partial class OneOperation : BinaryOperation
	{
	}

	private sealed class NotDestinationOperation : BinaryOperation
	{
		protected override int Apply(int first, int second)
		{
			// Ignores second and complements first.
			return ~first;
		}
	}

	private sealed partial class ClearOperation : BinaryOperation
	{
	}

	private sealed class XorOperation : BinaryOperation
	{
		protected override int Apply(int first, int second)
		{
			return second ^ first;
		}
	}

	private sealed partial class CopyOperation : BinaryOperation
	{
	}
}
