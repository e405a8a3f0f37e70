/*
 * Stack operation that applies two numbers, x and y, to a transform. When a six-number array is on
 * top, it pops y and then x from below it, applies them to a matrix built from the array and
 * pushes the six resulting numbers back as an array. When a number is on top, that number is y, x
 * is popped next, x and y are applied to the current context's transform, and nothing is pushed.
 */
using System;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Cad.DataProcessing.DataTypes;
using ZenviNor.FileFormats.Cad.DataProcessing.MathConstructs;
using ZenviNor.FileFormats.Cad.DataProcessing.MathUtilities;

internal sealed class TransformArgumentHandler : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null || reader.GetCurrentContext() == null)
		{
			return;
		}
		if (reader.GetItemCount() < 1)
		{
			throw new Exception(ResourceStrings2.GetString(-923437130));
		}
		TypedValue[] items = null;
		bool fromContext;
		Transform2 transform;
		TypedValue top = reader.PopItem();
		double y = 0.0;
		// A non-number element or an array length other than six throws the same error as a
		// missing value.
		if (TypedValue.TryGetArray(top, out items))
		{
			fromContext = false;
			if (items.Length != 6)
			{
				throw new Exception(ResourceStrings2.GetString(-923437130));
			}
			double[] values = new double[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				if (!TypedValue.TryGetDouble(items[i], out values[i]))
				{
					throw new Exception(ResourceStrings2.GetString(-923437130));
				}
			}
			transform = ShapeExtensions2.ToMatrix(values);
		}
		else if (TypedValue.TryGetDouble(top, out y))
		{
			fromContext = true;
			// When the context has no transform, a new Transform2 receives the values and is not
			// stored in the context.
			transform = (reader.GetCurrentContext().GetTransform() == null) ? new Transform2() : reader.GetCurrentContext().GetTransform();
		}
		else
		{
			throw new Exception(ResourceStrings2.GetString(-923437130));
		}
		if (!fromContext && !TypedValue.TryGetDouble(reader.PopItem(), out y))
		{
			throw new Exception(ResourceStrings2.GetString(-923437130));
		}
		double x;
		if (!TypedValue.TryGetDouble(reader.PopItem(), out x))
		{
			throw new Exception(ResourceStrings2.GetString(-923437130));
		}
		transform.Apply(x, y);
		if (!fromContext)
		{
			double[] result = transform.GetElements();
			for (int j = 0; j < result.Length; j++)
			{
				items[j] = new DoubleValue(result[j]);
			}
			reader.PushItem(new ArrayValue(items));
		}
	}
}
