/*
 * Finds the yield at which a bond with an odd first coupon period prices at the given price. The
 * base class's Solve drives the search through Evaluate, Derivative and IsConverged. Evaluate is
 * the gap between the target price and FinancialMath.OddFirstPeriodPrice at a trial yield.
 * SolveYield wraps the outcome as a cell value.
 */
using System;

internal sealed class BondYieldSolver : FunctionBase2
{
	public BondYieldSolver(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, double price, int redemption, int frequency, int basis, double step)
	{
		this.settlement = settlement;
		this.maturity = maturity;
		this.issue = issue;
		this.firstCoupon = firstCoupon;
		this.rate = rate;
		this.price = price;
		this.redemption = redemption;
		this.frequency = frequency;
		this.basis = basis;
		this.step = step;
	}

	/// <summary>
	/// Convergence is judged on the price gap |Evaluate(x)| against the tolerance y, not on the
	/// change in x.
	/// </summary>
	protected override bool IsConverged(double x, double y)
	{
		BondYieldSolver solver = this;
		return Math.Abs(solver.Evaluate(x)) < y;
	}

	protected override bool CanSkip(double x, double y)
	{
		return true;
	}

	/// <summary>
	/// This is a central difference. With step 1e-4 at x = 0.05, it computes (f(0.0501) -
	/// f(0.0499)) / 0.0002.
	/// </summary>
	public override double Derivative(double x)
	{
		BondYieldSolver solver = this;
		return (solver.Evaluate(x + this.step) - this.Evaluate(x - this.step)) / (2.0 * this.step);
	}

	public override double Evaluate(double x)
	{
		BondYieldSolver solver = this;
		// A root of this function is a yield whose computed price equals price. The redemption
		// value is widened from int to double.
		return this.price - (double)FinancialMath.OddFirstPeriodPrice(solver.settlement, solver.maturity, solver.issue, solver.firstCoupon, solver.rate, x, (double)solver.redemption, solver.frequency, solver.basis);
	}

	internal Cell2 SolveYield(double guess_value)
	{
		BondYieldSolver solver = this;
		double guess = guess_value;
		// Passes tolerance 1e-05 and the value 20 to the base Solve. A false result becomes the
		// invalid-number error value instead of a partial result.
		if (solver.Solve(guess, 1e-05, 20))
		{
			BondYieldSolver solver2 = this;
			return new NumberValue(solver2.Result);
		}
		return ErrorValue.NumberInvalid;
	}

	private DateTime settlement;

	private DateTime maturity;

	private DateTime issue;

	private DateTime firstCoupon;

	private double rate;

	private int redemption;

	private int frequency;

	private int basis;

	private double price;

	private double step;
}
