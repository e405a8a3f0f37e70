/// <summary>
/// Static helpers that count the decimal digits of an unsigned 64-bit value, map a number to a
/// lowercase hex character, and compare doubles within a tolerance that grows with their size. The
/// methods keep no state and can be called in any order.
/// </summary>
internal static class DigitMath {
    public static int CountDigits(ulong value) {
        // Splitting at 10^10 first means at most about ten comparisons for any value. Example:
        // 12345 fails < 10000 and passes < 100000, so it returns 5. Zero returns 1, and
        // ulong.MaxValue falls through every check to 20.
        if (value < 10000000000ul) {
            if (value < 10ul) {
                return 1;
            }

            if (value < 100ul) {
                return 2;
            }

            if (value < 1000ul) {
                return 3;
            }

            if (value < 10000ul) {
                return 4;
            }

            if (value < 100000ul) {
                return 5;
            }

            if (value < 1000000ul) {
                return 6;
            }

            if (value < 10000000ul) {
                return 7;
            }

            if (value < 100000000ul) {
                return 8;
            }

            if (value < 1000000000ul) {
                return 9;
            }

            return 10;
        }

        if (value < 100000000000ul) {
            return 11;
        }

        if (value < 1000000000000ul) {
            return 12;
        }

        if (value < 10000000000000ul) {
            return 13;
        }

        if (value < 100000000000000ul) {
            return 14;
        }

        if (value < 1000000000000000ul) {
            return 15;
        }

        if (value < 10000000000000000ul) {
            return 16;
        }

        if (value < 100000000000000000ul) {
            return 17;
        }

        if (value < 1000000000000000000ul) {
            return 18;
        }

        if (value < 10000000000000000000ul) {
            return 19;
        }

        return 20;
    }
    public static char ToHexDigit(int digit) {
        if (digit > 9) {
            // Digits 10 to 15 map to 'a' to 'f', so 11 gives 'b'; 0 to 9 map to '0' to '9'.
            return (char)(digit - 10 + 'a');
        }

        return (char)(digit + '0');
    }
    public static bool AreApproximatelyEqual(double a, double b) {
        // Exact equality is checked first so that equal infinities count as equal; their
        // difference would be NaN and fail both comparisons below.
        if (a == b) {
            return true;
        }

        // 2.220446049250313E-16 is double machine epsilon. With a = 1 and b = 1 + 1e-15, c = 12 *
        // 2.22e-16 ≈ 2.66e-15, and |g| = 1e-15 lies inside it, so the result is true.
        double c = ((System.Math.Abs(a) + System.Math.Abs(b)) + 10d) * 2.220446049250313E-16;
        double g = a - b;
        return -c < g && c > g;
    }
}
