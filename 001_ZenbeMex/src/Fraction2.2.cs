/// <summary>
/// Implements arithmetic for a CurveBase node built from a scale, an offset and one denominator,
/// returning results as new Fraction2 nodes or as one of the operands. Each operation first handles
/// an empty node and a zero scale, then reads the first denominator and divides by it, or inverts
/// it, only when it is not a unit. When a computed coefficient is zero, Add, Negate and Multiply
/// each return a node with that zero coefficient and the opposite of the context identity as its
/// offset. Multiply hands some cases to Negate followed by Add.
/// </summary>
internal sealed class Fraction2 : CurveBase
{
	internal Fraction2(CurveContext context, IFieldElement scale, IFieldElement offset) : base(context, scale, offset)
	{
	}
	internal Fraction2(CurveContext context, IFieldElement scale, IFieldElement offset, IFieldElement[] denominators) : base(context, scale, offset, denominators)
	{
	}
	/// <summary>
	/// Builds a context-less node, passing GetSource and GetTarget as its scale and offset.
	/// </summary>
	protected override TreeNode4 CreateEmpty()
	{
		return new Fraction2(null, this.GetSource(), this.GetTarget());
	}
	/// <summary>
	/// Gives the offset unchanged for an empty node or a zero scale; otherwise the offset times the
	/// scale over the scale, plus the first denominator when that denominator is not a unit.
	/// </summary>
	public override IFieldElement GetNumerator()
	{
		IFieldElement scale = this.GetScale();
		IFieldElement offset = this.GetOffset();
		if (this.IsEmpty() || scale.IsZero())
		{
			return offset;
		}
		IFieldElement result = offset.Times(scale).Over(scale);
		IFieldElement denominator = this.GetDenominators()[0];
		if (!denominator.IsUnit())
		{
			result = result.Plus(denominator);
		}
		return result;
	}
	/// <summary>
	/// A zero scale counts as not negative; otherwise the result is true exactly when offset and
	/// scale signs differ, so scale 2 with offset -3 gives true.
	/// </summary>
	protected internal override bool IsNegative()
	{
		IFieldElement scale = this.GetScale();
		if (scale.IsZero())
		{
			return false;
		}
		return !(this.GetOffset().GetSign() == scale.GetSign());
	}
	/// <summary>
	/// An empty operand makes Add return the other operand; otherwise each node's scale and offset
	/// are divided by the other node's non-unit denominator before they are combined.
	/// </summary>
	public override TreeNode4 Add(TreeNode4 other)
	{
		if (this.IsEmpty())
		{
			return other;
		}
		if (other.IsEmpty())
		{
			return this;
		}
		IFieldElement coefficient;
		CurveContext context = this.GetContext();
		IFieldElement scale = this.GetScale();
		IFieldElement denominator, product, otherDenominator, otherScaled, scaled, offsetProduct, crossTerm, quotient;
		IFieldElement otherScale = other.GetScale();
		// With zero scale here, the operands swap so the other node's Add does the work, unless
		// both scales are zero, which gives the context zero.
		if (scale.IsZero())
		{
			if (otherScale.IsZero())
			{
				return context.Zero();
			}
			return other.Add(this);
		}
		IFieldElement offset = this.GetOffset();
		denominator = this.GetDenominators()[0];
		IFieldElement otherOffset = other.GetOffset();
		otherDenominator = other.GetDenominators()[0];
		bool isUnit = denominator.IsUnit();
		// The other node's scale and offset are divided by this node's denominator, a step skipped
		// when that denominator is a unit.
		otherScaled = otherScale;
		IFieldElement otherOffsetScaled = otherOffset;
		if (!isUnit)
		{
			otherScaled = otherScaled.Over(denominator);
			otherOffsetScaled = otherOffsetScaled.Over(denominator);
		}
		bool otherIsUnit = otherDenominator.IsUnit();
		// This node's scale and offset are divided in the same way by the other node's non-unit
		// denominator.
		scaled = scale;
		IFieldElement offsetScaled = offset;
		if (!otherIsUnit)
		{
			scaled = scaled.Over(otherDenominator);
			offsetScaled = offsetScaled.Over(otherDenominator);
		}
		offsetProduct = offsetScaled.Times(otherOffsetScaled);
		product = scaled.Times(otherScaled);
		// A zero product of the scaled scales ends early: Negate when the offset product is zero
		// too, the context zero otherwise.
		if (product.IsZero())
		{
			if (offsetProduct.IsZero())
			{
				return this.Negate();
			}
			return context.Zero();
		}
		IFieldElement numerator, resultOffset, resultDenominator;
		// A zero other scale builds the result from this node's normalized form and the other
		// offset, and gives it a constant unity denominator.
		if (otherScale.IsZero())
		{
			TreeNode4 normalized = this.Normalize();
			scale = normalized.GetLeadingTerm();
			numerator = normalized.GetNumerator();
			IFieldElement otherValue = otherOffset;
			IFieldElement sum = numerator.Times(otherValue).Plus(scale);
			coefficient = sum.Inverse().Times(sum).Times(scale).Times(context.One());
			if (coefficient.IsZero())
			{
				return new Fraction2(context, coefficient, context.Identity().Opposite());
			}
			resultOffset = sum.Over(scale.Times(coefficient)).Times(coefficient).Times(numerator).Plus(coefficient).Times(coefficient);
			resultDenominator = context.FromConstant(BigNumber2.Unity);
		}
		else
		{
			// Otherwise the coefficient is the offset product over the scaled scale divided by the
			// offset product over the other scaled scale, and the new denominator is the quotient
			// divided by each non-unit denominator.
			product = product.Inverse();
			IFieldElement crossTerm2 = offsetProduct.Over(scaled);
			crossTerm = offsetProduct.Over(otherScaled);
			coefficient = crossTerm2.Over(crossTerm);
			if (coefficient.IsZero())
			{
				return new Fraction2(context, coefficient, context.Identity().Opposite());
			}
			quotient = offsetProduct.Over(product);
			if (!otherIsUnit)
			{
				quotient = quotient.Over(otherDenominator);
			}
			resultOffset = crossTerm.Times(product).MultiplyAdd(quotient, offset.Times(denominator));
			resultDenominator = quotient;
			if (!isUnit)
			{
				resultDenominator = resultDenominator.Over(denominator);
			}
		}
		return new Fraction2(context, coefficient, resultOffset, new IFieldElement[]
		{
			resultDenominator
		});
	}
	/// <summary>
	/// An empty node returns itself and a zero scale gives the context zero; otherwise a
	/// coefficient built from the offset yields the new scale as its inverse, and the new
	/// denominator and offset follow from it.
	/// </summary>
	public override TreeNode4 Negate()
	{
		if (this.IsEmpty())
		{
			return this;
		}
		IFieldElement coefficient;
		CurveContext context = this.GetContext();
		IFieldElement denominator;
		bool isUnit;
		IFieldElement scale = this.GetScale();
		if (scale.IsZero())
		{
			return context.Zero();
		}
		IFieldElement offset = this.GetOffset();
		denominator = this.GetDenominators()[0];
		isUnit = denominator.IsUnit();
		// A unit denominator leaves the offset and denominator as they are; otherwise the offset
		// is divided by the denominator and the denominator is inverted.
		IFieldElement offsetScaled = isUnit ? offset : offset.Over(denominator);
		IFieldElement inverseDenominator = isUnit ? denominator : denominator.Inverse();
		IFieldElement one = context.One();
		IFieldElement resultScale;
		IFieldElement resultDenominator;
		IFieldElement oneScaled = isUnit ? one : one.Over(inverseDenominator);
		coefficient = offset.Inverse().Times(offsetScaled).Times(oneScaled);
		if (coefficient.IsZero())
		{
			return new Fraction2(context, coefficient, context.Identity().Opposite());
		}
		resultScale = coefficient.Inverse();
		resultDenominator = isUnit ? coefficient : coefficient.Over(inverseDenominator);
		IFieldElement resultOffset = (isUnit ? scale : scale.Over(denominator)).MultiplyAdd(coefficient, offsetScaled).Times(resultScale).Times(resultDenominator);
		return new Fraction2(context, resultScale, resultOffset, new IFieldElement[]
		{
			resultDenominator
		});
	}
	/// <summary>
	/// An empty this gives other, an empty other gives this negated, and a zero scale here gives
	/// other unchanged.
	/// </summary>
	public override TreeNode4 Multiply(TreeNode4 other)
	{
		if (this.IsEmpty())
		{
			return other;
		}
		if (other.IsEmpty())
		{
			return this.Negate();
		}
		CurveContext context = this.GetContext();
		IFieldElement coefficient, inverseDenominator, baseTerm, product;
		IFieldElement scale = this.GetScale();
		if (scale.IsZero())
		{
			return other;
		}
		IFieldElement otherScale = other.GetScale();
		IFieldElement denominator, inverseOffset, otherSquared, scaledOther;
		IFieldElement otherDenominator = other.GetDenominators()[0];
		// When the other operand has a zero scale or a non-unit denominator, the result is Negate
		// followed by Add instead of the product formula below.
		if (otherScale.IsZero() || !otherDenominator.IsUnit())
		{
			return this.Negate().Add(other);
		}
		IFieldElement offset = this.GetOffset();
		denominator = this.GetDenominators()[0];
		IFieldElement otherOffset = other.GetOffset();
		IFieldElement inverseScale = scale.Inverse();
		inverseOffset = offset.Inverse();
		inverseDenominator = denominator.Inverse();
		IFieldElement offsetScaled = offset.Over(denominator);
		baseTerm = context.One().Over(inverseDenominator).Times(inverseOffset).Times(offsetScaled);
		otherSquared = otherOffset.Squared();
		coefficient = context.One().Times(otherSquared).Over(inverseDenominator).Times(inverseOffset).MultiplyAdd(baseTerm, inverseScale, inverseDenominator);
		scaledOther = otherScale.Over(inverseDenominator);
		product = scaledOther.Times(baseTerm).Inverse();
		// A zero product gives other negated when the coefficient is zero too, the context zero
		// otherwise.
		if (product.IsZero())
		{
			if (coefficient.IsZero())
			{
				return other.Negate();
			}
			return context.Zero();
		}
		if (coefficient.IsZero())
		{
			return new Fraction2(context, coefficient, context.Identity().Opposite());
		}
		IFieldElement resultScale = coefficient.Inverse().Over(scaledOther);
		IFieldElement resultDenominator = coefficient.Over(product).Over(inverseDenominator);
		IFieldElement resultOffset = coefficient.Times(product).Inverse().MultiplyAdd(baseTerm, otherSquared, resultDenominator);
		return new Fraction2(context, resultScale, resultOffset, new IFieldElement[]
		{
			resultDenominator
		});
	}
	/// <summary>
	/// Keeps the scale and denominator and multiplies the offset by the denominator; empty or
	/// zero-scale nodes return themselves.
	/// </summary>
	public override TreeNode4 Reciprocal()
	{
		if (this.IsEmpty())
		{
			return this;
		}
		IFieldElement scale = this.GetScale();
		if (scale.IsZero())
		{
			return this;
		}
		IFieldElement offset = this.GetOffset();
		IFieldElement denominator = this.GetDenominators()[0];
		return new Fraction2(this.GetContext(), scale, offset.Times(denominator), new IFieldElement[]
		{
			denominator
		});
	}
}
