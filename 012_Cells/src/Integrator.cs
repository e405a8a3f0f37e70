/*
 * Numerically integrates over [a, b] the function a subclass supplies through Evaluate. The
 * trapezoid, Simpson, Romberg and rational methods all start from one trapezoid on the whole
 * interval and refine it by halving the step, calling Evaluate only at the new midpoints; they
 * differ in how they extrapolate and when they stop. IntegrateAdaptive instead splits pieces
 * recursively, adding accepted ones into a shared one-element array. IntegrateFourierTerms
 * evaluates a closed-form sum without calling Evaluate.
 */
using System;

internal abstract class Integrator
{
    public abstract double Evaluate(double AA);

    public double IntegrateTrapezoid(double a, double b, double epsilon)
    {
        double h_i, R_i, R_ii;
        double resid;
        double q_new;
        double y_a, y_b, sum;
        int split;
        int k;

        R_i = 0;
        y_a = Evaluate(a);
        y_b = Evaluate(b);
        split = 1;
        h_i = (b - a);
        R_ii = (h_i * 0.5 * (y_a + y_b));

        resid = epsilon + 1.0;
        // There is no cap on passes: the loop ends only when two successive estimates differ by
        // less than epsilon, and each pass doubles the Evaluate calls. For x*x on [0, 1] the
        // estimates run 0.5, 0.375, 0.34375.
        while (resid >= epsilon)
        {
            sum = 0;
            for (k = 0; k <= (split - 1); k++)
            {
                q_new = a + ((k + 0.5) * h_i);
                sum += Evaluate(q_new);
            }
            R_i = 0.5 * (R_ii + h_i * sum);
            resid = Math.Abs(R_ii - R_i);
            R_ii = R_i;
            split *= 2;
            h_i /= 2.0;
        }
        return R_i;
    }

    public double IntegrateSimpson(double a, double b, double epsilon)
    {
        double sum;
        double h_i, h_ii, R_i, R_ii;
        double previous;
        double q_new;
        double resid;
        int split;
        int k;

        h_i = b - a;
        split = 1;
        R_ii = h_i * (Evaluate(a) + Evaluate(b)) / 2.0;
        previous = R_ii;
        h_ii = 0;
        resid = epsilon + 1.0;
        while (resid >= epsilon)
        {
            sum = 0;
            for (k = 0; k <= (split - 1); k++)
            {
                q_new = a + ((k + 0.5) * h_i);
                sum += Evaluate(q_new);
            }
            R_i = 0.5 * (R_ii + h_i * sum);
            // (4*new - old)/3 is the Simpson value, and convergence is judged on successive
            // Simpson values. For x*x on [0, 1] the first pass gives 1/3 against 0.5 and the
            // second 1/3 again, so it returns 1/3.
            h_ii = 4.0 * R_i - R_ii;
            h_ii /= 3.0;
            resid = Math.Abs(h_ii - previous);
            R_ii = R_i;
            previous = h_ii;
            split *= 2;
            h_i /= 2.0;
        }
        return h_ii;
    }

    public double IntegrateAdaptive(double a, double b, double epsilon, double epsilonDash)
    {
        double[] ans = new double[2];
        double width = b - a;
        ans[0] = 0;
        double fa = Evaluate(a);
        double fb = Evaluate(b);
        double simple = width * (fa + fb) / 2;

        // adapt_romberg takes the tolerances in the reverse order: epsilonDash is the accuracy
        // tolerance and epsilon the narrowest half width allowed.
        adapt_romberg(a, b, width, fa, fb, simple, epsilonDash, epsilon, ans);

        return ans[0];
    }

    private void adapt_romberg(double a, double b, double width, double fa, double fb, double simple, double epsilonDash, double epsilon, double[] ans)
    {

        double c = a + (width / 2.0);
        double fc = Evaluate(c);

        double left = width * (fa + fc) / 4.0;
        double right = width * (fc + fb) / 4.0;

        // A piece is accepted when halving it barely changes its trapezoid or its half width is
        // below epsilon; otherwise both halves are tried with the tolerance divided by 1.4, so
        // three splits down it is epsilonDash / 2.744.
        if (Math.Abs(simple - (left + right)) < epsilonDash || (width / 2.0) < epsilon)
        {
            ans[0] += left + right;
        }
        else
        {
            width /= 2.0;
            double newepsilon_dash = epsilonDash / 1.4;
            adapt_romberg(a, c, width, fa, fc, left, newepsilon_dash, epsilon, ans);
            adapt_romberg(c, b, width, fc, fb, right, newepsilon_dash, epsilon, ans);
        }
    }

    public double IntegrateRomberg(double a, double b, double epsilon)
    {
        // One row of the Romberg table, reused in place; 14 slots fit the 13 passes the loop
        // allows.
        double[] lambda = new double[14];
        double ans = 0;
        double width = b - a;
        lambda[0] = width * (Evaluate(a) + Evaluate(b)) / 2.0;
        int level = 1;
        int split = 1;
        double residual = epsilon + 1.0;
        while (((residual >= epsilon) && (level <= 13)))
        {
            ans = 0;
            for (int k = 0; k <= split - 1; k++)
            {
                double q_k = a + ((k + 0.5) * width);
                ans = ans + Evaluate(q_k);
            }
            // lambda[0] still holds the previous trapezoid here; the loop below overwrites it with
            // the new one.
            ans = (lambda[0] + width * ans) / 2.0;
            double temp = 1;
            for (int ip = 1; ip <= level; ip++)
            {
                temp = 4 * temp;
                double Nip = ((temp * ans) - lambda[ip - 1]) / (temp - 1.0);
                lambda[ip - 1] = ans;
                ans = Nip;
            }
            // Compares the two highest-order values of the current row. For x*x on [0, 1] the
            // first pass gives |1/3 - 0.375| and the second 0, returning 1/3.
            residual = Math.Abs(ans - lambda[level - 1]);
            level++;
            lambda[level - 1] = ans;
            split *= 2;
            width = width / 2.0;
        }
        return ans;
    }

    public double IntegrateRational(double a, double b, double epsilon)
    {

        // Extrapolates the trapezoid sums to step length zero with a continued fraction: sig1
        // holds the step lengths and sigma the coefficients, at most 9 passes for the 10-slot
        // arrays.
        double schen = 0;
        int level;
        int maxlev = 9;
        double[] sigma;//size 10
        sigma = new double[10];
        double[] sig1;//size 10
        double length = b - a;
        sig1 = new double[10];
        sig1[0] = length;
        double z = length * (Evaluate(a) + Evaluate(b)) / 2.0;
        sigma[0] = z;
        double trapezoid = z;
        double residual = 1.0 + epsilon;
        level = 1;
        int split = 1;
        while ((residual >= epsilon) && (level <= maxlev))
        {
            double h_sum = 0;
            for (int k = 0; k <= split - 1; k++)
            {
                double x = a + (k + 0.5) * length;
                h_sum = h_sum + Evaluate(x);
            }
            double b_sum = (trapezoid + length * h_sum) / 2.0;
            level += 1;
            sig1[level - 1] = sig1[level - 2] / 2.0;
            schen = b_sum;
            int last = 0;
            int i = 2;
            while (last == 0 && i <= level)
            {
                double denom = schen - sigma[i - 2];
                // A difference too small to change 1.0 counts as zero; the coefficient then
                // becomes 1e35, so its term vanishes when the fraction is evaluated.
                if (Math.Abs(denom) + 1 == 1)
                {
                    last = 1;
                }
                else
                {
                    schen = (sig1[level - 1] - sig1[i - 2]) / denom;
                }
                i += 1;
            }
            sigma[level - 1] = schen;
            if (last == 1)
            { sigma[level - 1] = 1.0e35; }
            schen = sigma[level - 1];
            i = level;
            // Evaluates the continued fraction at step length zero from the innermost coefficient
            // outwards.
            while (i >= 2)
            {
                schen = sigma[i - 2] - sig1[i - 2] / schen;
                i -= 1;
            }
            residual = Math.Abs(schen - z);
            z = schen;
            trapezoid = b_sum;
            length /= 2.0;
            split += split;
        }
        return (schen);
    }

    /// <summary>
    /// Sums ngl terms cycling through ±sin and ±cos of nsub*a and nsub*b with period 4, dividing
    /// term j by nsub to the power j+1; weights pairs with the values at b, roots with those at a.
    /// refarr needs two slots and gets both sums, the second negated.
    /// </summary>
    public double IntegrateFourierTerms(double a, double b, int nsub, int ngl, double[] roots, double[] weights, double[] refarr)
    {
        double[] der = new double[4];
        double[] func = new double[4];
        double[] sumconst = new double[4];
        double[] w = new double[4];
        double[] outp = refarr;

        double a1 = Math.Sin(nsub * a);
        double b1 = Math.Sin(nsub * b);
        double c1 = Math.Cos(nsub * a);
        double d1 = Math.Cos(nsub * b);

        der[0] = a1;
        der[1] = c1;
        der[2] = -a1;
        der[3] = -c1;
        func[0] = b1;
        func[1] = d1;
        func[2] = -b1;
        func[3] = -d1;
        sumconst[0] = c1;
        sumconst[1] = -a1;
        sumconst[2] = -c1;
        sumconst[3] = a1;

        w[0] = d1;
        w[1] = -b1;
        w[2] = -d1;
        w[3] = b1;

        outp[0] = 0;
        outp[1] = 0;
        int forj = 1;
        int ii;

        for (int j = 0; j <= ngl - 1; j++)
        {
            ii = j;
            while (ii >= 4)
            {
                ii -= 4;
            }
            // forj is an int, so nsub raised to ngl must fit in an int.
            forj *= nsub;
            outp[0] = outp[0] + (weights[j] * func[ii] - roots[j] * der[ii]) / forj;
            outp[1] = outp[1] + (weights[j] * w[ii] - roots[j] * sumconst[ii]) / forj;
        }
        outp[1] = -outp[1];
        return outp[0];
    }
}
