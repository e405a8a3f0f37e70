/*
 * Builds a fill's state from a ByteBlockRecordBase: path records are grouped into
 * VectorPathBuilder shapes, and the last initial-fill-rule record sets whether the fill starts
 * with all pixels. The version and the three flags are copied from the record, and the size is
 * passed to every shape.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal sealed class VectorFillState
{
	private bool fillStartsWithAllPixels;

	private List<VectorPathBuilder> shapes;

	private Color color;

	private int version;

	private bool isDisabled;

	private bool isNotLinked;

	private bool isInverted;

	public VectorFillState(ByteBlockRecordBase record, Size size)
	{
		Initialize(record, size);
	}

	public bool GetFillStartsWithAllPixels()
	{
		return fillStartsWithAllPixels;
	}

	public void SetFillStartsWithAllPixels(bool value)
	{
		fillStartsWithAllPixels = value;
	}

	public List<VectorPathBuilder> GetShapes()
	{
		return shapes;
	}

	private void SetShapes(List<VectorPathBuilder> value)
	{
		shapes = value;
	}

	public Color GetColor()
	{
		return color;
	}

	public void SetColor(Color value)
	{
		color = value;
	}

	public int GetVersion()
	{
		return version;
	}

	public void SetVersion(int value)
	{
		version = value;
	}

	public bool GetIsDisabled()
	{
		return isDisabled;
	}

	public void SetIsDisabled(bool value)
	{
		isDisabled = value;
	}

	public bool GetIsNotLinked()
	{
		return isNotLinked;
	}

	public void SetIsNotLinked(bool value)
	{
		isNotLinked = value;
	}

	public bool GetIsInverted()
	{
		return isInverted;
	}

	public void SetIsInverted(bool value)
	{
		isInverted = value;
	}

	private void Initialize(ByteBlockRecordBase record, Size size)
	{
		List<VectorPathBuilder> list = new List<VectorPathBuilder>();
		InitialFillRuleRecord initialFillRuleRecord = null;
		LengthRecord lengthRecord = null;
		List<BezierKnotRecord> knots = new List<BezierKnotRecord>();
		foreach (VectorPathRecord pathRecord in record.Paths)
		{
			if (pathRecord is LengthRecord)
			{
				// A length record closes the knots collected so far into a shape. Example: the
				// records L1, K, K, L2, K make the shapes (L1, two knots) and (L2, one knot).
				if (knots.Count > 0)
				{
					list.Add(new VectorPathBuilder(lengthRecord, knots, size));
					lengthRecord = null;
					knots.Clear();
				}
				// With no knots pending, a second length record simply replaces the first.
				lengthRecord = (LengthRecord)pathRecord;
			}
			else if (pathRecord is BezierKnotRecord)
			{
				knots.Add((BezierKnotRecord)pathRecord);
			}
			else if (pathRecord is InitialFillRuleRecord)
			{
				initialFillRuleRecord = (InitialFillRuleRecord)pathRecord;
			}
		}
		// Knots after the final length record form the last shape; knots that come before any
		// length record get a null length record.
		if (knots.Count > 0)
		{
			list.Add(new VectorPathBuilder(lengthRecord, knots, size));
			lengthRecord = null;
			knots.Clear();
		}
		// Without a fill-rule record, the fill does not start with all pixels.
		if (initialFillRuleRecord != null)
		{
			SetFillStartsWithAllPixels(initialFillRuleRecord.IsFillStartsWithAllPixels);
		}
		else
		{
			SetFillStartsWithAllPixels(false);
		}
		SetShapes(list);
		SetVersion(record.Version);
		SetIsNotLinked(record.IsNotLinked);
		SetIsDisabled(record.IsDisabled);
		SetIsInverted(record.IsInverted);
	}
}
