/*
 * Finds the yield at which FinancialMath.DiscountedPriceFromYield equals the target price, by
 * passing a guess to FunctionBase2.tsm with 1E-07 and 20. Evaluate is the price difference whose
 * root is sought, and Derivative supplies its slope numerically.
 */
using System;

using Aspose.Cells.GridDesktop;

sealed class IterativeSolver : FunctionBase2
{
	private DateTime settlement;
	private DateTime maturity;
	private double rate;
	private int redemption;
	private int frequency;
	private int basis;
	private double targetPrice;
	private double step;

	public IterativeSolver(DateTime settlement, DateTime maturity, double rate, double price, int redemption, int frequency, int basis, double step)
	{
		this.settlement = settlement;
		this.maturity = maturity;
		this.rate = rate;
		this.redemption = redemption;
		this.frequency = frequency;
		this.basis = basis;
		targetPrice = price;
		this.step = step;
	}

	protected override bool IsConverged(double value, double tolerance)
	{
		// Converged means the price difference, not the change in value, is under tolerance;
		// IsWithin applies the same test.
		return Math.Abs(Evaluate(value)) < tolerance;
	}

	protected override bool IsWithin(double value, double tolerance)
	{
		return Math.Abs(Evaluate(value)) < tolerance;
	}

	public override double Derivative(double value)
	{
		// Central difference: with step 0.01 it is (f(v + 0.01) - f(v - 0.01)) / 0.02. A step of
		// zero gives 0 / 0, which is NaN.
		return (Evaluate(value + step) - Evaluate(value - step)) / (2.0 * step);
	}

	public override double Evaluate(double value)
	{
		return FinancialMath.DiscountedPriceFromYield(settlement, maturity, rate, value, redemption, frequency, basis) - targetPrice;
	}

	internal static Cell2 Solve(DateTime settlement, DateTime maturity, double rate, double price, int redemption, int frequency, int basis, double step, double guess)
	{
		IterativeSolver solver = new IterativeSolver(settlement, maturity, rate, price, redemption, frequency, basis, step);
		if (solver.tsm(guess, 1E-07, 20))
			return new NumberValue(solver.bije);
		return ErrorValue.NumberInvalid;
	}
}
