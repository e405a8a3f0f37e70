using System;

/// <summary>
/// Finds the real roots of a polynomial of degree up to four.
/// </summary>
internal sealed class PolynomialSolver
{
    /// <summary>
    /// Constructs a quadratic polynomial.
    /// </summary>
    /// <param name="x0">The coefficient of the quadratic term.</param>
    /// <param name="x1">The coefficient of the linear term.</param>
    /// <param name="x2">The constant term.</param>
    internal PolynomialSolver(double x0, double x1, double x2)
    {
        this.coefficients = new double[3];
        this.coefficients[0] = x2;
        this.coefficients[1] = x1;
        this.coefficients[2] = x0;
    }

    /// <summary>
    /// Constructs a cubic polynomial.
    /// </summary>
    /// <param name="x0">The coefficient of the cubic term.</param>
    /// <param name="x1">The coefficient of the quadratic term.</param>
    /// <param name="x2">The coefficient of the linear term.</param>
    /// <param name="x3">The constant term.</param>
    internal PolynomialSolver(double x0, double x1, double x2, double x3)
    {
        this.coefficients = new double[4];
        this.coefficients[0] = x3;
        this.coefficients[1] = x2;
        this.coefficients[2] = x1;
        this.coefficients[3] = x0;
    }

    /// <summary>
    /// Constructs a quartic polynomial.
    /// </summary>
    /// <param name="x0">The coefficient of the quartic term.</param>
    /// <param name="x1">The coefficient of the cubic term.</param>
    /// <param name="x2">The coefficient of the quadratic term.</param>
    /// <param name="x3">The coefficient of the linear term.</param>
    /// <param name="x4">The constant term.</param>
    internal PolynomialSolver(double x0, double x1, double x2, double x3, double x4)
    {
        this.coefficients = new double[5];
        this.coefficients[0] = x4;
        this.coefficients[1] = x3;
        this.coefficients[2] = x2;
        this.coefficients[3] = x1;
        this.coefficients[4] = x0;
    }

    /// <summary>
    /// Calculates the roots of the polynomial.
    /// </summary>
    internal double[] Solve()
    {
        switch (GetDegree())
        {
            case 0:// constant polynomial: no roots are returned
                return new double[] { };
            case 1: // 1-degree polynomial case (line): c[0] + x * c[1] = 0
                return new double[1] { -1.0d * this.coefficients[0] / this.coefficients[1] };
            case 2:// 2-degree polynomial case (parabola): c[0] + x * (c[1] + x * c[2]) = 0
                return this.SolveQuadratic();
            case 3:// 3-degree polynomial case: c[0] + x * (c[1] + x * (c[2] + x * c[3])) = 0
                return this.SolveCubic();
            case 4:// 4-degree polynomial case: c[0] + x * (c[1] + x * (c[2] + x * (c[3] + x * c[4]))) = 0
                return this.SolveQuartic();
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Calculates the degree of the polynomial.
    /// </summary>
    /// <returns>Degree of the polynomial.</returns>
    internal int GetDegree()
    {
        for (int i = this.coefficients.Length - 1; i > -1; i--)
        {
            if (Math.Abs(this.coefficients[i]) < NumericEps)
                this.coefficients[i] = 0;
            else
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Gets all roots of a polynomial with the degree 2.
    /// </summary>
    /// <returns>Roots of a polynomial.</returns>
    private double[] SolveQuadratic()
    {
        double[] roots = new double[] { };
        double q = 0;
        double a = this.coefficients[2];
        double i = this.coefficients[1] / a;
        double m = this.coefficients[0] / a;
        q = i * i - 4 * m;

        if (Math.Abs(q) <= NumericEps)
            q = 0;

        if (q > 0)
        {
            double wq = Math.Sqrt(q);
            roots = new double[2] { 0.5 * (-i + wq), 0.5 * (-i - wq) };
        }
        else if (q == 0)
        {
            roots = new double[1] { 0.5 * -i };
        }

        return roots;
    }

    /// <summary>
    /// Calculates all roots of a polynomial with the degree 3.
    /// </summary>
    /// <returns>Roots of the polynomial.</returns>
    private double[] SolveCubic()
    {
        double a, b, u, v, p, q, j, iu, sq, ku;
        double a3 = this.coefficients[3];
        a = this.coefficients[2] / a3;
        double a2 = this.coefficients[1] / a3;
        double a1 = this.coefficients[0] / a3;
        p = (3 * a2 - a * a) / 3;
        double q2 = (2 * a * a * a - 9 * a2 * a + 27 * a1) / 27;
        u = a / 3;
        v = q2 * q2 / 4 + p * p * p / 27;
        q = q2 / 2;

        if (Math.Abs(v) <= NumericEps)
            v = 0;

        if (v > 0)
        {
            b = Math.Sqrt(v);
            j = -q + b;

            if (j >= 0)
            {
                iu = Math.Pow(j, OneThird);
            }
            else
            {
                iu = -Math.Pow(-j, OneThird);
            }

            j = -q - b;

            if (j >= 0)
            {
                iu += Math.Pow(j, OneThird);
            }
            else
            {
                iu -= Math.Pow(-j, OneThird);
            }
            return new double[] { iu - u };
        }
        else if (v < 0)
        {
            sq = Math.Sqrt(-p / 3d);
            double mp3 = Math.Atan2(Math.Sqrt(-v), -q) / 3.0;
            double cp = Math.Cos(mp3);
            double sp = Math.Sin(mp3);
            double sp33 = Math.Sqrt(3);
            return new double[] { 2.0 * sq * cp - u, -sq * (cp + sp33 * sp) - u, -sq * (cp - sp33 * sp) - u };
        }
        else
        {
            if (q >= 0)
                ku = -Math.Pow(q, OneThird);
            else
                ku = Math.Pow(-q, OneThird);
            return new double[] { 2 * ku - u, -ku - u };
        }
    }

    /// <summary>
    /// Calculates all roots of a polynomial with a degree 4.
    /// </summary>
    /// <returns>Roots of the polynomial .</returns>
    private double[] SolveQuartic()
    {
        double[] roots = new double[] { };
        double alpha, beta, gamma, delta, resolvent;

        delta = this.coefficients[4];
        alpha = this.coefficients[3] / delta;
        beta = this.coefficients[2] / delta;
        gamma = this.coefficients[1] / delta;
        delta = this.coefficients[0] / delta;

        resolvent = new PolynomialSolver(1,
            -1 * beta,
            alpha * gamma - 4 * delta,
            -1 * alpha * alpha * delta + 4 * beta * delta - gamma * gamma).SolveCubic()[0];
        double discriminant = alpha * alpha / 4 - beta + resolvent;

        if (Math.Abs(discriminant) <= NumericEps)
            discriminant = 0;

        if (discriminant > 0)
        {
            roots = SolveQuarticPositive(alpha, beta, gamma, discriminant);
        }
        else if (!(discriminant < 0))
        {
            roots = SolveQuarticZero(alpha, beta, delta, resolvent);
        }

        return roots;
    }

    /// <summary>
    /// Calculates all roots of a polynomial with a degree 4, used when the discriminant is 0.
    /// </summary>
    /// <returns>Roots of the polynomial .</returns>
    private static double[] SolveQuarticZero(double alpha, double beta, double gamma, double delta)
    {
        double[] roots = new double[] { };
        double theta = delta * delta - 4 * gamma;

        if (theta >= -NumericEps)
        {
            if (theta < 0)
                theta = 0;

            theta = 2 * Math.Sqrt(theta);
            double eps = 3 * alpha * alpha / 4 - 2 * beta;

            roots = new double[(eps + theta >= -NumericEps ? 2 : 0) + (eps - theta >= -NumericEps ? 2 : 0)];
            int j = 0;

            if (eps + theta >= -NumericEps)
            {
                double r1 = Math.Sqrt(Math.Max(0, eps + theta));
                roots[j++] = -alpha / 4 + r1 / 2;
                roots[j++] = -alpha / 4 - r1 / 2;
            }
            if (eps - theta >= -NumericEps)
            {
                double r2 = Math.Sqrt(Math.Max(0, eps - theta));
                roots[j++] = -alpha / 4 + r2 / 2;
                roots[j++] = -alpha / 4 - r2 / 2;
            }
        }

        return roots;
    }

    /// <summary>
    /// Calculates all roots of a polynomial with the degree 4, used when the discriminant is more than 0.
    /// </summary>
    /// <returns>Roots of the polynomial .</returns>
    private static double[] SolveQuarticPositive(double alpha, double beta, double gamma, double delta)
    {
        double[] roots;
        double root = Math.Sqrt(delta);
        double epsilon = 3 * alpha * alpha / 4 - root * root - 2 * beta;
        double xi = (4 * alpha * beta - 8 * gamma -
            alpha * alpha * alpha) / (4 * root);
        double a = epsilon + xi;
        double b = epsilon - xi;

        if (Math.Abs(a) <= NumericEps)
            a = 0;
        if (Math.Abs(b) <= NumericEps)
            b = 0;

        roots = new double[(a >= 0 ? 2 : 0) + (b >= 0 ? 2 : 0)];

        int j = 0;

        if (a >= 0)
        {
            double s = Math.Sqrt(a);
            roots[j++] = -alpha / 4 + (root + s) / 2;
            roots[j++] = -alpha / 4 + (root - s) / 2;
        }
        if (b >= 0)
        {
            double r = Math.Sqrt(b);
            roots[j++] = -alpha / 4 + (-root - r) / 2;
            roots[j++] = -alpha / 4 + (r - root) / 2;
        }

        return roots;
    }

    private const double NumericEps = 1e-6f;
    private const double OneThird = 1.0 / 3.0;

    private readonly double[] coefficients; // Polynomial coefficients, indexed by power. 
}
