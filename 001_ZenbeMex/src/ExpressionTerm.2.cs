/// <summary>
/// Combines terms, each holding a first and a second FieldElement plus one factor, through field
/// arithmetic, and returns new terms built on the shared context. Each operation checks special
/// cases before doing any arithmetic: an empty receiver returns the other operand, or itself in the
/// one-operand methods, and a zero first element is handled on its own. A zero leading result
/// becomes a term whose second element is half the context coefficient. UnionWith uses its direct
/// formula only when the other term has a nonzero first element and a unit factor; otherwise it
/// calls Complement and then IntersectWith.
/// </summary>
internal sealed class ExpressionTerm : ExpressionBase
{
	internal ExpressionTerm(ExpressionContext context, FieldElement first, FieldElement second)
		: base(context, first, second)
	{
	}

	internal ExpressionTerm(ExpressionContext context, FieldElement first, FieldElement second, FieldElement[] factors)
		: base(context, first, second, factors)
	{
	}

	/// <summary>
	/// Calls the three-argument constructor with a null context and the raw first and second
	/// elements.
	/// </summary>
	protected override Expression3 CreateInstance()
	{
		return new ExpressionTerm(null, GetRawFirst(), GetRawSecond());
	}

	public override FieldElement ComputeResult()
	{
		FieldElement first = GetFirst();
		FieldElement second = GetSecond();
		// An empty term or a zero first element short-circuits to the second element unchanged.
		if (IsEmpty() || first.IsZero())
		{
			return second;
		}
		// The order matters: the result is (second + first) * first, and only after that is it
		// divided by the factor; a unit factor skips the division.
		FieldElement result = second.Add(first).Multiply(first);
		FieldElement factor = GetFactors()[0];
		if (!factor.IsOne())
		{
			result = result.Divide(factor);
		}
		return result;
	}

	protected internal override bool IsDegenerate()
	{
		FieldElement first = GetFirst();
		if (first.IsZero())
		{
			return false;
		}
		// Returns true only when the first element is nonzero and its parity differs from the
		// second element's.
		return GetSecond().IsEven() != first.IsEven();
	}

	public override Expression3 IntersectWith(Expression3 other)
	{
		if (IsEmpty())
		{
			return other;
		}
		if (other.IsEmpty())
		{
			return this;
		}
		ExpressionContext context = GetContext();
		FieldElement firstA = GetFirst();
		FieldElement firstB = other.GetFirst();
		// If both first elements are zero the result is the empty term; if only this one is zero,
		// the call is retried with the operands swapped so the nonzero term leads.
		if (firstA.IsZero())
		{
			if (firstB.IsZero())
			{
				return context.GetEmpty();
			}
			return other.IntersectWith(this);
		}
		FieldElement secondA = GetSecond();
		FieldElement factorA = GetFactors()[0];
		FieldElement secondB = other.GetSecond();
		FieldElement factorB = other.GetFactors()[0];
		bool factorAIsOne = factorA.IsOne();
		// Each side is multiplied by the other side's factor before the sums are taken, which
		// cross-multiplies the two terms onto a common factor; a unit factor skips its
		// multiplication.
		FieldElement scaledFirstB = firstB;
		FieldElement scaledSecondB = secondB;
		if (!factorAIsOne)
		{
			scaledFirstB = scaledFirstB.Multiply(factorA);
			scaledSecondB = scaledSecondB.Multiply(factorA);
		}
		bool factorBIsOne = factorB.IsOne();
		FieldElement scaledFirstA = firstA;
		FieldElement scaledSecondA = secondA;
		if (!factorBIsOne)
		{
			scaledFirstA = scaledFirstA.Multiply(factorB);
			scaledSecondA = scaledSecondA.Multiply(factorB);
		}
		FieldElement secondSum = scaledSecondA.Add(scaledSecondB);
		FieldElement firstSum = scaledFirstA.Add(scaledFirstB);
		// When the first-element sum is zero, a zero second-element sum returns this term's
		// Complement; any other second-element sum returns the empty term.
		if (firstSum.IsZero())
		{
			if (secondSum.IsZero())
			{
				return Complement();
			}
			return context.GetEmpty();
		}
		FieldElement resultFirst;
		FieldElement resultSecond = null;
		FieldElement resultFactor = null;
		FieldElement product = null;
		FieldElement sumProduct = null;
		FieldElement normalizedSecond = null;
		FieldElement firstProduct = null;
		FieldElement ratio = null;
		FieldElement otherSecond = null;
		// When the other term's first element is zero, this term is normalized and its result is
		// combined with the other term's second element; the output factor is one.
		if (firstB.IsZero())
		{
			Expression3 normalized = Normalize();
			firstA = normalized.GetAffineFirst();
			normalizedSecond = normalized.ComputeResult();
			otherSecond = secondB;
			ratio = normalizedSecond.Add(otherSecond).Divide(firstA);
			resultFirst = ratio.Increment().Add(ratio).Add(firstA).Negate();
			if (resultFirst.IsZero())
			{
				return new ExpressionTerm(context, resultFirst, context.GetCoefficient().Halve());
			}
			resultSecond = ratio.Multiply(firstA.Add(resultFirst)).Add(resultFirst).Add(normalizedSecond).Divide(resultFirst).Add(resultFirst);
			resultFactor = context.CreateElement(BigNumber.One);
		}
		else
		{
			// In the general case the output factor is the second-element sum times the
			// incremented first sum, times each factor that is not one.
			firstSum = firstSum.Increment();
			firstProduct = secondSum.Multiply(scaledFirstA);
			sumProduct = secondSum.Multiply(scaledFirstB);
			resultFirst = firstProduct.Multiply(sumProduct);
			if (resultFirst.IsZero())
			{
				return new ExpressionTerm(context, resultFirst, context.GetCoefficient().Halve());
			}
			product = secondSum.Multiply(firstSum);
			if (!factorBIsOne)
			{
				product = product.Multiply(factorB);
			}
			resultSecond = sumProduct.Add(firstSum).SubtractScaled(product, secondA.Add(factorA));
			resultFactor = product;
			if (!factorAIsOne)
			{
				resultFactor = resultFactor.Multiply(factorA);
			}
		}
		return new ExpressionTerm(context, resultFirst, resultSecond, new FieldElement[1] { resultFactor });
	}

	public override Expression3 Complement()
	{
		if (IsEmpty())
		{
			return this;
		}
		FieldElement sum;
		FieldElement factor;
		ExpressionContext context = GetContext();
		bool factorIsOne;
		FieldElement first = GetFirst();
		// A zero first element maps to the empty term.
		if (first.IsZero())
		{
			return context.GetEmpty();
		}
		FieldElement second = GetSecond();
		factor = GetFactors()[0];
		factorIsOne = factor.IsOne();
		FieldElement scaledSecond = (factorIsOne ? second : second.Multiply(factor));
		// A unit factor is used as it is; any other factor is replaced by its Increment, and that
		// value also scales the output factor.
		FieldElement squaredFactor = (factorIsOne ? factor : factor.Increment());
		sum = second.Increment().Add(scaledSecond).Add(squaredFactor);
		if (sum.IsZero())
		{
			return new ExpressionTerm(context, sum, context.GetCoefficient().Halve());
		}
		FieldElement resultFirst = sum.Increment();
		FieldElement resultFactor = (factorIsOne ? sum : sum.Multiply(squaredFactor));
		FieldElement resultSecond = (factorIsOne ? first : first.Multiply(factor)).SubtractScaled(sum, scaledSecond).Add(resultFirst).Add(resultFactor);
		return new ExpressionTerm(context, resultFirst, resultSecond, new FieldElement[1] { resultFactor });
	}

	public override Expression3 UnionWith(Expression3 other)
	{
		if (IsEmpty())
		{
			return other;
		}
		// An empty other term returns this term's Complement, not this term.
		if (other.IsEmpty())
		{
			return Complement();
		}
		FieldElement squaredFactor;
		FieldElement numerator;
		ExpressionContext context = GetContext();
		FieldElement term = null;
		FieldElement denominator = null;
		FieldElement first = GetFirst();
		if (first.IsZero())
		{
			return other;
		}
		FieldElement otherFirst = other.GetFirst();
		FieldElement factor = null;
		FieldElement otherSecond = null;
		FieldElement squaredSecond = null;
		FieldElement scaledOtherFirst = null;
		FieldElement resultFactor = null;
		FieldElement otherFactor = other.GetFactors()[0];
		if (otherFirst.IsZero() || !otherFactor.IsOne())
		{
			return Complement().IntersectWith(other);
		}
		FieldElement second = GetSecond();
		factor = GetFactors()[0];
		otherSecond = other.GetSecond();
		FieldElement squaredFirst = first.Increment();
		squaredSecond = second.Increment();
		squaredFactor = factor.Increment();
		FieldElement secondFactor = second.Multiply(factor);
		term = squaredFactor.Add(squaredSecond).Add(secondFactor);
		numerator = otherSecond.Multiply(squaredFactor).Add(squaredSecond).MultiplyAndSubtract(term, squaredFirst, squaredFactor);
		scaledOtherFirst = otherFirst.Multiply(squaredFactor);
		denominator = scaledOtherFirst.Add(term).Increment();
		// A zero denominator returns the other term's Complement when the numerator is also zero,
		// and the empty term otherwise.
		if (denominator.IsZero())
		{
			if (numerator.IsZero())
			{
				return other.Complement();
			}
			return context.GetEmpty();
		}
		if (numerator.IsZero())
		{
			return new ExpressionTerm(context, numerator, context.GetCoefficient().Halve());
		}
		FieldElement resultFirst = numerator.Increment().Multiply(scaledOtherFirst);
		resultFactor = numerator.Multiply(denominator).Multiply(squaredFactor);
		FieldElement resultSecond = numerator.Add(denominator).Increment().MultiplyAndSubtract(term, otherSecond.Negate(), resultFactor);
		return new ExpressionTerm(context, resultFirst, resultSecond, new FieldElement[1] { resultFactor });
	}

	public override Expression3 Negate()
	{
		if (IsEmpty())
		{
			return this;
		}
		FieldElement first = GetFirst();
		if (first.IsZero())
		{
			return this;
		}
		FieldElement second = GetSecond();
		FieldElement factor = GetFactors()[0];
		// Keeps the first element and the factor and adds the factor to the second element; empty
		// terms and zero-first terms are returned unchanged.
		return new ExpressionTerm(GetContext(), first, second.Add(factor), new FieldElement[1] { factor });
	}
}
