/*
 * Computes fixed-income and annuity figures: discount-bill price and yield, level payments,
 * present and future value with their interest and principal split, several depreciation
 * schedules, coupon dates and day counts, bond price, yield and duration (including irregular
 * first or final periods), and a modified internal rate of return. The bond methods share one
 * pipeline. NextCouponDate and PreviousCouponDate place coupon dates on a schedule anchored at
 * maturity. DayCount and DaysInYear measure spans under an integer basis code. CouponPeriodDays
 * and MonthsBetween give the period length and the coupon count. Methods returning Cell2 report
 * rejected input as ErrorValue results. The class has no fields, so no call depends on an earlier
 * one.
 */
using System;

/// <summary>
/// Basis codes mean the same throughout: 0 is US 30/360, 1 is actual days over the actual year, 2
/// is actual days over 360, 3 is actual days over 365, and 4 is European 30/360.
/// </summary>
internal abstract class FinancialMath
{
    /// <summary>
    /// Turns a bank-discount rate into a bond-equivalent yield over the whole days from settlement
    /// to maturity (DSM). Up to 182 days it uses the simple formula at the end: d = 0.05 over 90
    /// days gives 18.25/355.5 = 0.05134. Longer terms take the positive root of a quadratic in the
    /// yield instead.
    /// </summary>
    internal static double BillYieldFromDiscount(DateTime settlement, DateTime maturity, double discount)
    {
        double num = 0;
        double num2 = FinancialMath.DaysBetween(settlement, maturity);
        bool flag = num2 > 182.0;
        if (flag)
        {
            // This is the price per unit of face value, 1 - d*DSM/360. For example, d = 0.05 over
            // 200 days gives 1 - 0.02778 = 0.97222.
            double num3 = (100.0 - discount * 100.0 * num2 / 360.0) / 100.0;
            double num4 = 0.0;
            // Only a term of exactly 366 days counts in a 366-day year. Terms from 183 to 365
            // days, and any above 366, use 365.
            bool flag2 = num2 == 366.0;
            if (flag2)
            {
                num4 = 366.0;
            }
            else
            {
                num4 = 365.0;
            }

            // This is the root term of the quadratic. With DSM = 200, Y = 365 and the price
            // 0.97222, DSM/Y is 0.54795 and the radicand is 0.30025 + 0.09589*0.02857 = 0.30299,
            // whose root is 0.55045. The yield is then 2*(0.55045 - 0.54795)/0.09589, about
            // 0.0521.
            double num5 = Math.Sqrt(Math.Pow(num2 / num4, 2.0) - (2.0 * num2 / num4 - 1.0) * (1.0 - 1.0 / num3));
            // DSM is a whole number above 182 and Y is 365 or 366, so 2*DSM/Y - 1 is positive. At
            // 183 days in a 365-day year it is 0.00274, so the division below does not divide by
            // zero.
            double num6 = 2.0 * num2 / num4 - 1.0;
            num = 2.0 * (num5 - num2 / num4) / num6;
        }
        else
        {
            num = 365.0 * discount / (360.0 - discount * num2);
        }

        return num;
    }

    /// <summary>
    /// Returns the price per 100 of face from a discount rate on an actual/360 basis. For example,
    /// d = 0.05 over 90 days gives 100*(1 - 0.0125) = 98.75. A rate for which d*DSM exceeds 360
    /// gives a negative price.
    /// </summary>
    internal static double BillPriceFromDiscount(DateTime settlement, DateTime maturity, double discount)
    {
        double num = FinancialMath.DaysBetween(settlement, maturity);
        return 100.0 * (1.0 - discount * num / 360.0);
    }

    /// <summary>
    /// Inverts a price into a simple actual/360 yield: 98.75 over 90 days gives 1.25/98.75*360/90 =
    /// 0.05063. When settlement equals maturity the day count is 0, and the double division returns
    /// infinity or NaN.
    /// </summary>
    internal static double BillYieldFromPrice(DateTime settlement, DateTime maturity, double price)
    {
        double num = FinancialMath.DaysBetween(settlement, maturity);
        return (100.0 - price) / price * 360.0 / num;
    }

    /// <summary>
    /// Returns the whole days from start to end using TimeSpan.Days. That value drops any
    /// time-of-day remainder and is negative when end precedes start.
    /// </summary>
    private static double DaysBetween(DateTime start, DateTime end)
    {
        return end.Subtract(start).Days;
    }

    /// <summary>
    /// Returns the cumulative interest from startPeriod through endPeriod. It rolls the balance
    /// forward one period at a time, using the level payment from Payment with a future value of 0.
    /// Example: rate 0.01, 2 periods and presentValue 100 give a payment of -50.751. Period 1
    /// accrues 1.0, leaving 50.249, and period 2 accrues 0.50249, so the range 1 to 2 returns
    /// -1.50249.
    /// </summary>
    internal static double SumInterestPeriods(double rate, double periods, double presentValue, int startPeriod, int endPeriod, bool type)
    {
        double num = FinancialMath.Payment(rate, periods, presentValue, 0.0, type);
        int num2 = 1;
        double num3 = 0.0;
        double num4 = 0.0;
        double num5 = 0.0;
        // With type true, the first payment falls before any interest accrues. It is therefore
        // applied straight to the balance, period 1 adds no interest, and the loop starts at
        // period 2.
        bool flag = type;
        if (flag)
        {
            presentValue += num;
            num2++;
        }

        // Each pass adds the period's interest and the negative payment to the balance, so the
        // balance falls by the principal part. Earlier periods are simulated even when they lie
        // before startPeriod, because later balances depend on them. An endPeriod below
        // startPeriod sums nothing and returns zero.
        for (; num2 <= endPeriod; num2++)
        {
            num4 = presentValue * rate;
            num3 = num + num4;
            presentValue += num3;
            bool flag2 = startPeriod <= num2;
            if (flag2)
            {
                num5 += num4;
            }
        }

        // For a positive presentValue the summed amounts are positive. Negating them reports
        // interest with the same sign as the payment.
        return -num5;
    }

    /// <summary>
    /// Returns the interest for one period of a loan repaid in equal principal instalments: the
    /// balance left after period instalments, times rate, negated. For presentValue 1000, periods
    /// 10, period 3 and rate 0.05, the balance is 1000 - 300 = 700 and the result is -35. Period 0
    /// charges interest on the full balance.
    /// </summary>
    internal static double RemainingBalance(double rate, double period, double periods, double presentValue)
    {
        double num = presentValue / periods;
        return -(presentValue - num * period) * rate;
    }

    /// <summary>
    /// The principal repaid over the range is the sum of the level payments in it minus the
    /// interest part. Continuing the SumInterestPeriods example, 2*(-50.751) - (-1.50249) = -100.0,
    /// which is the whole loan. When endPeriod is below startPeriod the period count is zero or
    /// negative.
    /// </summary>
    internal static double SumPrincipalPeriods(double rate, double periods, double presentValue, int startPeriod, int endPeriod, bool type)
    {
        double num = FinancialMath.SumInterestPeriods(rate, periods, presentValue, startPeriod, endPeriod, type);
        return ((double)endPeriod - (double)startPeriod + 1.0) * FinancialMath.Payment(rate, periods, presentValue, 0.0, type) - num;
    }

    /// <summary>
    /// Returns the level payment that takes presentValue to futureValue: (-fv - pv*g)/((g -
    /// 1)/rate), where g = (1 + rate)^periods. With type true it is also divided by 1 + rate,
    /// because each payment then earns one extra period of interest. For rate 0.01, 2 periods, pv
    /// 100 and fv 0: g = 1.0201 and the payment is -102.01/2.01 = -50.751, or -50.248 with type
    /// true.
    /// </summary>
    internal static double Payment(double rate, double periods, double presentValue, double futureValue, bool type)
    {
        // A rate inside this band makes 1 + rate round to exactly 1 in double arithmetic, so (g -
        // 1)/rate would be 0. The interest-free split -(fv + pv)/periods is used instead; periods
        // 0 then gives infinity or NaN.
        bool flag = rate < 2.2250738585072014E-308 && rate > -2.2250738585072014E-308;
        double result;
        if (flag)
        {
            result = -(futureValue + presentValue) / periods;
        }
        else
        {
            double num = Math.Pow(1.0 + rate, periods);
            // If g overflows to infinity, the formula is replaced by its limit as g grows.
            // futureValue drops out, and the payment becomes the interest on presentValue:
            // -pv*rate, or -pv*rate/(1 + rate) for type true.
            bool flag2 = double.IsInfinity(num);
            if (flag2)
            {
                bool flag3 = !type;
                if (flag3)
                {
                    result = -presentValue * rate;
                }
                else
                {
                    result = -presentValue * rate / (1.0 + rate);
                }
            }
            else
            {
                bool flag4 = type;
                if (flag4)
                {
                    result = (-futureValue - presentValue * num) / ((1.0 + rate) * ((num - 1.0) / rate));
                }
                else
                {
                    result = (-futureValue - presentValue * num) / ((num - 1.0) / rate);
                }

            }
        }

        return result;
    }

    /// <summary>
    /// Returns the principal part of the payment in the given period, (payment + pv*rate)*(1 +
    /// rate)^(period - 1); the first period's principal grows by 1 + rate each period. For rate
    /// 0.01, 2 periods and pv 100, period 1 gives -50.751 + 1.0 = -49.751 and period 2 gives
    /// -50.249.
    /// </summary>
    internal static double PaymentForPeriod(double rate, double period, double periods, double presentValue, double futureValue, bool type)
    {
        double num = FinancialMath.Payment(rate, periods, presentValue, futureValue, type);
        bool flag = type;
        // With type true, the first payment is all principal because no interest has accrued yet,
        // so a period of 1 or less returns the whole payment. Later periods are shifted down by
        // one and priced against the balance left after that payment, which makes the rest an
        // ordinary end-of-period schedule.
        if (flag)
        {
            bool flag2 = period <= 1.0;
            if (flag2)
            {
                return num;
            }

            period -= 1.0;
            presentValue += num;
        }

        return (num + presentValue * rate) * Math.Pow(1.0 + rate, period - 1.0);
    }

    /// <summary>
    /// Returns the interest part of the payment in the given period: the payment minus the
    /// principal part, computed with the same growth formula. For rate 0.01, 2 periods and pv 100,
    /// period 1 gives -50.751 - (-49.751) = -1.0, which is the interest on 100.
    /// </summary>
    internal static double PrincipalForPeriod(double rate, double period, double periods, double presentValue, double futureValue, bool type)
    {
        double num = FinancialMath.Payment(rate, periods, presentValue, futureValue, type);
        bool flag = type;
        if (flag)
        {
            // Under type true the first payment precedes any accrual, so its interest part is 0.
            // Later periods use the same shift as the principal calculation.
            bool flag2 = period <= 1.0;
            if (flag2)
            {
                return 0.0;
            }

            period -= 1.0;
            presentValue += num;
        }

        return num - (num + presentValue * rate) * Math.Pow(1.0 + rate, period - 1.0);
    }

    /// <summary>
    /// Returns the present value of periods payments plus a final futureValue, the inverse of
    /// Payment: (-fv - pmt*(g - 1)/rate)/g. The payment stream is grown by 1 + rate for type true.
    /// For rate 0.01, 2 periods, payment -50.751 and fv 0: 50.751*2.01/1.0201 = 100.0.
    /// </summary>
    internal static double PresentValue(double rate, double periods, double payment, double futureValue, bool type)
    {
        // Near-zero rates use the interest-free sum -fv - payment*periods, which avoids dividing
        // by the rate.
        bool flag = rate < 2.2250738585072014E-308 && rate > -2.2250738585072014E-308;
        double result;
        if (flag)
        {
            result = -futureValue - payment * periods;
        }
        else
        {
            double num = Math.Pow(1.0 + rate, periods);
            // When g overflows, every term divided by g vanishes. Only the perpetuity value
            // -payment/rate remains (times 1 + rate for type true), and futureValue drops out.
            bool flag2 = double.IsInfinity(num);
            if (flag2)
            {
                bool flag3 = !type;
                if (flag3)
                {
                    result = -payment / rate;
                }
                else
                {
                    result = -payment * (1.0 + rate) / rate;
                }
            }
            else
            {
                bool flag4 = !type;
                if (flag4)
                {
                    result = (-futureValue - payment * ((num - 1.0) / rate)) / num;
                }
                else
                {
                    result = (-futureValue - payment * (1.0 + rate) * ((num - 1.0) / rate)) / num;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the future value after periods, the counterpart of PresentValue: -pv*g - payment*(g
    /// - 1)/rate, with payments grown one extra period when type is true. For rate 0.01, 2 periods,
    /// pv -100 and payment 0 the result is 100*1.0201 = 102.01. This method has no overflow branch,
    /// so a g of infinity passes straight into the result.
    /// </summary>
    internal static double FutureValue(double rate, double periods, double payment, double presentValue, bool type)
    {
        bool flag = rate < 2.2250738585072014E-308 && rate > -2.2250738585072014E-308;
        double result;
        if (flag)
        {
            result = -presentValue - payment * periods;
        }
        else
        {
            double num = FinancialMath.Power(1.0 + rate, periods);
            bool flag2 = !type;
            if (flag2)
            {
                result = -presentValue * num - payment * (num - 1.0) / rate;
            }
            else
            {
                result = -presentValue * num - payment * (1.0 + rate) * (num - 1.0) / rate;
            }
        }

        return result;
    }

    /// <summary>
    /// Raises value to exponent in three ways. A negative exponent becomes the reciprocal of the
    /// positive power, a fractional exponent goes to Math.Pow, and a whole one goes to
    /// IntegerPower. For example, 1.01 to the power -2 becomes 1/1.0201 = 0.98030.
    /// </summary>
    private static double Power(double value, double exponent)
    {
        bool flag = exponent < 0.0;
        double result;
        if (flag)
        {
            result = 1.0 / FinancialMath.Power(value, -exponent);
        }
        else
        {
            int num = (int)exponent;
            bool flag2 = exponent != (double)num;
            if (flag2)
            {
                result = Math.Pow(value, exponent);
            }
            else
            {
                result = FinancialMath.IntegerPower(value, num);
            }
        }

        return result;
    }

    /// <summary>
    /// Uses exponentiation by squaring. Each pass reads the low bit of exponent, multiplies the
    /// result by the current square when that bit is set, and then squares value. For 1.01^5
    /// (binary 101) the result goes to 1.01, stays unchanged, then becomes 1.01*1.04060401 =
    /// 1.05101005. A zero value returns 0 before the exponent is tested, so 0 to the power 0 gives
    /// 0 here.
    /// </summary>
    private static double IntegerPower(double value, int exponent)
    {
        bool flag = value == 0.0;
        double result;
        if (flag)
        {
            result = 0.0;
        }
        else
        {
            bool flag2 = exponent == 0;
            if (flag2)
            {
                result = 1.0;
            }
            else
            {
                double num = 1.0;
                while (exponent != 0)
                {
                    int num2 = exponent % 2;
                    exponent /= 2;
                    bool flag3 = num2 != 0;
                    if (flag3)
                    {
                        num *= value;
                    }

                    value *= value;
                }

                result = num;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns fixed-declining-balance depreciation for one period; month is the number of service
    /// months in the first year. The rate is 1 - (salvage/cost)^(1/life), rounded to three
    /// decimals. For cost 10000, salvage 1000 and life 5: 0.1^0.2 = 0.630957, the rate is 0.369,
    /// and a full first year (month 12) depreciates 3690.
    /// </summary>
    internal static double DecliningBalanceDepreciation(double cost, double salvage, double life, double period, double month)
    {
        double num = 1.0 - Math.Pow(salvage / cost, 1.0 / life);
        // Adding 0.5 before Math.Floor rounds to the nearest thousandth. For example, 0.369043
        // scales to 369.043, plus 0.5 floors to 369, giving 0.369. That rounded rate is used for
        // every period.
        num = Math.Floor(num * 1000.0 + 0.5) / 1000.0;
        double num2 = cost * num * month / 12.0;
        // Periods of 1 or less scale the first-year amount by period, so a fractional value
        // prorates it linearly.
        bool flag = period <= 1.0;
        double result;
        if (flag)
        {
            result = num2 * period;
        }
        else
        {
            // num2 collects the total depreciation of periods 1 to period - 1. In the example,
            // period 3 runs the loop once, adding (10000 - 3690)*0.369 = 2328.39, so num2 =
            // 6018.39 and the result is (10000 - 6018.39)*0.369 = 1469.21. Period 2 skips the loop
            // and gives 2328.39.
            bool flag2 = period > 2.0;
            if (flag2)
            {
                for (int i = 2; i < period; i++)
                {
                    num2 += (cost - num2) * num;
                }
            }

            // A period past life is the stub year that finishes the service months not used in the
            // first year. Only (12 - month)/12 of a full year's charge applies to it.
            bool flag3 = period > life;
            if (flag3)
            {
                result = (cost - num2) * num * (12.0 - month) / 12.0;
            }
            else
            {
                result = (cost - num2) * num;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns declining-balance depreciation at rate factor/life for the single period requested.
    /// Each pass charges the rate on the book value left after earlier charges. For cost 10000,
    /// salvage 1000, life 5 and factor 2, periods 1 to 4 charge 4000, 2400, 1440 and 864.
    /// </summary>
    internal static double AccumulatedDepreciation(double cost, double salvage, double life, double period, double factor)
    {
        double num = 0.0;
        double num2 = 0.0;
        for (int i = 0; i < period; i++)
        {
            num = (cost - num2) * factor / life;
            // Once a charge would take book value below salvage, it is cut to what is left. If
            // that happens in the requested period the cut amount is returned: in period 5 of the
            // example, 518.4 is cut to 10000 - 1000 - 8704 = 296. If it happens earlier, nothing
            // is left for the requested period, so period 6 returns 0.
            bool flag = num > cost - salvage - num2;
            if (flag)
            {
                num = cost - salvage - num2;
                bool flag2 = i != period - 1.0;
                if (flag2)
                {
                    return 0.0;
                }

                return num;
            }

            num2 += num;
        }

        // This is reached only when no cap applied, and num holds the charge of the final pass. A
        // period of 0 or less skips the loop and returns 0.
        return num;
    }

    /// <summary>
    /// Returns the total declining-balance depreciation between startPeriod and endPeriod. Each
    /// charge uses rate factor/life and is capped so book value stays at or above salvage. Periods
    /// 1 through endPeriod (rounded) are simulated. A period i counts in full when i exceeds
    /// startPeriod, so a fractional start is not prorated.
    /// </summary>
    internal static double InterestInPeriodRange(double cost, double salvage, double life, double startPeriod, double endPeriod, double factor, bool noSwitch)
    {
        // An endPeriod above life + 1 returns 0 without any simulation.
        bool flag = endPeriod > life + 1.0;
        double result;
        if (flag)
        {
            result = 0.0;
        }
        else
        {
            double num = factor / life;
            double num2 = 0.0;
            double num3 = 0.0;
            double num4 = 0.0;
            // Rounds endPeriod half up to the last period to simulate: 1.5 becomes 2 and 1.4
            // becomes 1.
            int num5 = (int)(endPeriod + 0.5);
            for (int i = 1; i <= num5; i++)
            {
                // Each charge is the smaller of the declining-balance amount and the room left
                // above salvage. Once book value reaches salvage, every later charge is 0.
                num4 = Math.Min((cost - num2) * num, cost - num2 - salvage);
                bool flag2 = startPeriod < (double)i;
                if (flag2)
                {
                    num3 += num4;
                }

                num2 += num4;
            }

            // Removes the share of the last simulated period that lies beyond endPeriod. For cost
            // 10000, salvage 1000, life 5, factor 2, start 0 and end 1.5: periods 1 and 2 give
            // 4000 + 2400 = 6400, less 2400*(2 - 1.5) = 1200, for 5200.
            result = num3 - num4 * ((double)num5 - endPeriod);
        }

        return result;
    }

    /// <summary>
    /// Returns the number of periods for a loan or annuity in closed form. One branch applies the
    /// interest-free count -(pv + fv)/payment. The other solves g = (A - fv)/(pv + A) for g = (1 +
    /// rate)^n, where A is payment/rate (or payment*(1 + rate)/rate under type true), and takes the
    /// logarithm to base 1 + rate.
    /// </summary>
    internal static Cell2 NumberOfPeriods(double rate, double payment, double presentValue, double futureValue, bool type)
    {
        // The branch taken when NumericText.IsNormalDouble(rate) holds is the interest-free one.
        // Inside it, the payment check returns ErrorValue.DivByZero before the division by
        // payment, and the pv + fv check returns NumberValue.axds.
        bool flag = NumericText.IsNormalDouble(rate);
        Cell2 result;
        if (flag)
        {
            bool flag2 = NumericText.IsNormalDouble(payment);
            if (flag2)
            {
                result = ErrorValue.DivByZero;
            }
            else
            {
                bool flag3 = NumericText.IsNormalDouble(presentValue + futureValue);
                if (flag3)
                {
                    result = NumberValue.axds;
                }
                else
                {
                    result = new NumberValue((-presentValue - futureValue) / payment);
                }
            }
        }
        else
        {
            // Worked case: rate 0.01, payment -50.751, pv 100, fv 0 and type false give A =
            // -5075.1. The ratio is -5075.1/-4975.1 = 1.0201, and its logarithm to base 1.01 is 2
            // periods.
            double num = type ? (payment * (1.0 + rate) / rate) : (payment / rate);
            // These checks on pv + A and fv - A send the case to ErrorValue.NumberInvalid before
            // the ratio divides by pv + A.
            bool flag4 = NumericText.IsNormalDouble(presentValue + num) || NumericText.IsNormalDouble(futureValue - num);
            if (flag4)
            {
                result = ErrorValue.NumberInvalid;
            }
            else
            {
                double num2 = Math.Log((num - futureValue) / (presentValue + num), 1.0 + rate);
                // Math.Log returns NaN for a negative ratio, which occurs when pv + A and A - fv
                // differ in sign. That case is reported as ErrorValue.NumberInvalid.
                bool flag5 = double.IsNaN(num2);
                if (flag5)
                {
                    result = ErrorValue.NumberInvalid;
                }
                else
                {
                    result = new NumberValue(num2);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Screens the inputs for a periodic interest-rate solve, then passes the work to
    /// RateSolver.carp, with type sent as 1.0 or 0.0. A period count inside the near-zero band
    /// returns ErrorValue.NumberInvalid.
    /// </summary>
    internal static Cell2 RateOfReturn(double periods, double payment, double presentValue, double futureValue, bool type, double guess)
    {
        bool flag = periods < 2.2250738585072014E-308 && periods > -2.2250738585072014E-308;
        Cell2 result;
        if (flag)
        {
            result = ErrorValue.NumberInvalid;
        }
        else
        {
            // The sum pv + fv + payment*periods is what FutureValue's interest-free formula leaves
            // unbalanced. When its magnitude is below 2.2250738585072014E-308, a zero rate already
            // fits the flows, and NumberValue.axds is returned without calling the solver.
            bool flag2 = Math.Abs(presentValue + futureValue + payment * periods) < 2.2250738585072014E-308;
            if (flag2)
            {
                result = NumberValue.axds;
            }
            else
            {
                // For a negative payment with no future value, -payment/pv is a candidate starting
                // rate. It replaces guess only when it is smaller in magnitude: payment -50.751
                // and pv 100 give 0.50751, so a guess of 0.1 is kept.
                bool flag3 = payment < 0.0 && futureValue < 2.2250738585072014E-308 && futureValue > -2.2250738585072014E-308;
                if (flag3)
                {
                    double num = -payment / presentValue;
                    bool flag4 = Math.Abs(num) < Math.Abs(guess);
                    if (flag4)
                    {
                        guess = num;
                    }
                }

                result = RateSolver.carp(periods, payment, presentValue, futureValue, type ? 1.0 : 0.0, guess);
            }

        }

        return result;
    }

    /// <summary>
    /// Returns the days from the coupon date that NextCouponDate gives to settlement, with
    /// 12/frequency months per coupon; a frequency of 0 throws DivideByZeroException in that
    /// integer division. Example: settlement 2024-03-10, maturity 2030-12-15 and frequency 2 use
    /// the coupon 2023-12-15. That gives 85 days under basis 0 and 86 actual days under basis 1.
    /// </summary>
    internal static double AccruedDays(DateTime settlement, DateTime maturity, int frequency, int basis)
    {
        switch (basis)
        {
            case 0:
                return FinancialMath.Days360(FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency), settlement, false);
            case 1:
            case 2:
            case 3:
                return FinancialMath.DaysBetween(FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency), settlement);
            case 4:
                return FinancialMath.Days360European(FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency), settlement);
            default:
                return 0.0;
        }
    }

    /// <summary>
    /// Returns the length of the coupon period. Bases 0, 2 and 4 use a fixed 360/frequency and
    /// basis 3 uses 365/frequency, so frequency 2 gives 180 or 182.5. Basis 1 takes actual calendar
    /// days from DaysInCouponPeriod, and unknown basis codes give 0.
    /// </summary>
    internal static double CouponPeriodDays(DateTime settlement, DateTime maturity, int frequency, int basis)
    {
        switch (basis)
        {
            case 0:
                return 360.0 / frequency;
            case 1:
                return FinancialMath.DaysInCouponPeriod(settlement, maturity, frequency);
            case 2:
                return 360.0 / frequency;
            case 3:
                return 365.0 / frequency;
            case 4:
                return 360.0 / frequency;
            default:
                return 0.0;
        }
    }

    /// <summary>
    /// Returns the days from settlement to the date PreviousCouponDate gives. Under basis 0 it is
    /// the 30/360 length of the period minus the 30/360 days already accrued, so the result and
    /// AccruedDays add to that length. In the AccruedDays example the period 2023-12-15 to
    /// 2024-06-15 is 180, leaving 95. Basis 1 counts 97 actual days from 2024-03-10 to 2024-06-15.
    /// </summary>
    internal static double DaysToNextCoupon(DateTime settlement, DateTime maturity, int frequency, int basis)
    {
        switch (basis)
        {
            case 0:
                {
                    DateTime dateTime = FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency);
                    DateTime nextSettlement = FinancialMath.PreviousCouponDate(settlement, maturity, 12 / frequency);
                    double num = FinancialMath.Days360(dateTime, nextSettlement, true);
                    double num2 = FinancialMath.Days360(dateTime, settlement, false);
                    return num - num2;
                }
            case 1:
            case 2:
            case 3:
                return FinancialMath.DaysBetween(settlement, FinancialMath.PreviousCouponDate(settlement, maturity, 12 / frequency));
            case 4:
                return FinancialMath.Days360European(settlement, FinancialMath.PreviousCouponDate(settlement, maturity, 12 / frequency));
            default:
                return 0.0;
        }
    }

    /// <summary>
    /// Works on the coupon schedule anchored at maturity with a step of months. Maturity is moved
    /// into settlement's year, then by whole steps until its month is at or after settlement's
    /// month; a result in settlement's own month is then settled by day. For settlement 2024-03-10,
    /// maturity 2030-12-15 and a step of 6 it returns 2024-06-15.
    /// </summary>
    internal static DateTime PreviousCouponDate(DateTime settlement, DateTime maturity, int months)
    {
        DateTime dateTime = maturity;
        // Maturity moves back only when it lies in a later year. AddYears turns Feb 29 into Feb 28
        // when the target year is not leap.
        int num = settlement.Year - dateTime.Year;
        bool flag = num < 0;
        if (flag)
        {
            dateTime = dateTime.AddYears(num);
        }

        num = settlement.Month - dateTime.Month;
        // A positive month gap is rounded up to a multiple of months, which puts the candidate in
        // or after settlement's month. For example, a gap of 3 with step 6 becomes 8, and 8 - 8 %
        // 6 = 6 months forward.
        bool flag2 = num > 0;
        if (flag2)
        {
            num += months - 1;
            dateTime = dateTime.AddMonths(num - num % months);
        }
        else
        {
            // A gap below minus one step moves back by whole steps, with C#'s % truncating toward
            // zero. For example, -9 % 6 is -3, so the move is -9 + 3 = -6 months, taking
            // 2024-12-15 to 2024-06-15.
            bool flag3 = num < -months;
            if (flag3)
            {
                dateTime = dateTime.AddMonths(num - num % months);
            }
        }

        // When the candidate shares settlement's month, the coupon stays in that month only if its
        // day falls after settlement's day. Otherwise the candidate moves one step forward.
        bool flag4 = dateTime.Year == settlement.Year && dateTime.Month == settlement.Month;
        if (flag4)
        {
            bool flag5 = FinancialMath.IsLastDayOfMonth(maturity);
            if (flag5)
            {
                int num2 = FinancialMath.DaysInMonth(settlement.Year, settlement.Month);
                bool flag6 = settlement.Day < num2;
                if (flag6)
                {
                    return new DateTime(dateTime.Year, dateTime.Month, num2);
                }

                dateTime = dateTime.AddMonths(months);
                return new DateTime(dateTime.Year, dateTime.Month, FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month));
            }
            else
            {
                bool flag7 = maturity.Day > settlement.Day;
                if (flag7)
                {
                    int num3 = FinancialMath.DaysInMonth(settlement.Year, settlement.Month);
                    bool flag8 = settlement.Day < num3;
                    if (flag8)
                    {
                        return new DateTime(dateTime.Year, dateTime.Month, Math.Min(num3, maturity.Day));
                    }
                }

                dateTime = dateTime.AddMonths(months);
            }
        }

        // A maturity on a month's last day makes every coupon a month end, so the chosen month's
        // last day is used: 30 for April, 28 or 29 for February.
        bool flag9 = FinancialMath.IsLastDayOfMonth(maturity);
        DateTime result;
        if (flag9)
        {
            result = new DateTime(dateTime.Year, dateTime.Month, FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month));
        }
        else
        {
            // A date stepped on from a clamped month end gets maturity's day back, capped at the
            // month length. For example, Feb 28 reached from a 30th and moved six months becomes
            // Aug 30 rather than Aug 28.
            bool flag10 = dateTime.Day < maturity.Day;
            if (flag10)
            {
                result = new DateTime(dateTime.Year, dateTime.Month, Math.Min(FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month), maturity.Day));
            }
            else
            {
                result = dateTime;
            }
        }

        return result;
    }

    /// <summary>
    /// Mirrors PreviousCouponDate on the same maturity-anchored schedule. It moves to the coupon
    /// month at or before settlement's month and settles a same-month case so the date is not after
    /// settlement. For settlement 2024-03-10, maturity 2030-12-15 and a step of 6 it returns
    /// 2023-12-15. The bond methods treat this date as the start of the period containing
    /// settlement.
    /// </summary>
    internal static DateTime NextCouponDate(DateTime settlement, DateTime maturity, int months)
    {
        DateTime dateTime = maturity;
        int num = settlement.Year - dateTime.Year;
        bool flag = num < 0;
        if (flag)
        {
            dateTime = dateTime.AddYears(num);
        }

        num = settlement.Month - dateTime.Month;
        // A gap of at least one step moves forward by the largest whole multiple of months that
        // does not pass it.
        bool flag2 = num >= months;
        if (flag2)
        {
            dateTime = dateTime.AddMonths(num - num % months);
        }
        else
        {
            // A negative gap first subtracts months - 1, so the truncating % rounds toward earlier
            // dates. For example, -9 with step 6 becomes -14, and -14 - (-2) = -12 months, taking
            // 2024-12-15 to 2023-12-15.
            bool flag3 = num < 0;
            if (flag3)
            {
                num -= months - 1;
                dateTime = dateTime.AddMonths(num - num % months);
            }
        }

        // In settlement's own month, a matching day returns settlement itself. For a month-end
        // maturity, a settlement on its month's last day counts as matching. A smaller maturity
        // day gives that day in this month; otherwise the coupon one step back is used.
        bool flag4 = dateTime.Year == settlement.Year && dateTime.Month == settlement.Month;
        if (flag4)
        {
            bool flag5 = FinancialMath.IsLastDayOfMonth(maturity);
            if (flag5)
            {
                bool flag6 = FinancialMath.IsLastDayOfMonth(settlement);
                if (flag6)
                {
                    return settlement;
                }

                dateTime = dateTime.AddMonths(-months);
                return new DateTime(dateTime.Year, dateTime.Month, FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month));
            }
            else
            {
                bool flag7 = maturity.Day == settlement.Day;
                if (flag7)
                {
                    return settlement;
                }

                bool flag8 = maturity.Day < settlement.Day;
                if (flag8)
                {
                    return new DateTime(dateTime.Year, dateTime.Month, maturity.Day);
                }

                dateTime = dateTime.AddMonths(-months);
            }
        }

        bool flag9 = FinancialMath.IsLastDayOfMonth(maturity);
        DateTime result;
        if (flag9)
        {
            result = new DateTime(dateTime.Year, dateTime.Month, FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month));
        }
        else
        {
            bool flag10 = dateTime.Day < maturity.Day;
            if (flag10)
            {
                result = new DateTime(dateTime.Year, dateTime.Month, Math.Min(FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month), maturity.Day));
            }
            else
            {
                result = dateTime;
            }
        }

        return result;
    }

    /// <summary>
    /// Counts the coupons left as the whole months from the coupon date NextCouponDate returns to
    /// maturity, times frequency/12. The AccruedDays example runs from 2023-12-15 to 2030-12-15,
    /// which is 84 months, giving 14. A maturity month out of step with the schedule yields a
    /// fractional count.
    /// </summary>
    internal static double MonthsBetween(DateTime settlement, DateTime maturity, int frequency, int basis)
    {
        DateTime dateTime = FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency);
        return (double)((maturity.Year - dateTime.Year) * 12 + (maturity.Month - dateTime.Month)) * (double)frequency / 12.0;
    }

    /// <summary>
    /// Returns accrued interest as par*rate/frequency times a fraction of coupon periods, for a
    /// bond whose first coupon may follow an irregular period. The fraction is the days from the
    /// later of issue and the period start to settlement, over the period length. When the period
    /// start is after issue, a further share for the stretch from issue to that start is added,
    /// using basis-specific day counts and lengths.
    /// </summary>
    internal static Cell2 OddFirstCouponInterest(DateTime issue, DateTime firstInterest, DateTime settlement, double rate, double par, int frequency, int basis)
    {
        // The period start is one step before firstInterest when settlement is not after it.
        // Otherwise it is the date NextCouponDate gives for firstInterest on settlement's
        // schedule. A start on or after firstInterest returns ErrorValue.NumberInvalid. Example:
        // issue 2024-01-01, firstInterest 2024-07-01, settlement 2024-04-01 and frequency 2 give a
        // start of 2024-01-01.
        DateTime dateTime = (settlement > firstInterest) ? FinancialMath.NextCouponDate(firstInterest, settlement, 12 / frequency) : FinancialMath.AddMonthsKeepEnd(firstInterest, -12 / frequency);
        bool flag = dateTime >= firstInterest;
        Cell2 result;
        if (flag)
        {
            result = ErrorValue.NumberInvalid;
        }
        else
        {
            DateTime startDate = (issue > dateTime) ? issue : dateTime;
            double num = FinancialMath.DayCount(startDate, settlement, 1, basis);
            double num2 = FinancialMath.CouponPeriodDays(dateTime, firstInterest, frequency, basis);
            // Continuing the example under basis 0 with rate 0.06 and par 1000: 90 days of 30/360
            // over 180 gives 0.5. The start equals issue, so nothing is added, and the result is
            // 1000*0.06/2*0.5 = 15.
            double num3 = num / num2;
            bool flag2 = dateTime > issue;
            if (flag2)
            {
                bool flag3 = basis == 0;
                if (flag3)
                {
                    num = FinancialMath.Days360(issue, startDate, (issue <= dateTime)) - 1.0;
                    num2 = (double)FinancialMath.CouponPeriodDays(dateTime, firstInterest, frequency, basis);
                }
                else
                {
                    num = FinancialMath.DayCount(issue, startDate, 1, basis);
                    bool flag4 = basis == 2;
                    if (flag4)
                    {
                        num2 = (double)FinancialMath.CouponPeriodDays(dateTime, firstInterest, frequency, basis);
                    }
                    else
                    {
                        bool flag5 = basis == 3;
                        if (flag5)
                        {
                            num2 = 365.0 / frequency;
                        }
                        else
                        {
                            num2 = (double)FinancialMath.CouponPeriodDays(dateTime, firstInterest, frequency, basis) - 2.0;
                        }
                    }
                }

                num3 += num / num2;
            }

            result = new NumberValue(par * rate / frequency * num3);
        }

        return result;
    }

    /// <summary>
    /// Returns simple interest par*rate*days/year between two dates under the basis; DaysInYear
    /// supplies the year length. For par 1000, rate 0.05 and 90 days in a 360-day year the result
    /// is 12.5.
    /// </summary>
    internal static double DiscountFactorFraction(DateTime settlement, DateTime maturity, double rate, double par, int basis)
    {
        double num = FinancialMath.DayCount(settlement, maturity, 1, basis);
        double num2 = FinancialMath.DaysInYear(settlement, maturity, basis);
        return par * rate * num / num2;
    }

    /// <summary>
    /// Returns the discount rate implied by a price against a redemption value, (1 -
    /// price/redemption)*year/days. For example, price 98 and redemption 100 over 90 days of 360
    /// give 0.02*4 = 0.08.
    /// </summary>
    internal static double DiscountRateFraction(DateTime settlement, DateTime maturity, double price, double redemption, int basis)
    {
        double num = FinancialMath.DaysInYear(settlement, maturity, basis);
        double num2 = FinancialMath.DayCount(settlement, maturity, 1, basis);
        return (1.0 - price / redemption) * num / num2;
    }

    /// <summary>
    /// Returns an annualised simple return, (redemption - investment)/investment*year/days. For
    /// example, 1000 growing to 1020 over 180 days of 360 gives 0.04.
    /// </summary>
    internal static double PremiumFraction(DateTime settlement, DateTime maturity, double investment, double redemption, int basis)
    {
        double num = FinancialMath.DaysInYear(settlement, maturity, basis);
        double num2 = FinancialMath.DayCount(settlement, maturity, 1, basis);
        return (redemption - investment) / investment * num / num2;
    }

    /// <summary>
    /// Returns a price from a discount rate: redemption less discount*redemption*days/year. For
    /// example, redemption 100 and discount 0.08 over 90 days of 360 give 98.
    /// </summary>
    internal static double RemainingValue(DateTime settlement, DateTime maturity, double discount, double redemption, int basis)
    {
        double num = FinancialMath.DaysInYear(settlement, maturity, basis);
        double num2 = FinancialMath.DayCount(settlement, maturity, 1, basis);
        return redemption - discount * redemption * num2 / num;
    }

    /// <summary>
    /// Returns the amount received at maturity for an investment bought at a discount,
    /// investment/(1 - discount*days/year). For example, 98 at 0.08 over 90 days of 360 gives
    /// 98/0.98 = 100. When discount*days equals the year length the denominator is 0, and the
    /// double result is infinite or NaN.
    /// </summary>
    internal static double ReverseDiscountPrice(DateTime settlement, DateTime maturity, double investment, double discount, int basis)
    {
        double num = FinancialMath.DaysInYear(settlement, maturity, basis);
        double num2 = FinancialMath.DayCount(settlement, maturity, 1, basis);
        double num3 = discount * num2 / num;
        return investment / (1.0 - num3);
    }

    /// <summary>
    /// Returns the annualised yield of a discounted security from its price, (redemption -
    /// price)/price*year/days. This is the same arithmetic as PremiumFraction with price in place
    /// of investment: 98 to 100 over 90 days of 360 gives 2/98*4 = 0.08163.
    /// </summary>
    internal static double DiscountPremiumRatio(DateTime settlement, DateTime maturity, double price, double redemption, int basis)
    {
        double num = FinancialMath.DaysInYear(settlement, maturity, basis);
        double num2 = FinancialMath.DayCount(settlement, maturity, 1, basis);
        return (redemption - price) / price * num / num2;
    }

    /// <summary>
    /// Returns the Macaulay duration of a bond in years, or the modified duration when modified is
    /// true. Cash flows are timed in coupon periods from settlement. The first coupon comes after
    /// (E - A)/E of a period, where A is from AccruedDays and E from CouponPeriodDays; the rest
    /// follow one period apart, with redemption paid alongside the last. Each flow is discounted at
    /// yield/frequency per period and weighted by its time.
    /// </summary>
    internal static double Duration(DateTime settlement, DateTime maturity, double coupon, double yield, int frequency, int basis, bool modified)
    {
        double num = (double)FinancialMath.AccruedDays(settlement, maturity, frequency, basis);
        double num2 = (double)FinancialMath.CouponPeriodDays(settlement, maturity, frequency, basis);
        double num3 = (double)FinancialMath.MonthsBetween(settlement, maturity, frequency, basis);
        // num4 is the fraction of the current period still to run. num5 is the time of the final
        // coupon and redemption, N - 1 periods after the first coupon.
        double num4 = (num2 - num) / num2;
        double num5 = num4 + num3 - 1.0;
        double num6 = yield / frequency + 1.0;
        double num7 = Math.Pow(num6, num5);
        // Redemption of 100 is handled outside the loop, both as a present value and as a
        // time-weighted present value.
        double num8 = num5 * 100.0 / num7;
        double num9 = 100.0 / num7;
        double num10 = 0.0;
        double num11 = 0.0;
        // Coupon i sits at time (i - 1) + num4. Example: frequency 1, coupon 0.1, yield 0.1, A =
        // 0, E = 360 and N = 2 discount the coupons to 9.0909 and 8.2645 and redemption to 82.645.
        // The weighted sum 1*9.0909 + 2*(8.2645 + 82.645) = 190.91, divided by the price of 100.0,
        // gives 1.9091.
        for (int i = 1; i <= num3; i++)
        {
            double num12 = (double)(i - 1) + num4;
            double num13 = Math.Pow(num6, num12);
            double num14 = 100.0 * coupon / frequency / num13;
            num10 += num14 * num12;
            num11 += num14;
        }
        double num15 = num8 + num10;
        double num16 = num9 + num11;
        bool flag = modified;
        double result;
        if (flag)
        {
            // Dividing by frequency converts periods to years. The modified form also divides by 1
            // + yield/frequency, turning 1.9091 into 1.9091/1.1 = 1.7355.
            result = num15 / num16 / frequency / num6;
        }
        else
        {
            result = num15 / num16 / frequency;
        }
        return result;
    }

    /// <summary>
    /// Returns the clean price per 100 of a coupon bond from its yield. Each coupon
    /// 100*rate/frequency and the redemption are discounted at yield/frequency per period, the
    /// first after DSC/E of a period, and the accrued A/E of a coupon is subtracted. A is counted
    /// by DayCount from the coupon date NextCouponDate returns, E comes from CouponPeriodDays and
    /// the coupon count from MonthsBetween.
    /// </summary>
    internal static double DiscountedPriceFromYield(DateTime settlement, DateTime maturity, double rate, double yield, double redemption, int frequency, int basis)
    {
        double num = FinancialMath.MonthsBetween(settlement, maturity, frequency, basis);
        double num3 = FinancialMath.DayCount(FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency), settlement, 1, basis);
        double num2 = FinancialMath.CouponPeriodDays(settlement, maturity, frequency, basis);
        double num4 = num2 - num3;
        double num5 = 100.0 * rate / frequency;
        double num6 = num5 * num3 / num2;
        // With one coupon left, the discount is simple rather than compound. Example: redemption
        // 100, rate 0.06, frequency 2, E = 180, A = 90 and yield 0.08 give 103/(1 + 0.5*0.04) =
        // 100.98; subtracting accrued 1.5 gives 99.48.
        bool flag = num == 1.0;
        double result;
        if (flag)
        {
            result = (redemption + num5) / (1.0 + num4 / num2 * yield / frequency) - num6;
        }
        else
        {
            // With several coupons, redemption is discounted over N - 1 + DSC/E periods and coupon
            // i over i - 1 + DSC/E periods, so the nearest coupon is a fraction of a period away.
            double num7 = redemption / Math.Pow(1.0 + yield / frequency, num - 1.0 + num4 / num2);
            double num8 = 0.0;
            for (int i = 1; i <= num; i++)
            {
                num8 += num5 / Math.Pow(1.0 + yield / frequency, i - 1 + num4 / num2);
            }
            result = num7 + num8 - num6;
        }
        return result;
    }

    /// <summary>
    /// Returns the yield of a coupon bond from its clean price. The short case tested below is
    /// solved directly; the rest is passed to IterativeSolver.bhnc.
    /// </summary>
    internal static Cell2 OddPeriodYield(DateTime settlement, DateTime maturity, double rate, double price, double redemption, int frequency, int basis)
    {
        DateTime dateTime = FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency);
        // True when at most one coupon remains, counted from the coupon date NextCouponDate
        // returns to maturity.
        bool flag = FinancialMath.MonthsBetween(settlement, maturity, frequency, basis) <= 1.0;
        Cell2 result;
        if (flag)
        {
            // The direct solve takes (redemption plus last coupon) over (price plus accrued),
            // minus 1, and annualises that gain by frequency*E/DSR. Example: redemption 100, rate
            // 0.06, frequency 2, E = 180, A = 90 under a basis other than 0 and price 99.48 give
            // 1.03/1.0098 - 1 = 0.02001. Times 2*180/90 that is 0.0800, which undoes the
            // DiscountedPriceFromYield example.
            double num = (double)FinancialMath.DayCount(dateTime, settlement, 1, basis);
            double num2 = (double)FinancialMath.CouponPeriodDays(settlement, maturity, frequency, basis);
            double num3 = redemption / 100.0 + rate / frequency;
            double num4 = price / 100.0 + num / num2 * rate / frequency;
            // Basis 0 counts one more remaining day, E - A + 1, than the other bases.
            result = new NumberValue((num3 / num4 - 1.0) * frequency * num2 / ((basis == 0) ? (num2 - num + 1.0) : (num2 - num)));
        }
        else
        {
            result = IterativeSolver.bhnc(settlement, maturity, rate, price, redemption, frequency, basis, 0.001, 0.05);
        }
        return result;
    }

    /// <summary>
    /// Returns the price per 100 of a security that pays all its interest at maturity. It discounts
    /// 100 plus the interest for issue-to-maturity by a simple yield over settlement-to-maturity,
    /// then subtracts the interest accrued from issue to settlement. Every fraction uses DaysInYear
    /// from issue to settlement. Example: a 360-day year, 360 days from issue to maturity, 180 from
    /// issue to settlement, rate 0.05 and yield 0.06 give 105/1.03 - 2.5 = 99.442.
    /// </summary>
    internal static double OddLastCouponPrice(DateTime settlement, DateTime maturity, DateTime issue, double rate, double yield, int basis)
    {
        double num = FinancialMath.DaysInYear(issue, settlement, basis);
        double num2 = FinancialMath.DayCount(issue, maturity, 1, basis);
        double num3 = FinancialMath.DayCount(issue, settlement, 1, basis);
        double num4 = num2 - num3;
        double num5 = 100.0 + num2 / num * rate * 100.0;
        double num6 = 1.0 + num4 / num * yield;
        double num7 = num3 / num * rate * 100.0;
        return num5 / num6 - num7;
    }

    /// <summary>
    /// Returns the yield for that same security from a price. It sets the value at maturity per
    /// unit, 1 + DIM/B*rate, against the price plus accrued and annualises over the remaining days.
    /// With those figures and price 99.442: (0.05 + 1 - 0.99442 - 0.025)/1.01942 = 0.02999, times
    /// 360/180, gives 0.0600.
    /// </summary>
    internal static double OddLastCouponYield(DateTime settlement, DateTime maturity, DateTime issue, double rate, double price, int basis)
    {
        double num = FinancialMath.DaysInYear(issue, settlement, basis);
        double num2 = FinancialMath.DayCount(issue, maturity, 1, basis);
        double num3 = FinancialMath.DayCount(issue, settlement, 1, basis);
        double num4 = num2 - num3;
        double num5 = num2 / num * rate + 1.0 - price / 100.0 - num3 / num * rate;
        double num6 = price / 100.0 + num3 / num * rate;
        double num7 = num / num4;
        return num5 / num6 * num7;
    }

    /// <summary>
    /// Returns the price per 100 of a bond whose first coupon, at firstCoupon, ends an irregular
    /// period from issue. A first period shorter than the regular length E is priced directly, with
    /// the odd coupon scaled by its length. A longer one is split into quasi-coupon periods walked
    /// back from firstCoupon; each adds its share of the odd coupon and of accrued interest.
    /// </summary>
    internal static double OddFirstPeriodPrice(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, double yield, double redemption, int frequency, int basis)
    {
        int num = 12 / frequency;
        int num2 = -num;
        double num3 = FinancialMath.CouponPeriodDays(settlement, maturity, frequency, basis);
        double num4 = FinancialMath.MonthsBetween(settlement, maturity, frequency, basis);
        double num5 = frequency;
        double num6 = FinancialMath.NonNegativeDays(issue, firstCoupon, basis);
        // In the short case, num6 is issue to first coupon, num7 is settlement to first coupon
        // (DSC) and num8 is issue to settlement. The odd coupon 100*rate/frequency*num6/E is
        // discounted DSC/E periods. Regular coupons 2..N are each one period further out,
        // redemption is N - 1 + DSC/E periods out, and num8/E of a coupon is subtracted as
        // accrued.
        bool flag = num6 < num3;
        if (flag)
        {
            double num7 = FinancialMath.NonNegativeDays(settlement, firstCoupon, basis);
            double num8 = FinancialMath.NonNegativeDays(issue, settlement, basis);
            double num9 = yield / num5 + 1.0;
            double num10 = num7 / num3;
            double num11 = redemption / Math.Pow(num9, num4 - 1.0 + num10);
            double num12 = 100.0 * rate / num5 * num6 / num3 / Math.Pow(num9, num10);
            double num13 = 0.0;
            for (int i = 2; i <= num4; i++)
            {
                num13 += 100.0 * rate / num5 / Math.Pow(num9, i - 1 + num10);
            }

            double num14 = rate / num5;
            double num15 = num8 / num3 * num14 * 100.0;
            return num11 + num12 + num13 - num15;
        }

        // In the long case, num16 is the number of quasi-coupon periods from issue to firstCoupon,
        // counted the same way as remaining coupons.
        double num16 = FinancialMath.MonthsBetween(issue, firstCoupon, frequency, basis);
        DateTime dateTime = firstCoupon;
        double num17 = 0.0;
        double num18 = 0.0;
        // This walk steps back one period at a time from firstCoupon. Each quasi period has a
        // length NL: actual days under basis 1, otherwise E. Toward the odd coupon it counts its
        // full NL, except the earliest period, which counts only issue to its end. Toward accrued
        // interest it counts its overlap with issue-to-settlement. num17 sums the coupon shares
        // and num18 the accrued shares, each over NL.
        for (double num19 = num16; num19 >= 1.0; num19 -= 1.0)
        {
            DateTime dateTime2 = FinancialMath.AddMonthsKeepEnd(dateTime, num2);
            double num20;
            if (basis == 1)
            {
                num20 = FinancialMath.NonNegativeDays(dateTime2, dateTime, basis);
            }
            else
            {
                num20 = num3;
            }

            double num21;
            if (num19 > 1.0)
            {
                num21 = num20;
            }
            else
            {
                num21 = FinancialMath.NonNegativeDays(issue, dateTime, basis);
            }

            DateTime startDate = (issue > dateTime2) ? issue : dateTime2;
            DateTime endDate = (settlement < dateTime) ? settlement : dateTime;
            double num22 = FinancialMath.NonNegativeDays(startDate, endDate, basis);
            dateTime = dateTime2;
            num17 += num21 / num20;
            num18 += num22 / num20;
        }

        double num23;
        // num23 is the days from settlement to the next quasi-coupon date. Bases 2 and 3 count
        // actual days to the date PreviousCouponDate gives on firstCoupon's schedule. Other bases
        // take E less the days since the date NextCouponDate gives.
        bool flag2 = basis == 2 || basis == 3;
        if (flag2)
        {
            DateTime couponDate = FinancialMath.PreviousCouponDate(settlement, firstCoupon, 12 / frequency);
            num23 = FinancialMath.NonNegativeDays(settlement, couponDate, basis);
        }
        else
        {
            double num24 = FinancialMath.DayCount(FinancialMath.NextCouponDate(settlement, firstCoupon, 12 / frequency), settlement, 1, basis);
            num23 = num3 - num24;
        }

        // num25 counts the steps CountCoupons finds from settlement toward firstCoupon beyond the
        // first; 2024-03-10 to 2024-12-15 by 6 months gives 1. num26 counts the regular coupons
        // after firstCoupon. Redemption is discounted num23/E + num25 + num26 periods, the odd
        // coupon num23/E + num25, and regular coupon j that plus j.
        double num25 = FinancialMath.CountCoupons(firstCoupon, settlement, num, basis, true);
        double num26 = FinancialMath.MonthsBetween(firstCoupon, maturity, frequency, basis);
        double num27 = yield / num5 + 1.0;
        double num28 = num23 / num3;
        double num29 = redemption / Math.Pow(num27, num28 + num25 + num26);
        double num30 = 100.0 * rate / num5 * num17 / Math.Pow(num27, num25 + num28);
        double num31 = 0.0;
        for (int j = 1; j <= num26; j++)
        {
            num31 += 100.0 * rate / num5 / Math.Pow(num27, j + num25 + num28);
        }

        // Accrued interest is the coupon rate times the summed per-period shares from the walk,
        // not one fraction of a single period.
        double num32 = 100.0 * rate / num5 * num18;
        return num29 + num30 + num31 - num32;
    }

    /// <summary>
    /// Returns the price or yield of a bond whose last regular coupon was lastInterest, with an
    /// irregular final stretch to maturity. returnPrice true turns a yield in yieldOrPrice into a
    /// price; false turns a price into a yield. The stretch after lastInterest is cut into
    /// quasi-coupon periods of length NL, and three sums over NL are built: coupon days earned
    /// (num4), days accrued by settlement (num5) and days left after settlement (num6).
    /// </summary>
    internal static double OddFirstPeriodYield(DateTime settlement, DateTime maturity, DateTime lastInterest, double rate, double yieldOrPrice, double redemption, int frequency, int basis, bool returnPrice)
    {
        double num = frequency;
        int num2 = 12 / frequency;
        double num3 = FinancialMath.MonthsBetween(lastInterest, maturity, frequency, basis);
        DateTime dateTime = lastInterest;
        double num4 = 0.0;
        double num5 = 0.0;
        double num6 = 0.0;
        // For each quasi period, NL comes from PeriodDays. The coupon days are the full NL except
        // in the last period, where they run only to maturity. The accrued days are the whole
        // period if it ended before settlement, the part up to settlement if settlement falls
        // inside, and 0 otherwise. The days left are the overlap of settlement-to-maturity with
        // the period.
        for (double num7 = 1.0; num7 <= num3; num7 += 1.0)
        {
            DateTime dateTime2 = FinancialMath.AddMonthsKeepEnd(dateTime, num2);
            double num8 = FinancialMath.PeriodDays(dateTime, dateTime2, basis);
            double num9 = (num7 < num3) ? num8 : FinancialMath.PeriodDays(dateTime, maturity, basis);
            double num10;
            if (dateTime2 < settlement)
            {
                num10 = num9;
            }
            else if (dateTime < settlement)
            {
                num10 = FinancialMath.NonNegativeDays(dateTime, settlement, basis);
            }
            else
            {
                num10 = 0.0;
            }

            DateTime startDate = (settlement > dateTime) ? settlement : dateTime;
            DateTime endDate = (maturity < dateTime2) ? maturity : dateTime2;
            double num11 = FinancialMath.NonNegativeDays(startDate, endDate, basis);
            dateTime = dateTime2;
            num4 += num9 / num8;
            num5 += num10 / num8;
            num6 += num11 / num8;
        }

        double num12 = 100.0 * rate / num;
        double num13 = num4 * num12 + redemption;
        double num14 = 0.0;
        double num15 = 0.0;
        // The price is (num4*C + redemption)/(1 + num6*yield/frequency) - num5*C, where C =
        // 100*rate/frequency. Example: one quasi period of NL 180 with coupon days 90, accrued 30
        // and remaining 60, at rate 0.06, frequency 2 and yield 0.08, gives 101.5/1.01333 - 0.5 =
        // 99.664.
        bool flag = returnPrice;
        double result;
        if (flag)
        {
            num14 = num6 * yieldOrPrice / num + 1.0;
            num15 = num5 * num12;
            result = num13 / num14 - num15;
        }
        else
        {
            // The yield is the gain from price plus accrued to the value at maturity, annualised
            // by frequency/num6. With the same sums and price 99.664: (101.5 - 100.164)/100.164*6
            // = 0.0800.
            num14 = num5 * num12 + yieldOrPrice;
            num15 = num / num6;
            result = (num13 - num14) / num14 * num15;
        }

        return result;
    }

    /// <summary>
    /// Returns depreciation for one accounting period under a declining-balance scheme. Its
    /// coefficient depends on the life 1/rate, and the first period, from purchase to firstPeriod,
    /// is prorated. Period 0 returns that prorated amount; later periods recurse through
    /// AmorDegrecRemaining. Results are rounded half away from zero to whole units.
    /// </summary>
    internal static Cell2 PartialPeriodAmount(double cost, DateTime purchased, DateTime firstPeriod, double salvage, double period, double rate, int basis)
    {
        // Negative cost or salvage, salvage at or above cost, a negative period, a purchase on or
        // after firstPeriod, a negative rate and basis 2 all return ErrorValue.NumberInvalid.
        bool flag = cost < 0.0 || salvage < 0.0 || salvage >= cost || period < 0.0 || purchased >= firstPeriod || rate < 0.0 || basis == 2;
        Cell2 result;
        if (flag)
        {
            result = ErrorValue.NumberInvalid;
        }
        else
        {
            double num = 1.0 / rate;
            // Lives 1/rate strictly between 0 and 3, or strictly between 4 and 5, return
            // ErrorValue.NumberInvalid. Lives of exactly 3, 4 or 5 pass.
            bool flag2 = (num > 0.0 && num < 3.0) || (num > 4.0 && num < 5.0);
            if (flag2)
            {
                result = ErrorValue.NumberInvalid;
            }
            else
            {
                double num2 = Math.Ceiling(num);
                // A period beyond the life rounded up returns NumberValue.axds.
                bool flag3 = cost == salvage || period > num2;
                if (flag3)
                {
                    result = NumberValue.axds;
                }
                else
                {
                    // Example: cost 1000, purchase 2023-07-01, firstPeriod 2023-12-31, salvage
                    // 100, rate 0.2 and basis 1 give life 5, factor 2 and an adjusted rate of 0.4.
                    // With a 365-day year and 183 days, the first charge is 183/365*0.4*1000 =
                    // 200.55, rounded to 201. The life grows to 6 to make room for the partial
                    // first period.
                    double factor = FinancialMath.DepreciationFactor(num2);
                    double num3 = rate * factor;
                    double yearLength = FinancialMath.YearLength(purchased, basis);
                    DateTime startDate = FinancialMath.AdjustLeapFebruaryEnd(purchased, basis);
                    DateTime endDate = FinancialMath.AdjustLeapFebruaryEnd(firstPeriod, basis);
                    double num4 = FinancialMath.DayCount(startDate, endDate, 1, basis) / yearLength * num3 * cost;
                    double num5 = 0.0;
                    // When purchase and firstPeriod are 0 days apart, which includes Feb 28 and
                    // Feb 29 after adjustment, the first charge is a full year, cost times the
                    // adjusted rate, and the life is not extended.
                    bool flag4 = num4 == 0.0;
                    if (flag4)
                    {
                        num5 = cost * num3;
                    }
                    else
                    {
                        num5 = num4;
                    }

                    double num6 = 0.0;
                    bool flag5 = num4 == 0.0;
                    if (flag5)
                    {
                        num6 = num2;
                    }
                    else
                    {
                        num6 = num2 + 1.0;
                    }

                    double num7 = cost - salvage;
                    double num8 = (num5 > num7) ? num7 : num5;
                    double firstDepreciation = FinancialMath.RoundHalfAway(num8);
                    // For period 1 of the example, AmorDegrecRemaining starts from a book value of
                    // 1000 - 201 = 799. It charges 799*0.4 = 319.6, which is returned as 320.
                    double num9 = (period == 0.0) ? firstDepreciation : FinancialMath.AmorDegrecRemaining(1.0, 0.0, num3, cost - firstDepreciation, num6, period, salvage);
                    result = new NumberValue(num9);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns straight-line depreciation for one period, charging rate*cost per full period. The
    /// first period, from purchase to firstPeriod, is prorated, and the charge is cut to what
    /// remains above salvage. The input checks match PartialPeriodAmount, but no range of life is
    /// rejected.
    /// </summary>
    internal static Cell2 PartialPeriodReturn(double cost, DateTime purchased, DateTime firstPeriod, double salvage, double period, double rate, int basis)
    {
        bool flag = cost < 0.0 || salvage < 0.0 || salvage >= cost || period < 0.0 || purchased >= firstPeriod || rate < 0.0 || basis == 2;
        Cell2 result;
        if (flag)
        {
            result = ErrorValue.NumberInvalid;
        }
        else
        {
            double num = Math.Ceiling(1.0 / rate);
            double yearLength = FinancialMath.YearLength(purchased, basis);
            DateTime startDate = FinancialMath.AdjustLeapFebruaryEnd(purchased, basis);
            DateTime endDate = FinancialMath.AdjustLeapFebruaryEnd(firstPeriod, basis);
            // The same example without a coefficient gives 183/365*0.2*1000 = 100.27 for period 0,
            // unrounded, and a life of 5 + 1 = 6. Period 1 gives min(200, 1000 - 100 - 100.27) =
            // 200.
            double num2 = FinancialMath.DayCount(startDate, endDate, 1, basis) / yearLength * rate * cost;

            double num3;
            if (num2 == 0.0)
            {
                num3 = cost * rate;
            }
            else
            {
                num3 = num2;
            }

            double num4;
            if (num2 == 0.0)
            {
                num4 = num;
            }
            else
            {
                num4 = num + 1.0;
            }

            double num5 = cost - salvage;
            double num6;
            if (num3 > num5)
            {
                num6 = num5;
            }
            else
            {
                num6 = num3;
            }

            double num7;
            // Periods past the life, which is extended by one when the first period is prorated,
            // give 0.
            if (cost == salvage || period > num4)
            {
                num7 = 0.0;
            }
            else if (period == 0.0)
            {
                num7 = num6;
            }
            else
            {
                double num8 = rate * cost;
                double num9 = cost - salvage - num6;
                // AmorLincRemaining rolls the full-period charge forward from period 1. It cuts
                // the charge to the remaining base once less than a full charge is left.
                num7 = FinancialMath.AmorLincRemaining(1.0, num8, num9, period);
            }

            result = new NumberValue(num7);
        }

        return result;
    }

    /// <summary>
    /// Returns the modified internal rate of return of values[start..end). Outflows (values at or
    /// below 0) are discounted at financeRate to the time of the first value, and inflows are
    /// compounded at reinvestRate to the last value. The rate linking the two over end - start - 1
    /// periods is returned. Example: values -100, 60, 60 with both rates 0.1 give outflows of 100
    /// and inflows of 60*1.1 + 60 = 126, so the result is sqrt(1.26) - 1 = 0.1225.
    /// </summary>
    internal static Cell2 ModifiedInternalRateOfReturn(double[] values, int start, int end, double financeRate, double reinvestRate)
    {
        double num = 0.0;
        double num2 = 0.0;
        double num3 = 1.0;
        double num4 = 1.0;
        int num5 = 0;
        for (int i = start; i < end; i++)
        {
            double num6 = values[i];
            // num3 grows by one finance period per value, so value i is divided by (1 +
            // financeRate)^(i - start + 1). The final multiplication by 1 + financeRate brings the
            // sum back to the first value's time.
            num3 *= financeRate + 1.0;
            bool flag = num6 <= 0.0;
            if (flag)
            {
                num2 += num6 / num3;
                // num5 starts at the first inflow and then counts every later value, whether
                // inflow or outflow. An inflow at position k counted from the first inflow is
                // divided by (1 + reinvestRate)^k and finally multiplied by (1 +
                // reinvestRate)^num5, which compounds it to the last value. Outflows before any
                // inflow are not counted.
                bool flag2 = num5 > 0;
                if (flag2)
                {
                    num5++;
                    num4 *= reinvestRate + 1.0;
                }
            }
            else
            {
                bool flag3 = num6 > 0.0;
                if (flag3)
                {
                    num5++;
                    num4 *= reinvestRate + 1.0;
                    num += num6 / num4;
                }
            }
        }

        // No inflow, or outflows summing to 0, returns ErrorValue.DivByZero. A single value or an
        // empty range always lands here, so the exponent 1/(end - start - 1) never divides by
        // zero.
        bool flag4 = num5 < 1 || num2 == 0.0;
        Cell2 result;
        if (flag4)
        {
            result = ErrorValue.DivByZero;
        }
        else
        {
            result = new NumberValue(Math.Pow(-num * Math.Pow(1.0 + reinvestRate, (double)num5) / (num2 * (1.0 + financeRate)), 1.0 / ((double)end - (double)start - 1.0)) - 1.0);
        }

        return result;
    }

    private static double NetPresentValue(double rate, double[] values)
    {
        double num = rate + 1.0;
        double num2 = 0.0;
        for (int i = 0; i < values.Length; i++)
        {
            num2 += values[i] / num;
            num *= rate + 1.0;
        }

        return num2;
    }

    /// <summary>
    /// US 30/360 day count. method true always turns an end day 31 into 30; false does it only when
    /// the start day is 30 or later.
    /// </summary>
    private static double Days360(DateTime start, DateTime end, bool method)
    {
        bool flag = end.Day == 31;
        if (flag)
        {
            bool flag2 = method;
            if (!flag2)
            {
                flag2 = (start.Day >= 30);
            }
            bool flag3 = flag2;
            if (flag3)
            {
                end = new DateTime(end.Year, end.Month, 30);
            }
        }

        // A start day of 31 becomes 30 only after the end check has read the original start day,
        // so Jan 31 to Mar 31 gives 30 to 30, which is 60. With method false, Jan 15 to Mar 31
        // keeps the 31 and gives 76. A February month end is not moved, so Feb 28 to Mar 31 gives
        // 33.
        bool flag4 = start.Day == 31;
        if (flag4)
        {
            start = new DateTime(start.Year, start.Month, 30);
        }

        double result = FinancialMath.Days360Raw(start, end);
        return result;
    }

    /// <summary>
    /// European 30/360 turns each 31st into the 30th regardless of the other date. Jan 15 to Mar 31
    /// gives 75, where the US rule with method false gives 76.
    /// </summary>
    private static double Days360European(DateTime start, DateTime end)
    {
        int num = end.Day;
        int num2 = start.Day;
        bool flag = num2 == 31;
        if (flag)
        {
            num2 = 30;
        }

        bool flag2 = num == 31;
        if (flag2)
        {
            num = 30;
        }

        return FinancialMath.Days360Raw(new DateTime(start.Year, start.Month, num2), new DateTime(end.Year, end.Month, num));
    }

    /// <summary>
    /// Counts every month as 30 days and every year as 360, using the date fields only. February
    /// therefore counts as 30 days, and the result is negative when end precedes start. For
    /// example, 2023-12-15 to 2024-03-10 is 360 - 270 - 5 = 85.
    /// </summary>
    private static double Days360Raw(DateTime start, DateTime end)
    {
        double num = (double)(end.Year - start.Year);
        double num2 = (double)(end.Month - start.Month);
        double num3 = (double)(end.Day - start.Day);
        return num * 360.0 + num2 * 30.0 + num3;
    }

    /// <summary>
    /// Counts days with every year as 365: whole years times 365, plus the actual days from start's
    /// month and day (placed in end's year) to end. For example, 2023-03-01 to 2025-02-15 gives 730
    /// + (2025-03-01 to 2025-02-15) = 730 - 14 = 716.
    /// </summary>
    private static double Days365NoLeap(DateTime start, DateTime end)
    {
        DateTime dateTime = start;
        DateTime dateTime2 = end;
        // Feb 29 at either end becomes the 28th. That way the date rebuilt in end's year exists
        // even in a common year, and Feb 29 adds no extra day.
        bool flag = start.Day > 28;
        if (flag)
        {
            bool flag2 = start.Month == 2;
            if (flag2)
            {
                dateTime = new DateTime(dateTime.Year, dateTime.Month, 28);
            }
        }

        bool flag3 = end.Day > 28 && end.Month == 2;
        if (flag3)
        {
            dateTime2 = new DateTime(dateTime2.Year, dateTime2.Month, 28);
        }

        DateTime sameYearStart = new DateTime(dateTime2.Year, dateTime.Month, dateTime.Day);
        return (double)((dateTime2.Year - dateTime.Year) * 365) + FinancialMath.DaysBetween(sameYearStart, dateTime2);
    }

    private static bool IsEndOfFebruary(DateTime date)
    {
        bool flag = date.Month != 2;
        bool result;
        if (flag)
        {
            result = false;
        }
        else
        {
            result = FinancialMath.IsLastDayOfMonth(date);
        }

        return result;
    }

    /// <summary>
    /// Returns true when the next day falls in another month. This covers Feb 28 in common years
    /// and Feb 29 in leap years without a table.
    /// </summary>
    private static bool IsLastDayOfMonth(DateTime date)
    {
        int num = date.Month;
        date = date.AddDays(1.0);
        return date.Month != num;
    }

    /// <summary>
    /// February's length is found by stepping back one day from March 1 of that year. January and
    /// any value not listed fall through to 31.
    /// </summary>
    private static int DaysInMonth(int year, int month)
    {
        switch (month)
        {
            case 2:
                {
                    DateTime dateTime = new DateTime(year, month + 1, 1);
                    return dateTime.AddDays(-1.0).Day;
                }
            case 3:
            case 5:
            case 7:
            case 8:
            case 10:
            case 12:
                return 31;
            case 4:
            case 6:
            case 9:
            case 11:
                return 30;
        }
        return 31;
    }

    /// <summary>
    /// Returns the actual days in a coupon period for basis 1. It reads a table keyed on the month,
    /// and in some cases the day, of the coupon date NextCouponDate returns, adjusted for leap
    /// Februaries and month-end maturities. In the semiannual table, a January coupon spans January
    /// to July: 181 days, or 182 in a leap year.
    /// </summary>
    private static int DaysInCouponPeriod(DateTime settlement, DateTime maturity, int frequency)
    {
        bool flag = frequency < 0;
        int result;
        if (flag)
        {
            result = (int)FinancialMath.DaysBetween(FinancialMath.NextCouponDate(settlement, maturity, 12 / frequency), FinancialMath.PreviousCouponDate(settlement, maturity, 12 / frequency));
        }
        else
        {
            // Frequencies 1 and 2 have their own tables. Every other non-negative frequency,
            // including 4, uses the quarterly table with a 3-month step.
            switch (frequency)
            {
                case 1:
                    {
                        DateTime dateTime = FinancialMath.NextCouponDate(settlement, maturity, 1);
                        // In the annual table, dates in February or later whose day is 28 or more
                        // depend on whether the next year is leap; Feb 28 also needs a month-end
                        // maturity to get 366. All other dates depend on whether their own year is
                        // leap.
                        bool flag2 = dateTime.Month >= 2 && dateTime.Day >= 28;
                        if (flag2)
                        {
                            bool flag3 = dateTime.Month <= 2;
                            if (flag3)
                            {
                                bool flag4 = dateTime.Day != 29;
                                if (flag4)
                                {
                                    bool flag5 = FinancialMath.IsLeapYear(dateTime.Year + 1) && FinancialMath.IsLastDayOfMonth(maturity);
                                    if (flag5)
                                    {
                                        result = 366;
                                    }
                                    else
                                    {
                                        result = 365;
                                    }
                                }
                                else
                                {
                                    result = 365;
                                }
                            }
                            else
                            {
                                bool flag6 = FinancialMath.IsLeapYear(dateTime.Year + 1);
                                if (flag6)
                                {
                                    result = 366;
                                }
                                else
                                {
                                    result = 365;
                                }
                            }
                        }
                        else
                        {
                            bool flag7 = FinancialMath.IsLeapYear(dateTime.Year);
                            if (flag7)
                            {
                                result = 366;
                            }
                            else
                            {
                                result = 365;
                            }
                        }

                        break;
                    }
                case 2:
                    {
                        DateTime dateTime = FinancialMath.NextCouponDate(settlement, maturity, 6);
                        // Semiannual lengths follow the six months covered. From a mid-month date,
                        // April or June runs 183 days. March, May or July runs 184, or 183 for
                        // month-end maturities, as Mar 31 to Sep 30. September or November runs
                        // 181, or 182 when the following February has 29 days.
                        switch (dateTime.Month)
                        {
                            case 1:
                                {
                                    bool flag8 = FinancialMath.IsLeapYear(dateTime.Year);
                                    if (flag8)
                                    {
                                        result = 182;
                                    }
                                    else
                                    {
                                        result = 181;
                                    }

                                    break;
                                }
                            case 2:
                                {
                                    bool flag9 = (maturity.Day > 28 && dateTime.Year + 1 == maturity.Year) || FinancialMath.IsLeapYear(dateTime.Year);
                                    if (flag9)
                                    {
                                        result = 182;
                                    }
                                    else
                                    {
                                        result = 181;
                                    }

                                    break;
                                }
                            case 4:
                            case 6:
                                result = 183;
                                break;
                            case 3:
                            case 5:
                            case 7:
                                {
                                    bool flag10 = FinancialMath.IsLastDayOfMonth(maturity);
                                    if (flag10)
                                    {
                                        result = 183;
                                    }
                                    else
                                    {
                                        result = 184;
                                    }

                                    break;
                                }
                            case 8:
                                {
                                    bool flag11 = dateTime.Year + 1 >= maturity.Year;
                                    if (flag11)
                                    {
                                        bool flag12 = FinancialMath.IsLeapYear(dateTime.Year + 1);
                                        if (flag12)
                                        {
                                            bool flag13 = maturity.Day >= 29;
                                            if (flag13)
                                            {
                                                result = 182;
                                            }
                                            else
                                            {
                                                result = 184;
                                            }
                                        }
                                        else
                                        {
                                            bool flag14 = maturity.Day >= 28;
                                            if (flag14)
                                            {
                                                result = 181;
                                            }
                                            else
                                            {
                                                result = 184;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result = 184;
                                    }

                                    break;
                                }
                            case 9:
                            case 11:
                                {
                                    bool flag15 = FinancialMath.IsLeapYear(dateTime.Year + 1);
                                    if (flag15)
                                    {
                                        result = 182;
                                    }
                                    else
                                    {
                                        result = 181;
                                    }

                                    break;
                                }
                            case 10:
                            case 12:
                                {
                                    bool flag16 = FinancialMath.IsLeapYear(dateTime.Year + 1);
                                    if (flag16)
                                    {
                                        bool flag17 = maturity.Day >= 30;
                                        if (flag17)
                                        {
                                            result = 182;
                                        }
                                        else
                                        {
                                            result = 183;
                                        }
                                    }
                                    else
                                    {
                                        bool flag18 = maturity.Day >= 30;
                                        if (flag18)
                                        {
                                            result = 181;
                                        }
                                        else
                                        {
                                            result = 182;
                                        }
                                    }

                                    break;
                                }
                            default:
                                result = 0;
                                break;
                        }

                        break;
                    }
                default:
                    {
                        DateTime dateTime = FinancialMath.NextCouponDate(settlement, maturity, 3);
                        // Quarterly lengths follow the three months covered: March to June is 92,
                        // April to July 91, and December to March 90, or 91 when that February has
                        // 29 days. A November coupon on the 29th or 30th ends at February's last
                        // day, so 92 loses the missing days. For example, Nov 30 gives 90, or 91
                        // when February has 29 days.
                        switch (dateTime.Month)
                        {
                            case 1:
                                {
                                    bool flag19 = FinancialMath.IsLeapYear(dateTime.Year);
                                    if (flag19)
                                    {
                                        result = 91;
                                    }
                                    else
                                    {
                                        result = 90;
                                    }

                                    break;
                                }
                            case 2:
                                {
                                    bool flag20 = FinancialMath.IsLeapYear(dateTime.Year);
                                    if (flag20)
                                    {
                                        bool flag21 = dateTime.Day >= 29 && FinancialMath.IsLastDayOfMonth(maturity);
                                        if (flag21)
                                        {
                                            result = 91;
                                        }
                                        else
                                        {
                                            result = 90;
                                        }
                                    }
                                    else
                                    {
                                        bool flag22 = dateTime.Day >= 28 && FinancialMath.IsLastDayOfMonth(maturity);
                                        if (flag22)
                                        {
                                            result = 90;
                                        }
                                        else
                                        {
                                            result = 89;
                                        }
                                    }

                                    break;
                                }
                            case 3:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 10:
                                result = 92;
                                break;
                            case 4:
                            case 9:
                                result = 91;
                                break;
                            case 11:
                                {
                                    bool flag23 = dateTime.Day >= 29;
                                    if (flag23)
                                    {
                                        bool flag24 = FinancialMath.IsLeapYear(dateTime.Year + 1);
                                        if (flag24)
                                        {
                                            result = 92 - (dateTime.Day - 29);
                                        }
                                        else
                                        {
                                            result = 92 - (dateTime.Day - 28);
                                        }
                                    }
                                    else
                                    {
                                        result = 92;
                                    }

                                    break;
                                }
                            case 12:
                                {
                                    bool flag25 = FinancialMath.IsLeapYear(dateTime.Year + 1);
                                    if (flag25)
                                    {
                                        result = 91;
                                    }
                                    else
                                    {
                                        result = 90;
                                    }

                                    break;
                                }
                            default:
                                result = 0;
                                break;
                        }

                        break;
                    }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds months while keeping month ends at month ends. A date on its month's last day targets
    /// day 31, so Feb 28 2023 plus one month is Mar 31, not Mar 28. Other dates keep their day,
    /// clamped by AddMonths when the target month is shorter, so Jan 30 plus one month is Feb 28.
    /// </summary>
    private static DateTime AddMonthsKeepEnd(DateTime date, int months)
    {
        int num = date.Day;
        bool flag = num < 31;
        if (flag)
        {
            bool flag2 = FinancialMath.IsLastDayOfMonth(date);
            if (flag2)
            {
                num = 31;
            }
        }

        DateTime dateTime = date.AddMonths(months);
        bool flag3 = dateTime.Day < num;
        if (flag3)
        {
            int num2 = FinancialMath.DaysInMonth(dateTime.Year, dateTime.Month);
            bool flag4 = num2 > dateTime.Day;
            if (flag4)
            {
                return new DateTime(dateTime.Year, dateTime.Month, Math.Min(num2, num));
            }
        }

        return dateTime;
    }

    /// <summary>
    /// Counts days between two dates under a basis. Basis 0 uses US 30/360 with method false, basis
    /// 1 actual days and basis 4 European 30/360. With mode 1, bases 2 and 3 also give actual days;
    /// any other mode gives 30/360 for basis 2 and 365-day years for basis 3. Unknown bases return
    /// 0.
    /// </summary>
    private static double DayCount(DateTime start, DateTime end, byte mode, int basis)
    {
        int num = basis;
        if (num != 0)
        {
            if (num != 1)
            {
                if (num != 2)
                {
                    if (num != 3)
                    {
                        if (num == 4)
                        {
                            return FinancialMath.Days360European(start, end);
                        }
                    }
                    else
                    {
                        if (mode == 1)
                        {
                            return FinancialMath.DaysBetween(start, end);
                        }
                        return FinancialMath.Days365NoLeap(start, end);
                    }
                }
                else
                {
                    if (mode == 1)
                    {
                        return FinancialMath.DaysBetween(start, end);
                    }
                    return FinancialMath.Days360(start, end, false);
                }
            }
            else
            {
                return FinancialMath.DaysBetween(start, end);
            }
        }
        else
        {
            return FinancialMath.Days360(start, end, false);
        }

        return 0.0;
    }

    /// <summary>
    /// Returns the year length used to annualise day counts. Bases 0, 2 and 4, and unknown codes,
    /// give 360; basis 3 gives 365. Basis 1 gives 365 or 366 for a span within one year, and
    /// otherwise the average over every calendar year touched.
    /// </summary>
    private static double DaysInYear(DateTime start, DateTime end, int basis)
    {
        switch (basis)
        {
            case 0:
                return 360.0;
            case 1:
                {
                    bool flag = !FinancialMath.WithinOneYear(start, end);
                    if (flag)
                    {
                        // Example: 2023-06-01 to 2025-03-01 touches 2023, 2024 and 2025. The 1096
                        // days from 2023-01-01 to 2026-01-01, divided by 3, give 365.33.
                        double num2 = (double)(end.Year - start.Year + 1);
                        return FinancialMath.DaysBetween(new DateTime(start.Year, 1, 1), new DateTime(end.Year + 1, 1, 1)) / num2;
                    }
                    bool flag2 = FinancialMath.HasLeapDay(start, end);
                    if (flag2)
                    {
                        return 366.0;
                    }
                    return 365.0;
                }
            case 2:
                return 360.0;
            case 3:
                return 365.0;
            case 4:
                return 360.0;
            default:
                return 360.0;
        }
    }

    private static bool WithinOneYear(DateTime start, DateTime end)
    {
        // True for the same calendar year, or for the next year when end's month and day are not
        // after start's. For example, 2023-06-01 to 2024-06-01 qualifies, but 2024-06-02 does not.
        return start.Year == end.Year || (end.Year == start.Year + 1 && (start.Month > end.Month || (start.Month == end.Month && start.Day >= end.Day)));
    }

    private static bool HasLeapDay(DateTime start, DateTime end)
    {
        // Any span inside a single leap year returns true, whichever months it covers. Otherwise
        // an end on Feb 29, or a crossing found by SpansFebruary29, gives true.
        bool flag = start.Year == end.Year && FinancialMath.IsLeapYear(start.Year);
        if (flag)
        {
            return true;
        }
        bool flag2 = end.Month == 2 && end.Day == 29;
        if (flag2)
        {
            return true;
        }
        bool flag3 = FinancialMath.SpansFebruary29(start, end);
        return flag3;
    }

    /// <summary>
    /// Within one leap year, the start must be in January or February and the end after February.
    /// For consecutive years, a leap start year needs a start in January or February; otherwise
    /// end's year must be leap with the end after February. Spans of two or more years return
    /// false.
    /// </summary>
    private static bool SpansFebruary29(DateTime start, DateTime end)
    {
        bool flag = start.Year == end.Year && FinancialMath.IsLeapYear(start.Year);
        bool result;
        if (flag)
        {
            result = (start.Month <= 2 && end.Month > 2);
        }
        else
        {
            bool flag2 = start.Year == end.Year;
            if (flag2)
            {
                result = false;
            }
            else
            {
                bool flag3 = end.Year == start.Year + 1;
                if (flag3)
                {
                    bool flag4 = FinancialMath.IsLeapYear(start.Year);
                    if (flag4)
                    {
                        result = (start.Month <= 2);
                    }
                    else
                    {
                        bool flag5 = FinancialMath.IsLeapYear(end.Year) && end.Month > 2;
                        result = flag5;
                    }
                }
                else
                {
                    result = false;
                }
            }
        }

        return result;
    }

    private static bool IsLeapYear(int year)
    {
        // Applies the Gregorian rule: 2024 and 2000 are leap years, 1900 is not.
        return year % 4 == 0 && (year % 100 != 0 || year % 400 == 0);
    }

    /// <summary>
    /// Basis 1 uses the length of the date's own calendar year. Other bases reuse DaysInYear with a
    /// zero-length span, which gives its constants, 360 or 365.
    /// </summary>
    private static double YearLength(DateTime date, int basis)
    {
        bool flag = basis == 1;
        double result;
        if (flag)
        {
            bool flag2 = FinancialMath.IsLeapYear(date.Year);
            if (flag2)
            {
                result = 366.0;
            }
            else
            {
                result = 365.0;
            }
        }
        else
        {
            result = FinancialMath.DaysInYear(date, date, basis);
        }

        return result;
    }

    private static DateTime AdjustLeapFebruaryEnd(DateTime date, int basis)
    {
        // Under bases 1 and 3, Feb 28 and Feb 29 of a leap year both become Feb 28, so a period
        // ending on either date counts the same days.
        bool flag = basis == 1 || basis == 3;
        if (flag)
        {
            bool flag2 = FinancialMath.IsLeapYear(date.Year) && date.Month == 2 && date.Day >= 28;
            if (flag2)
            {
                return new DateTime(date.Year, date.Month, 28);
            }
        }

        return date;
    }

    private static double NonNegativeDays(DateTime start, DateTime end, int basis)
    {
        // Clamps a reversed span to 0, so the overlap and stub lengths in the irregular-period
        // walks are never negative.
        return Math.Max(FinancialMath.DayCount(start, end, 1, basis), 0.0);
    }

    private static int CountCoupons(DateTime endDate, DateTime startDate, int months, int basis, bool endOfMonth)
    {
        // Steps from startDate by months until it reaches endDate, and returns the number of steps
        // minus one. It returns 0 when endDate is already behind startDate for a positive step,
        // and -1 when the dates are equal. For example, 2024-03-10 to 2024-12-15 by 6 takes 2
        // steps and returns 1.
        bool flag = (months > 0) ? (endDate < startDate) : (startDate < endDate);
        int result;
        if (flag)
        {
            result = 0;
        }
        else
        {
            int num = -1;
            DateTime dateTime = startDate;
            while (dateTime < endDate)
            {
                dateTime = FinancialMath.AddMonthsKeepEnd(dateTime, months);
                num++;
            }

            result = num;
        }

        return result;
    }

    private static double PeriodDays(DateTime start, DateTime end, int basis)
    {
        // Basis 0 passes method true to Days360; other bases go through DayCount. Negative spans
        // become 0 either way.
        bool flag = basis == 0;
        double result;
        if (flag)
        {
            result = FinancialMath.NonNegativeDays360(start, end);
        }
        else
        {
            result = FinancialMath.NonNegativeDays(start, end, basis);
        }

        return result;
    }

    private static double NonNegativeDays360(DateTime start, DateTime end)
    {
        return Math.Max(FinancialMath.Days360(start, end, true), 0.0);
    }

    private static double DepreciationFactor(double life)
    {
        // Picks a coefficient by life in years: 3 to 4 gives 1.5, 5 to 6 gives 2, above 6 gives
        // 2.5, and anything else 1. PartialPeriodAmount passes a life already rounded up, so 6.67
        // becomes 7 and takes 2.5.
        bool flag = life >= 3.0 && life <= 4.0;
        double result;
        if (flag)
        {
            result = 1.5;
        }
        else
        {
            bool flag2 = life >= 5.0 && life <= 6.0;
            if (flag2)
            {
                result = 2.0;
            }
            else
            {
                result = ((life > 6.0) ? 2.5 : 1.0);
            }
        }
        return result;
    }

    private static double RoundHalfAway(double value)
    {
        // Rounds to the nearest whole number with halves away from zero: 200.5 becomes 201 and
        // -200.5 becomes -201. Math.Round's default rounds halves to even instead.
        bool flag = value > 0.0;
        double result;
        if (flag)
        {
            result = Math.Floor(value + 0.5);
        }
        else
        {
            result = Math.Ceiling(value - 0.5);
        }

        return result;
    }

    private static bool NearlyEqual(double first, double second)
    {
        // Treats values within 0.0001 of each other as equal. AmorDegrecRemaining uses it to
        // detect when two periods of life remain.
        return Math.Abs(first - second) < 0.0001;
    }

    /// <summary>
    /// Processes one period per call, starting at periodIndex, until it passes period, then returns
    /// the last charge rounded; recursion depth grows with period. Each charge is remaining*rate.
    /// When life - (periodIndex + 1) is about 2, the charge is half the remaining value instead,
    /// and the rate becomes 1, so the next call charges everything left. Once remaining is below
    /// salvage, the charge is 0.
    /// </summary>
    private static double AmorDegrecRemaining(double periodIndex, double depreciation, double rate, double remaining, double life, double period, double salvage)
    {
        bool flag = periodIndex > period;
        double result;
        if (flag)
        {
            result = FinancialMath.RoundHalfAway(depreciation);
        }
        else
        {
            double num = periodIndex + 1.0;
            double num2 = life - num;
            double num3 = FinancialMath.NearlyEqual(num2, 2.0) ? (remaining * 0.5) : (remaining * rate);
            double num6 = FinancialMath.NearlyEqual(num2, 2.0) ? 1.0 : rate;
            rate = num6;
            bool flag2 = remaining < salvage;
            if (flag2)
            {
                double num5 = remaining - salvage;
                double num4;
                if (num5 < 0.0)
                {
                    num4 = 0.0;
                }
                else
                {
                    num4 = remaining - salvage;
                }
                depreciation = num4;
            }
            else
            {
                depreciation = num3;
            }
            remaining -= depreciation;
            result = FinancialMath.AmorDegrecRemaining(num, depreciation, rate, remaining, life, period, salvage);
        }
        return result;
    }

    /// <summary>
    /// Processes one period per call. Each charge is the full-period amount unless less remains,
    /// and remaining falls by the charge, floored at 0. The charge of the last period processed is
    /// returned. For example, with 50 remaining and a full charge of 200, the next charge is 50 and
    /// every later one is 0.
    /// </summary>
    private static double AmorLincRemaining(double periodIndex, double depreciation, double remaining, double period)
    {
        bool flag = periodIndex > period;
        double result;
        if (flag)
        {
            result = depreciation;
        }
        else
        {
            depreciation = ((depreciation > remaining) ? remaining : depreciation);
            double num = remaining - depreciation;
            remaining = (num < 0.0) ? 0.0 : num;
            result = FinancialMath.AmorLincRemaining(periodIndex + 1.0, depreciation, remaining, period);
        }
        return result;
    }
}
