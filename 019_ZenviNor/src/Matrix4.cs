/*
 * A 4x4 double matrix indexed [row, column]. It builds rotation, projection, frame and perspective
 * transforms, combines them by multiplication and addition, and applies them to 4-element column
 * vectors through Transform, so in left * right the right matrix acts first. Factory methods start
 * from the identity made by the parameterless constructor and overwrite only the entries they
 * need. Inverse runs DecomposeLu on a clone and then calls SolveLu once per unit vector, passing
 * both the same decomposed array and permutation. Determinant does its own elimination on a copy,
 * apart from that pair.
 */
using System;
using System.Linq;
using System.Text;
internal class Matrix4 : ICloneable
{
	/// <summary>
	/// Stored row-major. GetElements hands out this very array and SetElements adopts the caller's
	/// array, so writes through either are seen by both the matrix and the caller.
	/// </summary>
	private double[,] elements = new double[4, 4];

	public Matrix4()
	{
		SetIdentity();
	}

	/// <summary>
	/// Fills the upper-left block from a flat array. With 9 values and pickColumnas false it reads
	/// three rows of three, and with 12 values three rows of four (stride 4). With 16 values and
	/// pickColumnas true it reads four groups of four and writes each group as a column. Entries
	/// not read keep their identity values, and [3,3] is set to 1 afterwards even when values
	/// supplied it.
	/// </summary>
	public Matrix4(double[] values, bool pickColumnas)
	{
		int extraColumn = ((values.Length == 12) ? 1 : 0);
		int fullSize = (pickColumnas ? 1 : 0);
		for (int i = 0; i < 3 + fullSize; i++)
		{
			for (int j = 0; j < 3 + extraColumn + fullSize; j++)
			{
				if (pickColumnas)
				{
					elements[j, i] = values[i * (3 + extraColumn + fullSize) + j];
				}
				else
				{
					elements[i, j] = values[i * (3 + extraColumn + fullSize) + j];
				}
			}
		}
		elements[3, 3] = 1.0;
	}

	public double[,] GetElements()
	{
		return elements;
	}

	public void SetElements(double[,] values)
	{
		elements = values;
	}

	/// <summary>
	/// Copies entry by entry into a fresh matrix, so later changes to either matrix do not reach
	/// the other.
	/// </summary>
	public static Matrix4 CopyOf(Matrix4 source)
	{
		Matrix4 obj = new Matrix4();
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				obj.GetElements()[i, j] = source.GetElements()[i, j];
			}
		}
		return obj;
	}

	/// <summary>
	/// Puts the three values on the diagonal, scaling each axis. Translation(1, -1, 1), used by
	/// LookAt, negates Y.
	/// </summary>
	public static Matrix4 Translation(double d11, double d22, double d33)
	{
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = d11;
		obj.elements[1, 1] = d22;
		obj.elements[2, 2] = d33;
		return obj;
	}

	/// <summary>
	/// The three points become the first three columns, so Transform maps (1,0,0,0) to first, and
	/// so on for the other two. The fourth row and column stay identity.
	/// </summary>
	public static Matrix4 FromColumns(ZenviNor.Primitives.Point3D first, ZenviNor.Primitives.Point3D second, ZenviNor.Primitives.Point3D third)
	{
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = first.X;
		obj.elements[1, 0] = first.Y;
		obj.elements[2, 0] = first.Z;
		obj.elements[0, 1] = second.X;
		obj.elements[1, 1] = second.Y;
		obj.elements[2, 1] = second.Z;
		obj.elements[0, 2] = third.X;
		obj.elements[1, 2] = third.Y;
		obj.elements[2, 2] = third.Z;
		return obj;
	}

	/// <summary>
	/// The angle is in degrees. Example: 90 gives cos about 0 and sin 1, so (0,1,0) maps to about
	/// (0,0,1).
	/// </summary>
	public static Matrix4 RotationX(double angle)
	{
		angle = angle * Math.PI / 180.0;
		double sin = Math.Sin(angle);
		double cos = Math.Cos(angle);
		Matrix4 obj = new Matrix4();
		obj.elements[1, 1] = cos;
		obj.elements[1, 2] = 0.0 - sin;
		obj.elements[2, 1] = sin;
		obj.elements[2, 2] = cos;
		return obj;
	}

	public static Matrix4 RotationY(double angle)
	{
		angle = angle * Math.PI / 180.0;
		double sin = Math.Sin(angle);
		double cos = Math.Cos(angle);
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = cos;
		obj.elements[0, 2] = sin;
		obj.elements[2, 0] = 0.0 - sin;
		obj.elements[2, 2] = cos;
		return obj;
	}

	public static Matrix4 RotationZ(double angle)
	{
		angle = angle * Math.PI / 180.0;
		double sin = Math.Sin(angle);
		double cos = Math.Cos(angle);
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = cos;
		obj.elements[0, 1] = 0.0 - sin;
		obj.elements[1, 0] = sin;
		obj.elements[1, 1] = cos;
		return obj;
	}

	/// <summary>
	/// Same entries as RotationZ with sin negated, which equals RotationZ of the opposite angle and
	/// is its transpose.
	/// </summary>
	public static Matrix4 RotationZTransposed(double angle)
	{
		angle = angle * Math.PI / 180.0;
		double sin = Math.Sin(angle);
		double cos = Math.Cos(angle);
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = cos;
		obj.elements[0, 1] = sin;
		obj.elements[1, 0] = 0.0 - sin;
		obj.elements[1, 1] = cos;
		return obj;
	}

	/// <summary>
	/// Builds c*I + [v]x + v*vT/(1 + c), where v = from x to and c = from . to; for unit inputs
	/// this rotates from onto to. Example: from X to Y gives v=(0,0,1), c=0 and factor 1, so row 0
	/// is (0,-1,0) and (1,0,0) maps to (0,1,0). At c = -1 the factor is 1/0. The row-major 12-value
	/// form leaves the fourth column zero and [3,3] at 1.
	/// </summary>
	public static Matrix4 RotationBetween(ZenviNor.Primitives.Point3D from, ZenviNor.Primitives.Point3D to)
	{
		ZenviNor.Primitives.Point3D point = ZenviNor.Primitives.Point3D.CrossProduct(from, to);
		double dot = ZenviNor.Primitives.Point3D.DotProduct(from, to);
		double factor = 1.0 / (1.0 + dot);
		return new Matrix4(new double[12]
		{
			point.X * point.X * factor + dot,
			point.Y * point.X * factor - point.Z,
			point.Z * point.X * factor + point.Y,
			0.0,
			point.X * point.Y * factor + point.Z,
			point.Y * point.Y * factor + dot,
			point.Z * point.Y * factor - point.X,
			0.0,
			point.X * point.Z * factor - point.Y,
			point.Y * point.Z * factor + point.X,
			point.Z * point.Z * factor + dot,
			0.0
		}, pickColumnas: false);
	}

	/// <summary>
	/// Zeroes [1,1] and [2,2] and sets [1,2] to -1, so Transform maps (x,y,z) to (x,-z,0).
	/// </summary>
	public static Matrix4 FlipYZ()
	{
		Matrix4 obj = new Matrix4();
		obj.elements[1, 1] = 0.0;
		obj.elements[2, 2] = 0.0;
		obj.elements[1, 2] = -1.0;
		return obj;
	}

	/// <summary>
	/// Clearing [2,2] maps (x,y,z) to (x,y,0).
	/// </summary>
	public static Matrix4 ProjectXY()
	{
		Matrix4 obj = new Matrix4();
		obj.elements[2, 2] = 0.0;
		return obj;
	}

	/// <summary>
	/// Zeroes [0,0] and [2,2] and sets [0,2] to -1, so (x,y,z) becomes (-z,y,0).
	/// </summary>
	public static Matrix4 FlipXZ()
	{
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = 0.0;
		obj.elements[2, 2] = 0.0;
		obj.elements[0, 2] = -1.0;
		return obj;
	}

	/// <summary>
	/// Compares all 16 entries with exact double equality, so values that differ only by rounding
	/// are unequal. A null or non-Matrix4 argument gives false.
	/// </summary>
	public override bool Equals(object other)
	{
		Matrix4 matrix = other as Matrix4;
		if (matrix == null)
		{
			return false;
		}
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				if (matrix.elements[i, j] != elements[i, j])
				{
					return false;
				}
			}
		}
		return true;
	}

	public static Matrix4 operator *(Matrix4 matrix, double factor)
	{
		Matrix4 obj = new Matrix4();
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				obj.elements[i, j] = matrix.elements[i, j] * factor;
			}
		}
		return obj;
	}

	public static Matrix4 operator +(Matrix4 left, Matrix4 right)
	{
		Matrix4 obj = new Matrix4();
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				obj.elements[i, j] = left.elements[i, j] + right.elements[i, j];
			}
		}
		return obj;
	}

	/// <summary>
	/// fov goes straight to Math.Tan, so it is in radians, unlike the degree-based rotation
	/// factories. The bottom row is (0, 0, -1/videoAspectRatio, 1), so the w that Transform
	/// produces depends on z and keeps the identity's 1.
	/// </summary>
	public static Matrix4 Perspective(double fov, double aspect, double zn, double zf, double videoAspectRatio)
	{
		Matrix4 obj = new Matrix4();
		obj.elements[0, 0] = 1.0 / Math.Tan(fov / 2.0) / aspect;
		obj.elements[0, 1] = 0.0;
		obj.elements[0, 2] = 0.0;
		obj.elements[0, 3] = 0.0;
		obj.elements[1, 0] = 0.0;
		obj.elements[1, 1] = 1.0 / Math.Tan(fov / 2.0);
		obj.elements[1, 2] = 0.0;
		obj.elements[1, 3] = 0.0;
		obj.elements[2, 0] = 0.0;
		obj.elements[2, 1] = 0.0;
		obj.elements[2, 2] = (zn + zf) / (zn - zf);
		obj.elements[2, 3] = 2.0 * zn * zf / (zn - zf);
		obj.elements[3, 0] = 0.0;
		obj.elements[3, 1] = 0.0;
		obj.elements[3, 2] = -1.0 / videoAspectRatio;
		obj.elements[3, 3] = 1.0;
		return obj;
	}

	public static Matrix4 Transpose(Matrix4 matrix)
	{
		Matrix4 obj = new Matrix4();
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				obj.elements[i, j] = matrix.elements[j, i];
			}
		}
		return obj;
	}

	/// <summary>
	/// Angles are in degrees. Row 0 is (cos i, 0, sin i) and row 1 is (sin b sin i, cos b, -sin b
	/// cos i). Row 2 is entirely zero once [2,2] is cleared, so the z that Transform produces is
	/// always 0.
	/// </summary>
	public static Matrix4 FromAngles(double bearing, double inclination)
	{
		Matrix4 obj = new Matrix4();
		double sinBearing = Math.Sin(bearing * Math.PI / 180.0);
		double cosBearing = Math.Cos(bearing * Math.PI / 180.0);
		double sinInclination = Math.Sin(inclination * Math.PI / 180.0);
		double cosInclination = Math.Cos(inclination * Math.PI / 180.0);
		obj.elements[0, 0] = cosInclination;
		obj.elements[0, 2] = sinInclination;
		obj.elements[1, 0] = sinBearing * sinInclination;
		obj.elements[1, 1] = cosBearing;
		obj.elements[1, 2] = (0.0 - sinBearing) * cosInclination;
		obj.elements[2, 2] = 0.0;
		return obj;
	}

	/// <summary>
	/// Writes x, y, z into the fourth column, so Transform of (px,py,pz,1) yields (px+x, py+y,
	/// pz+z, 1). With w 0 these values have no effect.
	/// </summary>
	public static Matrix4 Scaling(double x, double y, double z)
	{
		Matrix4 obj = new Matrix4();
		obj.elements[0, 3] = x;
		obj.elements[1, 3] = y;
		obj.elements[2, 3] = z;
		return obj;
	}

	/// <summary>
	/// Entry [row, column] is the dot product of left's row with right's column.
	/// </summary>
	public static Matrix4 operator *(Matrix4 left, Matrix4 right)
	{
		Matrix4 obj = new Matrix4();
		for (int row = 0; row < 4; row++)
		{
			for (int column = 0; column < 4; column++)
			{
				double sum = 0.0;
				for (int k = 0; k < 4; k++)
				{
					sum += left.elements[row, k] * right.elements[k, column];
				}
				obj.elements[row, column] = sum;
			}
		}
		return obj;
	}

	/// <summary>
	/// Computes M·v into a new array and needs at least four entries in v. The w component is not
	/// divided out.
	/// </summary>
	public double[] Transform(double[] v)
	{
		double[] array = new double[4];
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				array[i] += elements[i, j] * v[j];
			}
		}
		return array;
	}

	/// <summary>
	/// Chooses a helper axis to cross with direction. When X and Y are both below 0.015625 in size,
	/// direction is close to Z and crossing it with Z would give a near-zero side, so Y is used.
	/// The rows become side, negated up and negated direction. Direction itself is not normalized.
	/// </summary>
	public static Matrix4 LookAlong(ZenviNor.Primitives.Point3D direction)
	{
		ZenviNor.Primitives.Point3D side;
		ZenviNor.Primitives.Point3D y = new ZenviNor.Primitives.Point3D(0.0, 1.0, 0.0, 1.0);
		ZenviNor.Primitives.Point3D z = new ZenviNor.Primitives.Point3D(0.0, 0.0, 1.0, 1.0);
		Matrix4 obj = new Matrix4();
		if (Math.Abs(direction.X) < 0.015625 && Math.Abs(direction.Y) < 0.015625)
		{
			side = ZenviNor.Primitives.Point3D.CrossProduct(y, direction);
		}
		else
		{
			side = ZenviNor.Primitives.Point3D.CrossProduct(z, direction);
		}
		side = side.Normalize();
		ZenviNor.Primitives.Point3D up = ZenviNor.Primitives.Point3D.CrossProduct(direction, side).Normalize();
		obj.GetElements()[0, 0] = side.X;
		obj.GetElements()[0, 1] = side.Y;
		obj.GetElements()[0, 2] = side.Z;
		obj.GetElements()[1, 0] = 0.0 - up.X;
		obj.GetElements()[1, 1] = 0.0 - up.Y;
		obj.GetElements()[1, 2] = 0.0 - up.Z;
		obj.GetElements()[2, 0] = 0.0 - direction.X;
		obj.GetElements()[2, 1] = 0.0 - direction.Y;
		obj.GetElements()[2, 2] = 0.0 - direction.Z;
		obj.GetElements()[3, 0] = 0.0;
		obj.GetElements()[3, 1] = 0.0;
		obj.GetElements()[3, 2] = 0.0;
		return obj;
	}

	/// <summary>
	/// Rows 0 and 1 are side and negated up, and row 2 is cleared, so z is dropped. The final
	/// multiply by Translation(1,-1,1) negates column 1.
	/// </summary>
	public static Matrix4 LookAt(ZenviNor.Primitives.Point3D side, ZenviNor.Primitives.Point3D up)
	{
		Matrix4 obj = new Matrix4();
		obj.GetElements()[0, 0] = side.X;
		obj.GetElements()[0, 1] = side.Y;
		obj.GetElements()[0, 2] = side.Z;
		obj.GetElements()[1, 0] = 0.0 - up.X;
		obj.GetElements()[1, 1] = 0.0 - up.Y;
		obj.GetElements()[1, 2] = 0.0 - up.Z;
		obj.GetElements()[2, 0] = 0.0;
		obj.GetElements()[2, 1] = 0.0;
		obj.GetElements()[2, 2] = 0.0;
		obj.GetElements()[3, 0] = 0.0;
		obj.GetElements()[3, 1] = 0.0;
		obj.GetElements()[3, 2] = 0.0;
		return obj * Translation(1.0, -1.0, 1.0);
	}

	/// <summary>
	/// Uses the same helper-axis choice as LookAlong but stores the axes as columns: xAxis, yAxis,
	/// normal. For a unit normal the columns are orthonormal and Transform maps (0,0,1,0) to
	/// normal.
	/// </summary>
	public static Matrix4 FrameFromNormal(ZenviNor.Primitives.Point3D normal)
	{
		ZenviNor.Primitives.Point3D xAxis;
		ZenviNor.Primitives.Point3D y = new ZenviNor.Primitives.Point3D(0.0, 1.0, 0.0, 1.0);
		ZenviNor.Primitives.Point3D z = new ZenviNor.Primitives.Point3D(0.0, 0.0, 1.0, 1.0);
		Matrix4 obj = new Matrix4();
		if (Math.Abs(normal.X) < 0.015625 && Math.Abs(normal.Y) < 0.015625)
		{
			xAxis = ZenviNor.Primitives.Point3D.CrossProduct(y, normal);
		}
		else
		{
			xAxis = ZenviNor.Primitives.Point3D.CrossProduct(z, normal);
		}
		xAxis = xAxis.Normalize();
		ZenviNor.Primitives.Point3D yAxis = ZenviNor.Primitives.Point3D.CrossProduct(normal, xAxis).Normalize();
		obj.elements[0, 0] = xAxis.X;
		obj.elements[0, 1] = yAxis.X;
		obj.elements[0, 2] = normal.X;
		obj.elements[0, 3] = 0.0;
		obj.elements[1, 0] = xAxis.Y;
		obj.elements[1, 1] = yAxis.Y;
		obj.elements[1, 2] = normal.Y;
		obj.elements[1, 3] = 0.0;
		obj.elements[2, 0] = xAxis.Z;
		obj.elements[2, 1] = yAxis.Z;
		obj.elements[2, 2] = normal.Z;
		obj.elements[2, 3] = 0.0;
		obj.elements[3, 0] = 0.0;
		obj.elements[3, 1] = 0.0;
		obj.elements[3, 2] = 0.0;
		obj.elements[3, 3] = 1.0;
		return obj;
	}

	/// <summary>
	/// Decomposes a clone, leaving this matrix intact. It then solves A x = e for each unit vector
	/// e and stores each solution as a column of the result. A pivot below 1E-10 makes DecomposeLu
	/// throw InvalidOperationException, so a singular matrix raises instead of returning.
	/// </summary>
	public Matrix4 Inverse()
	{
		int size = 4;
		double[,] result = new double[size, size];
		Matrix4 copy = (Matrix4)Clone();
		int[] permutation = DecomposeLu(copy.elements);
		for (int column = 0; column < size; column++)
		{
			double[] unit = new double[size];
			unit[column] = 1.0;
			double[] solution = SolveLu(copy.elements, permutation, unit);
			for (int row = 0; row < solution.Length; row++)
			{
				result[row, column] = solution[row];
			}
		}
		Matrix4 obj = new Matrix4();
		obj.elements = result;
		return obj;
	}

	public object Clone()
	{
		Matrix4 obj = new Matrix4();
		// Array.Copy on the 4x4 array copies all 16 values row-major into the new matrix's own
		// storage.
		Array.Copy(elements, obj.elements, 16);
		return obj;
	}

	internal string FormatRows()
	{
		StringBuilder stringBuilder = new StringBuilder();
		// The per-row format string comes from ResourceStrings2 and receives the four entries of
		// each row.
		string format = ResourceStrings2.GetString(-923309089);
		for (int i = 0; i < 4; i++)
		{
			stringBuilder.AppendFormat(format, elements[i, 0], elements[i, 1], elements[i, 2], elements[i, 3]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Determinant uses elimination, swapping up the largest entry of each column; each swap flips
	/// the sign.
	/// </summary>
	public double Determinant()
	{
		double factor = 0.0;
		Matrix4 copy = new Matrix4();
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				copy.GetElements()[i, j] = GetElements()[i, j];
			}
		}
		double sign = 1.0;
		// Only three passes are needed, because after the third, row 3 has nothing below it to
		// eliminate.
		for (int k = 0; k < 3; k++)
		{
			int pivot = k;
			for (int l = k + 1; l < 4; l++)
			{
				if (Math.Abs(copy.GetElements()[l, k]) > Math.Abs(copy.GetElements()[pivot, k]))
				{
					pivot = l;
				}
			}
			if (pivot != k)
			{
				for (int m = 0; m < 4; m++)
				{
					double swap = copy.GetElements()[k, m];
					copy.GetElements()[k, m] = copy.GetElements()[pivot, m];
					copy.GetElements()[pivot, m] = swap;
				}
				sign = -sign;
			}
			// A zero pivot after the swap means every entry at or below it in this column is zero.
			// The column is skipped, and that zero on the diagonal makes the determinant 0.
			if (copy.GetElements()[k, k] == 0.0)
			{
				continue;
			}
			for (int l = k + 1; l < 4; l++)
			{
				factor = copy.GetElements()[l, k] / copy.GetElements()[k, k];
				for (int m = k; m < 4; m++)
				{
					copy.GetElements()[l, m] -= factor * copy.GetElements()[k, m];
				}
			}
		}
		// The determinant of the triangular result is its diagonal product times sign. Example:
		// identity with rows 0 and 1 exchanged needs one swap and has diagonal 1s, giving -1.
		factor = sign;
		for (int n = 0; n < 4; n++)
		{
			factor *= copy.GetElements()[n, n];
		}
		return factor;
	}

	protected void SetIdentity()
	{
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				if (i == j)
				{
					elements[i, j] = 1.0;
				}
				else
				{
					elements[i, j] = 0.0;
				}
			}
		}
	}

	/// <summary>
	/// Writes each row to the console, formatting every entry and appending a separator, both taken
	/// from ResourceStrings2.
	/// </summary>
	internal void PrintRows()
	{
		for (int i = 0; i < 4; i++)
		{
			string text = string.Empty;
			for (int j = 0; j < 4; j++)
			{
				string text2 = elements[i, j].ToString(ResourceStrings2.GetString(-923309144));
				string text3 = ResourceStrings2.GetString(-923309124);
				text = text + text2 + text3;
			}
			Console.WriteLine(text);
		}
	}

	/// <summary>
	/// Uses the packed result of DecomposeLu. Forward substitution runs through the lower triangle
	/// with an implied diagonal of 1, then back substitution runs through the upper triangle
	/// including its diagonal. n is the last index, 3 for a 4x4 array since sqrt(16) - 1 = 3.
	/// </summary>
	private static double[] SolveLu(double[,] matrix, int[] l, double[] b)
	{
		int n = (int)Math.Round(Math.Sqrt(matrix.Length)) - 1;
		double[] x = new double[n + 1];
		double[] y = new double[n + 1];
		double forwardSum = 0.0;
		double backSum = 0.0;
		double factor = 0.0;
		for (int i = 0; i <= n; i++)
		{
			forwardSum = 0.0;
			for (int j = 0; j <= i - 1; j++)
			{
				factor = ((i != j) ? matrix[i, j] : 1.0);
				forwardSum += factor * y[j];
			}
			// b[l[i]] applies the row swaps recorded during decomposition.
			y[i] = b[l[i]] - forwardSum;
		}
		for (int row = n; row >= 0; row--)
		{
			backSum = 0.0;
			for (int k = row + 1; k <= n; k++)
			{
				backSum += matrix[row, k] * x[k];
			}
			x[row] = (y[row] - backSum) / matrix[row, row];
		}
		return x;
	}

	/// <summary>
	/// Performs in-place LU with partial pivoting. For each column, the row with the largest
	/// absolute entry is swapped up in both the matrix and the permutation. Afterwards the strict
	/// lower part holds the multipliers and the rest holds U.
	/// </summary>
	private static int[] DecomposeLu(double[,] _matrix)
	{
		int n = (int)Math.Round(Math.Sqrt(_matrix.Length)) - 1;
		int[] permutation = new int[n + 1];
		double maxValue = 0.0;
		int pivotRow = 0;
		int swapFirst = 0;
		int swapSecond = 0;
		double valueFirst = 0.0;
		double valueSecond = 0.0;
		for (int i = 0; i <= n; i++)
		{
			permutation[i] = i;
		}
		for (int column = 0; column <= n; column++)
		{
			maxValue = 0.0;
			for (int row = column; row <= n; row++)
			{
				if (Math.Abs(_matrix[row, column]) > maxValue)
				{
					maxValue = Math.Abs(_matrix[row, column]);
					pivotRow = row;
				}
			}
			// When the whole remaining column is below 1E-10 in size, the matrix is treated as
			// singular and an exception is thrown.
			if (Math.Abs(maxValue) < 1E-10)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923309181));
			}
			swapFirst = permutation[column];
			swapSecond = permutation[pivotRow];
			permutation[column] = swapSecond;
			permutation[pivotRow] = swapFirst;
			for (int k = 0; k <= n; k++)
			{
				valueFirst = _matrix[column, k];
				valueSecond = _matrix[pivotRow, k];
				_matrix[column, k] = valueSecond;
				_matrix[pivotRow, k] = valueFirst;
			}
			for (int row = column + 1; row <= n; row++)
			{
				// Each multiplier is stored where it eliminates a value, then used to subtract the
				// pivot row from the rest of that row.
				_matrix[row, column] /= _matrix[column, column];
				for (int k = column + 1; k <= n; k++)
				{
					_matrix[row, k] -= _matrix[row, column] * _matrix[column, k];
				}
			}
		}
		return permutation;
	}
}
