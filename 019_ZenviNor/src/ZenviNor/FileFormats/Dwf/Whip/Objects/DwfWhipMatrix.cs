/*
 * Holds a 4x4 transform as a row-major grid of doubles, built either as identity or from text
 * whose values are separated by ")(". Any parse failure falls back to identity. Points are mapped
 * using only the X and Y scale on the diagonal and the translation in row 3; the other elements
 * are stored but not read here.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Globalization;

    /// <summary>
    /// The Matrix struct wraps the Whip TransformMatrix 4x4 basic matrix.
    /// </summary>
    public class DwfWhipMatrix
    {
        public DwfWhipMatrix()
        {
            Elements = new double[4,4];
            SetIdentity();
        }
        
        public DwfWhipMatrix(string presentation)
        {
            Elements = new double[4,4];
            try
            {
                // Each piece must be a bare number, so input written as "(1)(0)" keeps '(' on the
                // first piece, throws, and falls back to identity; null input ends there too.
                string[] presentArray = presentation.Split(new[] { ")(" }, System.StringSplitOptions.None);
                var parsed = new double[presentArray.Length];
                for (int i = 0; i < presentArray.Length; i++)
                {
                    parsed[i] = System.Convert.ToDouble(presentArray[i], CultureInfo.InvariantCulture);
                }
                var m = 0;
                var n = 0;
                foreach (var val in parsed)
                {
                    Elements[m, n] = val;
                    // Values fill row-major, wrapping to the next row after column 3. A 17th value
                    // indexes row 4, throws, and resets the grid to identity, while fewer than 16
                    // values leave the remaining elements at 0.
                    if (n >= 3)
                    {
                        n = 0;
                        m++;
                    }
                    else
                    {
                        n++;
                    }
                }
            }
            catch
            {
                SetIdentity();
            }
        }

        public double[,] Elements { get; protected set; }

        public void SetIdentity()
        {
            //3D
            Elements[0, 0] = 1;
            Elements[1, 1] = 1;
            Elements[2, 2] = 1;
            Elements[3, 3] = 1;
            Elements[0, 1] = 0;
            Elements[0, 2] = 0;
            Elements[0, 3] = 0;
            Elements[1, 0] = 0;
            Elements[1, 2] = 0;
            Elements[1, 3] = 0;
            Elements[2, 0] = 0;
            Elements[2, 1] = 0;
            Elements[2, 3] = 0;
            Elements[3, 0] = 0;
            Elements[3, 1] = 0;
            Elements[3, 2] = 0;
        }

        public double TransformValue(double value)
        {
            return value * Elements[0, 0];
        }

        public DwfWhipLogicalPoint TransformLogicalPoint(DwfWhipLogicalPoint point)
        {
            // Example: with Elements[0,0]=2 and Elements[3,0]=10, X=5 maps to 20.
            double xx = point.X * Elements[0, 0] + Elements[3, 0];
            double yy = point.Y * Elements[1, 1] + Elements[3, 1];
            return new DwfWhipLogicalPoint(xx, yy);
        }
    }
}
