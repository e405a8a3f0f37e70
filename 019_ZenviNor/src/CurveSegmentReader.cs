/// <summary>
/// Reads a curve segment from an operand stack. It pops six coordinates, turns each into a double,
/// and passes them as three Vector3D2 points to cqrf on the reader's current context. A null reader
/// does nothing. Fewer than six items throws, and so does any operand that is neither NumericValue2
/// nor DoubleValue.
/// </summary>
internal sealed class CurveSegmentReader : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader != null)
		{
			// The count is checked before any pop, so a short stack throws with nothing removed.
			if (reader.GetItemCount() < 6)
			{
				throw new System.Exception(ResourceStrings2.GetString(-923438072));
			}
			// Pops come in reverse order: for operands pushed as x1 y1 x2 y2 x3 y3, y3 comes off
			// first and x1 last. All six are removed before any type check, so a failed conversion
			// leaves them already taken off the stack.
			TypedValue y3 = reader.PopItem();
			TypedValue x3 = reader.PopItem();
			TypedValue y2 = reader.PopItem();
			TypedValue x2 = reader.PopItem();
			TypedValue y1 = reader.PopItem();
			TypedValue x1 = reader.PopItem();
			double xo;
			// NumericValue2 supplies its number through GetValue and DoubleValue through
			// Magnitude; the same pattern repeats for the other five operands.
			if (x1 is NumericValue2)
			{
				NumericValue2 numeric = (NumericValue2)x1;
				xo = numeric.GetValue();
			}
			else
			{
				if (!(x1 is DoubleValue))
				{
					throw new System.Exception(ResourceStrings2.GetString(-923438072));
				}
				DoubleValue real = (DoubleValue)x1;
				xo = real.Magnitude();
			}
			double yo;
			if (y1 is NumericValue2)
			{
				NumericValue2 numeric2 = (NumericValue2)y1;
				yo = numeric2.GetValue();
			}
			else
			{
				if (!(y1 is DoubleValue))
				{
					throw new System.Exception(ResourceStrings2.GetString(-923438072));
				}
				DoubleValue real2 = (DoubleValue)y1;
				yo = real2.Magnitude();
			}
			double xo2;
			if (x2 is NumericValue2)
			{
				NumericValue2 numeric3 = (NumericValue2)x2;
				xo2 = numeric3.GetValue();
			}
			else
			{
				if (!(x2 is DoubleValue))
				{
					throw new System.Exception(ResourceStrings2.GetString(-923438072));
				}
				DoubleValue real3 = (DoubleValue)x2;
				xo2 = real3.Magnitude();
			}
			double yo2;
			if (y2 is NumericValue2)
			{
				NumericValue2 numeric4 = (NumericValue2)y2;
				yo2 = numeric4.GetValue();
			}
			else
			{
				if (!(y2 is DoubleValue))
				{
					throw new System.Exception(ResourceStrings2.GetString(-923438072));
				}
				DoubleValue real4 = (DoubleValue)y2;
				yo2 = real4.Magnitude();
			}
			double xo3;
			if (x3 is NumericValue2)
			{
				NumericValue2 numeric5 = (NumericValue2)x3;
				xo3 = numeric5.GetValue();
			}
			else
			{
				if (!(x3 is DoubleValue))
				{
					throw new System.Exception(ResourceStrings2.GetString(-923438072));
				}
				DoubleValue real5 = (DoubleValue)x3;
				xo3 = real5.Magnitude();
			}
			double yo3;
			if (y3 is NumericValue2)
			{
				NumericValue2 numeric6 = (NumericValue2)y3;
				yo3 = numeric6.GetValue();
			}
			else
			{
				if (!(y3 is DoubleValue))
				{
					throw new System.Exception(ResourceStrings2.GetString(-923438072));
				}
				DoubleValue real6 = (DoubleValue)y3;
				yo3 = real6.Magnitude();
			}
			reader.GetCurrentContext().cqrf(new Vector3D2(xo, yo), new Vector3D2(xo2, yo2), new Vector3D2(xo3, yo3));
		}
	}
}
