/*
 * An appearance that stores a scale, starting at 1, and a unit, starting at Pixel; World is
 * refused as a unit. SetUnitBounds builds a Transform2 from an offset, a per-unit pixel factor and
 * the caller's scale, and installs it through SetDefault.
 */
using System;

namespace ZenviNor;

internal sealed class ScaledElement : Appearance
{
	private float scale;

	private RecordKind4 unit;

	protected override void InitializeFields()
	{
		base.InitializeFields();
		scale = 1f;
		unit = RecordKind4.Pixel;
	}

	protected override Transform2 CreateDefault()
	{
		return new Transform2();
	}

	public float GetScale()
	{
		return scale;
	}

	public void SetScale(float value)
	{
		scale = value;
	}

	public RecordKind4 GetUnit()
	{
		return unit;
	}

	public void SetUnit(RecordKind4 value)
	{
		// World is refused here, just as GetUnitFactor refuses it.
		if (value == RecordKind4.World)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688765));
		}
		unit = value;
	}

	public void SetUnitBounds(RecordKind4 unitKind, float offsetX, float offsetY, float scaleX, float scaleY)
	{
		Transform2 m = CreateUnitTransform(unitKind, offsetX, offsetY, scaleX, scaleY);
		SetDefault(m);
	}

	public ScaledElement Clone()
	{
		// MemberwiseClone copies scale and unit, and then CopyTo runs on the copy.
		ScaledElement clone = (ScaledElement)MemberwiseClone();
		CopyTo(clone);
		return clone;
	}

	/// <summary>
	/// Returns pixels per unit; Display, Pixel and any kind not listed give 1. Going by the
	/// comments below, Document gives 96 / 300 = 0.32.
	/// </summary>
	private static float GetUnitFactor(RecordKind4 unitKind)
	{
		float result = 1f;
		switch (unitKind)
		{
		default:
			break;
		case RecordKind4.World:
			throw new ArgumentOutOfRangeException();
		case RecordKind4.Display:
		case RecordKind4.Pixel:
			result = 1f;
			break;
		// Point and Document are fractions of an inch: 72 points and 300 document units per inch.
		case RecordKind4.Point:
			result = (float)UnitConverter3.PointsToPixels(1.0);
			break;
		case RecordKind4.Inch:
			// Inch maps to 96 pixels, the converter's default resolution.
			result = (float)UnitConverter3.InchesToPixels(1.0);
			break;
		case RecordKind4.Document:
			result = (float)UnitConverter3.InchesToPixels(1.0 / 300.0);
			break;
		case RecordKind4.Millimeter:
			result = (float)UnitConverter3.MillimetersToPixels(1.0);
			break;
		}
		return result;
	}

	private static Transform2 CreateUnitTransform(RecordKind4 unitKind, float offsetX, float offsetY, float scaleX, float scaleY)
	{
		float num = GetUnitFactor(unitKind);
		Transform2 transform = new Transform2();
		// The same unit factor is applied to both axes before the caller's scale, so Document with
		// scale (2, 1) passes (0.32, 0.32) and then (2, 1).
		transform.ayog(offsetX, offsetY);
		transform.ayof(num, num);
		transform.ayof(scaleX, scaleY);
		return transform;
	}
}
