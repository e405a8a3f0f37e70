/*
 * Reads a brush-parameter record from the state's header and hands it to the parent on top of the
 * state's stack. ReadEntity reads a shape-type flag byte, a fill rule byte and a point count, and
 * sizes the arrays through Initialize. It then reads 3 × count X values and, only when their flag
 * bits are set, Y values, control values, a min and a max. Initialize sets the shared dataLength
 * field that bounds the control-value read, so it must run first.
 */
using System;

internal sealed class GeometryLoader : CodecBase4
{
	public GeometryLoader()
	{
	}

	internal byte GetUvFlag()
	{
		return 2;
	}

	internal int GetDataLength()
	{
		return this.dataLength;
	}

	private void SetDataLength(int value)
	{
		this.dataLength = value;
	}

	internal override StyledElement CreateEntity()
	{
		return new BrushParameters();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		bool result;
		if (state == null)
		{
			throw new Exception("qlz can not be null");
		}
		BrushParameters parameters = element as BrushParameters;
		bool flag = parameters == null;
		if (flag)
		{
			result = false;
		}
		else
		{
			bool flag2 = state.GetHeader() == null;
			if (flag2)
			{
				result = false;
			}
			else
			{
				try
				{
					parameters.SetShapeType(state.GetHeader().ReadBytes(1)[0]);
					parameters.SetFillRule(state.GetHeader().ReadBytes(1)[0]);
					parameters.SetPointCount(state.GetHeader().ReadInt32());
					// IsInRange checks the count against 16777216 before any array is sized from
					// it, and a failed check rejects the record.
					bool flag3 = !this.IsInRange(parameters.GetPointCount(), 16777216);
					bool flag4 = flag3;
					if (flag4)
					{
						return false;
					}
					// Null arrays make Initialize allocate zeroed arrays without copying or adding
					// presence bits. For fill rule 2 and 5 points that gives 15 X, 5 Y and 8
					// control slots.
					this.Initialize(parameters.GetFillRule(), parameters.GetPointCount(), null, null, null, 0f, 1f, parameters);
					for (int i = 0; i < 3 * parameters.GetPointCount(); i++)
					{
						parameters.GetXCoordinates()[i] = state.GetHeader().ReadSingle();
					}
					bool flag5 = (parameters.GetShapeType() & parameters.GetKind5()) != 0;
					if (flag5)
					{
						for (int i = 0; i < parameters.GetPointCount(); i++)
						{
							parameters.GetYCoordinates()[i] = state.GetHeader().ReadSingle();
						}
					}
					bool flag6 = (parameters.GetShapeType() & this.GetUvFlag()) != 0;
					if (flag6)
					{
						for (int i = 0; i < this.GetDataLength(); i++)
						{
							parameters.GetControlValues()[i] = state.GetHeader().ReadSingle();
						}
					}
					// An absent min defaults to 0 and an absent max defaults to 1.
					bool flag7 = (parameters.GetShapeType() & this.minValueFlag) != 0;
					if (flag7)
					{
						parameters.SetMinValue(state.GetHeader().ReadSingle());
					}
					else
					{
						parameters.SetMinValue(0f);
					}
					bool flag8 = (parameters.GetShapeType() & this.maxValueFlag) != 0;
					if (flag8)
					{
						parameters.SetMaxValue(state.GetHeader().ReadSingle());
					}
					else
					{
						parameters.SetMaxValue(1f);
					}
				}
				catch (Exception)
				{
					// Any exception during reading makes the method return false, and fields set
					// before the exception stay on parameters.
					return false;
				}
				result = true;
			}
		}
		return result;
	}

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		bool flag = state == null;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			BrushParameters parameters = element as BrushParameters;
			bool flag2 = parameters == null;
			if (flag2)
			{
				result = false;
			}
			else
			{
				// With an empty stack the parameters get no parent but still reach the base
				// processing.
				bool flag3 = state.GetStack().Count > 0;
				if (flag3)
				{
					state.GetStack().Peek().GetChildren().Add(parameters);
				}
				result = base.ProcessEntity(state, parameters);
			}
		}
		return result;
	}

	private void Initialize(int fillRule, int pointCount, float[] xCoordinates, float[] yCoordinates, float[] controlValues, float minValue, float maxValue, BrushParameters parameters)
	{
		parameters.SetFillRule((byte)fillRule);
		parameters.SetPointCount(pointCount);
		// The control-value count is fill rule + point count + 1, e.g. 2 + 5 + 1 = 8.
		this.SetDataLength((int)(parameters.GetFillRule() + parameters.GetPointCount() + 1));
		parameters.SetXCoordinates(null);
		parameters.SetYCoordinates(null);
		parameters.SetControlValues(null);
		parameters.SetXCoordinates(new float[3 * parameters.GetPointCount()]);
		parameters.SetYCoordinates(new float[parameters.GetPointCount()]);
		parameters.SetControlValues(new float[this.GetDataLength()]);
		parameters.SetMinValue(minValue);
		// The threshold is the smallest positive float, so any nonzero min sets bit 4, and below,
		// any max other than 1 sets bit 8.
		bool flag = Math.Abs((double)parameters.GetMinValue()) > 1.401298E-45f;
		if (flag)
		{
			parameters.SetShapeType((byte)((int)parameters.GetShapeType() | (int)this.minValueFlag));
		}
		parameters.SetMaxValue(maxValue);
		bool flag2 = (double)Math.Abs(parameters.GetMaxValue() - 1f) > 1.401298E-45f;
		if (flag2)
		{
			parameters.SetShapeType((byte)((int)parameters.GetShapeType() | (int)this.maxValueFlag));
		}
		// Copying caller arrays also sets the Y and control-value presence bits. X values need no
		// bit because ReadEntity always reads them.
		bool flag3 = xCoordinates != null;
		if (flag3)
		{
			long num = (long)(parameters.GetPointCount() * 3);
			Array.Copy(xCoordinates, parameters.GetXCoordinates(), num);
		}
		bool flag4 = yCoordinates != null;
		if (flag4)
		{
			long num2 = (long)parameters.GetPointCount();
			Array.Copy(yCoordinates, parameters.GetYCoordinates(), num2);
			parameters.SetShapeType((byte)((int)parameters.GetShapeType() | (int)parameters.GetKind5()));
		}
		bool flag5 = controlValues != null;
		if (flag5)
		{
			long num3 = (long)this.GetDataLength();
			Array.Copy(controlValues, parameters.GetControlValues(), num3);
			parameters.SetShapeType((byte)((int)parameters.GetShapeType() | (int)this.GetUvFlag()));
		}
	}

	private int dataLength;

	private byte minValueFlag = 4;

	private byte maxValueFlag = 8;
}
