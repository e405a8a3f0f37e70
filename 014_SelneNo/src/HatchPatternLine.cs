/*
 * Holds one hatch pattern line: a scale, a base point, an offset point, a dash count and the list
 * of dash lengths. ReadDefinition fills these from CAD header values read in a fixed order, and
 * SetFlags and SetWeights keep the count and the list in step.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class HatchPatternLine : ITransformParams
{
    private List<double> dashLengths;

    private CadPoint2D basePoint;

    private CadPoint2D offset;

    public HatchPatternLine() : base()
		{
			this.ctuf = new CadDoubleProperty();
			this.basePoint = new CadPoint2D();
			this.offset = new CadPoint2D();
			this.ctud = new CadShortEntry();
			this.dashLengths = new List<double>();
		}

    public short GetFlags()
		{
			return this.ctud.GetValue52();
		}

		/// <summary>
		/// Setting Capacity below the list's current Count, a negative value included, throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void SetFlags(short value)
		{
			this.ctud.SetValue(value);
			this.dashLengths.Capacity = (int)value;
		}

		public List<double> GetWeights()
		{
			return this.dashLengths;
		}

		/// <summary>
		/// Replaces the list object itself rather than its contents, then sets the count from it,
		/// so a list of 3 lengths sets the count to 3.
		/// </summary>
		public void SetWeights(List<double> value)
		{
			this.dashLengths = value;
			this.SetFlags((short)this.dashLengths.Count);
		}

		public double GetScale()
		{
			return (double)this.ctuf.GetValue52();
		}

		public void SetScale(double value)
		{
			this.ctuf.SetValue(value);
		}

		public CadPoint2D GetFilter()
		{
			return this.basePoint;
		}

		public void SetFilter(CadPoint2D value)
		{
			this.basePoint = value;
		}

		public CadPoint2D GetFallback()
		{
			return this.offset;
		}

		public void SetFallback(CadPoint2D value)
		{
			this.offset = value;
		}

		/// <summary>
		/// Checks the value the caller already read, then reads exactly one more value per step,
		/// whether or not the last step matched. It assigns only when the attribute is the expected
		/// one, and it returns the last value read so the caller can carry on from it.
		/// </summary>
		internal CadEntityValue ReadDefinition(CadEntityValue value, IPageContainer reader)
		{
			double baseX = double.NaN;
			double baseY = double.NaN;
			double offsetX = double.NaN;
			double offsetY = double.NaN;
			if (value.GetEntityAttribute() == CadEntityAttribute.Cad053)
			{
				this.ctuf.SetValue(value.AsDouble());
			}
			value = reader.GetHeader();
			if (value.GetEntityAttribute() == CadEntityAttribute.Cad043)
			{
				baseX = value.AsDouble();
			}
			value = reader.GetHeader();
			if (value.GetEntityAttribute() == CadEntityAttribute.Cad044)
			{
				baseY = value.AsDouble();
				// A point is set only when its Y attribute matches, so a missing X attribute
				// leaves NaN in X.
				this.basePoint.SetX(baseX);
				this.basePoint.SetY(baseY);
			}
			value = reader.GetHeader();
			if (value.GetEntityAttribute() == CadEntityAttribute.Cad045)
			{
				offsetX = value.AsDouble();
			}
			value = reader.GetHeader();
			if (value.GetEntityAttribute() == CadEntityAttribute.Cad046)
			{
				offsetY = value.AsDouble();
				this.offset.SetX(offsetX);
				this.offset.SetY(offsetY);
			}
			value = reader.GetHeader();
			if (value.GetEntityAttribute() == CadEntityAttribute.Cad079)
			{
				// The count is stored directly rather than through SetFlags, so capacity is not
				// adjusted, and lengths are appended to whatever the list already holds. For a
				// count of 2, two more values are read, and one with another attribute is skipped
				// with no replacement read.
				this.ctud.SetValue(value.AsShort());
				for (int i = 0; i < (int)this.ctud.GetValue52(); i++)
				{
					value = reader.GetHeader();
					if (value.GetEntityAttribute() == CadEntityAttribute.Cad049)
					{
						this.dashLengths.Add(value.AsDouble());
					}
				}
			}
			return value;
		}
    }
