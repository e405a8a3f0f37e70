/*
 * Builds square convolution kernels (motion blur, Gaussian, box blur, unsharp mask) as new 2D
 * double arrays, plus Complex-valued kernels that hold the weights in their real parts.
 * GetGaussian, GetBlurBox and GetUnsharpMaskKernel first pass the requested size through
 * NormalizeSize and ClampSize, so they always produce odd kernels from 3 to 99 cells wide.
 * GetUnsharpMaskKernel and GetGaussianComplex build on GetGaussian, and TransformValues rescales
 * finished matrices in place. All methods are static and keep no shared state.
 */
using SelneNo.ImageFilters.ComplexUtils;
using System;

namespace SelneNo.ImageFilters.Convolution
{
    /// <summary>
    /// ConvolutionFilter class contains common logic for different
    /// types of convolutions
    /// </summary>
    public class ConvolutionFilter
    {
        /// <summary>
        /// Creates a matrix of motion blur
        /// </summary>
        /// <param name="size">Matrix size</param>
        /// <param name="angle">Angle of motion</param>
        public static double[,] GetBlurMotion(int size, double angle)
        {
            double[,] kernel = new double[size, size];
            double rad = angle * Math.PI / 180.0;
            double cosAngle = Math.Cos(rad);
            double sinAngle = Math.Sin(rad);
            // Integer division happens before the conversion, so size 5 gives offsets -2..2 and
            // size 4 gives -1..2.
            double hSize = (size - 1) / 2;
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    int x = i - (int)hSize;
                    int y = j - (int)hSize;
                    double xCos = x * cosAngle;
                    double xSin = x * sinAngle;
                    double yCos = y * cosAngle;
                    double ySin = y * sinAngle;
                    // Rotates the cell's offset from the centre by the requested angle.
                    double xr = xCos - ySin;
                    double yr = xSin + yCos;
                    double val = 0.0;
                    // Cells whose rotated offset lies within 45° of the rotated x axis get 1/size.
                    // For size 3 at angle 0, rows 0 and 2 are filled and row 1 has only its
                    // centre, so seven cells get 1/3.
                    if (Math.Abs(yr) <= Math.Abs(xr))
                        val = (float)1 / size;
                    kernel[i, j] = val;
                }
            }
            return kernel;
        }

        public static double[,] GetGaussian(int size, double sigma)
        {
            int R;
            size = NormalizeSize(size);

            // A floor of 0.001 keeps the exponent's divisor from being zero.
            sigma = Math.Max(0.001, sigma);
            R = size / 2;

            double[,] _kernel = new double[size, size];
            double sum = 0.0;

            for (int i = -R; i <= R; ++i)
            {
                for (int j = -R; j <= R; ++j)
                {
                    // Unnormalized 2D Gaussian weight at offset (i, j) from the centre.
                    double a = Math.Exp(-((j * j) + (i * i)) / (2.0 * sigma * sigma)) / (2.0 * Math.PI * sigma * sigma);
                    _kernel[i + R, j + R] = a;
                    sum += a;
                }
            }

            // Dividing by the total makes the weights sum to 1, which also cancels the 2πσ²
            // factor.
            TransformValues(_kernel, a => a / sum);

            return _kernel;
        }

        /// <summary>
        /// Creates a box blur matrix
        /// </summary>
        /// <param name="size">Matrix size</param>
        public static double[,] GetBlurBox(int size)
        {
            size = NormalizeSize(size);

            double[,] kernel = new double[size, size];
            // Equal weights that sum to 1, e.g. 1/9 for a 3×3 kernel.
            double val = 1.0 / (size * size);
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    kernel[i, j] = val;
                }
            }
            return kernel;
        }

        /// <summary>
        /// Creates complex matrix from usual
        /// </summary>
        /// <param name="kernel">Double matrix</param>
        /// <returns>Complex matrix</returns>
        public static Complex[,] ToComplex(double[,] kernel)
        {
            if (kernel == null) throw new ArgumentNullException("kernel");

            int width = kernel.GetLength(0);
            int height = kernel.GetLength(1);
            Complex[,] newMatrix = new Complex[width, height];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // Only the real part of each element is set.
                    newMatrix[i, j].Re = kernel[i, j];
                }
            }

            return newMatrix;
        }

        #region Private

        internal static double[,] GetUnsharpMaskKernel(int size, double sigma)
        {
            double[,] gaussMatrix;
            int center;
            size = NormalizeSize(size);
            if (sigma <= 0)
            {
                // Any non-positive sigma becomes 0.5.
                sigma = Math.Max(0.5, sigma);
            }
            gaussMatrix = GetGaussian(size, sigma);
            // The corner is the cell farthest from the centre and holds the smallest weight, so
            // every ratio below is at least 1 and the integer sum is at least size².
            double corner = gaussMatrix[0, 0];
            int sum = 0;
            for (int i = 0; i < size; ++i)
            {
                for (int j = 0; j < size; ++j)
                {
                    double val = gaussMatrix[i, j] / corner;
                    if (val > 65535) val = 65535;
                    // Ratios are capped at 65535 and truncated to integers. For size 3 and sigma
                    // 0.5, the corners become 1, the edges 7 and the centre 54, for a sum of 86.
                    gaussMatrix[i, j] = (int)val;
                    sum += (int)gaussMatrix[i, j];
                }
            }

            center = size / 2;
            int s = 0;
            for (int i = 0; i < size; ++i)
            {
                for (int j = 0; j < size; ++j)
                {
                    if (i == center && j == center)
                        gaussMatrix[i, j] = 2 * sum - gaussMatrix[i, j];
                    else
                        gaussMatrix[i, j] = -gaussMatrix[i, j];
                    s += (int)gaussMatrix[i, j];
                }
            }

            // The new total s always equals the earlier sum (86 in the example), so after this
            // division the kernel sums to 1.
            TransformValues(gaussMatrix, a => a / s);

            return gaussMatrix;

        }

        internal static Complex[,] GetGaussianComplex(int size, double sigma)
        {
            double[,] kernel;
            // A size of 0 selects a 5×5 kernel with sigma 1 and ignores the sigma argument.
            if (size == 0)
            {
                size = 5;
                kernel = GetGaussian(size, 1);
            }
            else
            {
                size = NormalizeSize(size);
                kernel = GetGaussian(size, sigma);
            }

            Complex[,] newMatrix = new Complex[size, size];
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    newMatrix[j, i].Re = kernel[j, i];
                }
            }

            return newMatrix;
        }

        internal static Complex[,] GetMotionBlurComplex(int size, double sigma, double angle)
        {
            double normCoeff;
            // Weights decay with distance from index size rather than from the middle.
            int center = size;
            double theta = sigma;
            double radiusAngle = Math.PI * angle / 180.0;
            double sinAngle = Math.Sin(radiusAngle);
            double cosAngle = Math.Cos(radiusAngle);
            // The start points centre the line, so step i runs from (size−1)(1−cos)/2 to
            // (size−1)(1+cos)/2 and stays inside the array. At size 5 and angle 0 it fills row 2
            // from column 0 to column 4.
            double xStart = (size - 1 - cosAngle * (size - 1)) / 2.0;
            double yStart = (size - 1 - sinAngle * (size - 1)) / 2.0;
            double c = 1.0 / (2 * theta * theta * Math.PI);
            normCoeff = 0.0;
            var kernel = new Complex[size, size];
            for (int i = 0; i < size; ++i)
            {
                double y;

                double val;
                y = center - i;
                int xi = (int)Math.Round(cosAngle * i + xStart);
                int yi = (int)Math.Round(sinAngle * i + yStart);
                val = Math.Exp(-c * (y * y));
                // When rounding maps two steps onto one cell, the later value replaces the earlier
                // one, and normCoeff tracks only the values finally stored.
                normCoeff -= kernel[xi, yi].Re;
                kernel[xi, yi] = new Complex(val, 0);
                normCoeff += kernel[xi, yi].Re;
            }

            // An empty kernel (size ≤ 0) would leave normCoeff at 0, so the divisor falls back to
            // 1.
            if (normCoeff == 0) normCoeff = 1;
            for (int i = 0; i < size; ++i)
            {
                for (int j = 0; j < size; ++j)
                {
                    kernel[j, i] /= normCoeff;
                }
            }

            return kernel;
        }

        internal static int NormalizeSize(int size)
        {
            int desiredSize = size;
            // Examples: 4 gives 5, 0 or 1 gives 3, 100 gives 99, and odd negatives such as −3 give
            // 3.
            int isOddAndCorretedSize = ClampSize(desiredSize, 3);

            return isOddAndCorretedSize;
        }

        internal static int ClampSize(int currentMaskSize, int desiredMaskSize)
        {
            int lesdMaskSize = desiredMaskSize;
            int maxMaskSize = 99;
            int isOdd;
            if (currentMaskSize % 2 == 0)
                isOdd = currentMaskSize + 1;
            else
                isOdd = currentMaskSize;
            // The bounds 3 and 99 are both odd, so the result is always odd.
            return Math.Min(Math.Max(lesdMaskSize, isOdd), maxMaskSize);
        }

        internal static void TransformValues(double[,] matrix, ItemPredicate<double, double> action)
        {
            for (int x = 0; x < matrix.GetLength(0); x++)
            {
                for (int y = 0; y < matrix.GetLength(1); y++)
                {
                    // Replaces each element with the delegate's result, in place.
                    matrix[x, y] = action(matrix[x, y]);
                }
            }
        }

        internal static void ForEachElement<T>(T[,] matrix, Action<T> action)
        {
            for (int x = 0; x < matrix.GetLength(0); x++)
            {
                for (int y = 0; y < matrix.GetLength(1); y++)
                {
                    // Visits elements row by row, with the first index as the outer loop.
                    action(matrix[x, y]);
                }
            }
        }

        #endregion
    }
}
