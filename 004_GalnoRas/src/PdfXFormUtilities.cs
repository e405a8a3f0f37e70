/*
 * Static helpers that walk the content operators and resources of a PDF form XObject.
 * FindFirstImage, GetAccumulatedMatrix and GetInnermostForm scan Contents for Do operators and,
 * when a name resolves through FindForm, recurse into that nested form. FindImage and FindForm
 * turn any lookup exception into null, which lets those scans treat an unresolved name as no
 * match. The geometry helpers derive a rotation angle and a scaled size from a matrix, and
 * ToPngBytes writes an image into a byte array.
 */
using System;
using System.Linq;
using DraneZo;
using DraneZo.LogicalStructure;
using DraneZo.Operators;
using DraneZo.Text;
using Matrix = DraneZo.Matrix;

internal static class PdfXFormUtilities
{
	/// <summary>
	/// Depth-first in operator order: a Do that names an image returns a resolver for it at once; a
	/// Do that names a form searches that form, and if nothing is found there the scan of this form
	/// goes on. A null form or null Contents gives null.
	/// </summary>
	public static ImageOperatorResolver FindFirstImage(DraneZo.XForm xForm)
	{
		ImageOperatorResolver result;
		if (xForm != null && xForm.Contents != null)
		{
			foreach (Operator contentOperator in xForm.Contents)
			{
				Do @do = contentOperator as Do;
				if (@do != null)
				{
					if (PdfXFormUtilities.FindImage(xForm.Resources.Images, @do.Name) != null)
					{
						ImageOperatorResolver resolver = new ImageOperatorResolver(xForm.Resources.Images, xForm.Contents, @do);
						result = resolver;
						return result;
					}
					if (PdfXFormUtilities.FindForm(xForm.Resources.Forms, @do.Name) != null)
					{
						ImageOperatorResolver nestedResolver = PdfXFormUtilities.FindFirstImage(xForm.Resources.Forms[@do.Name]);
						if (nestedResolver != null)
						{
							result = nestedResolver;
							return result;
						}
					}
				}
			}
		}
		result = null;
		return result;
	}

	public static byte[] ToPngBytes(XImage image)
	{
		byte[] result;
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		{
			// Only images with transparency ask for the PNG format explicitly; the others use the
			// Save overload without a format argument.
			if (image.ContainsTransparency)
			{
				image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
			}
			else
			{
				image.Save(memoryStream);
			}
			byte[] array = memoryStream.ToArray();
			result = array;
		}
		return result;
	}

	public static Matrix GetAccumulatedMatrix(DraneZo.XForm xForm, Matrix baseMatrix)
	{
		// A null base matrix is replaced by a newly constructed Matrix.
		Matrix matrix = (baseMatrix != null) ? baseMatrix : new Matrix();
		if (xForm.Matrix != null)
		{
			matrix = xForm.Matrix.Multiply(matrix);
		}
		if (xForm.Contents != null)
		{
			// matrix2 gathers the cm operators seen so far, but it is only used when a later Do
			// leads into a nested form; with no such Do, the result is matrix without those
			// operators.
			Matrix matrix2 = matrix;
			foreach (Operator contentOperator in xForm.Contents)
			{
				ConcatenateMatrix concatenateMatrix = contentOperator as ConcatenateMatrix;
				if (concatenateMatrix != null)
				{
					matrix2 = concatenateMatrix.Matrix.Multiply(matrix2);
				}
				else
				{
					Do da = contentOperator as Do;
					if (da != null)
					{
						DraneZo.XForm xForm2 = PdfXFormUtilities.FindForm(xForm.Resources.Forms, da.Name);
						if (xForm2 != null)
						{
							// Recursion stops at the first Do that resolves to a form, so the
							// operators after it in this form are not visited.
							return PdfXFormUtilities.GetAccumulatedMatrix(xForm2, matrix2);
						}
					}
				}
			}
		}
		return matrix;
	}

	public static double GetRotationAngle(Matrix matrix)
	{
		if (matrix != null)
		{
			// Negates the ToDegrees conversion of atan2(B, A); for example A=0, B=1 gives atan2 of
			// pi/2 before conversion. A null matrix gives 0.
			return -MathHelpers2.ToDegrees(Math.Atan2(matrix.B, matrix.A));
		}
		return 0.0;
	}

	public static DoublePoint GetScaledSize(Rectangle rectangle, Matrix matrix)
	{
		// A zero or negative width or height returns (0, 0) before any division by the rotated
		// size.
		if (rectangle.Width <= 0.0 || rectangle.Height <= 0.0)
		{
			return new DoublePoint(0.0, 0.0);
		}
		Rectangle rectangle2 = matrix.Transform(rectangle);
		DoublePoint size = GeometryHelper.GetRotatedSize(rectangle.Width, rectangle.Height, PdfXFormUtilities.GetRotationAngle(matrix));
		double value = rectangle.Width * rectangle2.Width / size.GetY();
		double height = rectangle.Height * rectangle2.Height / size.GetX();
		return new DoublePoint(value, height);
	}

	public static DraneZo.XForm GetInnermostForm(DraneZo.XForm xForm)
	{
		if (xForm.Contents != null)
		{
			foreach (Operator contentOperator in xForm.Contents)
			{
				Do @do = contentOperator as Do;
				if (@do != null)
				{
					DraneZo.XForm xForm2 = PdfXFormUtilities.FindForm(xForm.Resources.Forms, @do.Name);
					if (xForm2 != null)
					{
						return PdfXFormUtilities.GetInnermostForm(xForm2);
					}
				}
			}
		}
		return xForm;
	}

	public static bool HasContents(DraneZo.XForm xForm)
	{
		return xForm.Contents.Count > 0;
	}

	public static XImage FindImage(XImageCollection images, string name)
	{
		XImage result;
		// Any exception from the indexer gives null, so callers test the result instead of
		// catching.
		try
		{
			result = images[name];
		}
		catch
		{
			result = null;
		}
		return result;
	}

	public static DraneZo.XForm FindForm(XFormCollection collection, string name)
	{
		DraneZo.XForm result;
		try
		{
			result = collection[name];
		}
		catch
		{
			result = null;
		}
		return result;
	}
}
