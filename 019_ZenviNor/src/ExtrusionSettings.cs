/*
 * Holds a thickness, an ArgbColor3 value, a float array and an enabled flag. The thickness and the
 * flag can change after construction, while the other two are set only by the constructor.
 */
using System;

internal sealed class ExtrusionSettings
{
	private float thickness;

	private ArgbColor3 transform;

	private float[] values;

	private bool isEnabled;

	public ExtrusionSettings(float thickness, ArgbColor3 transform, float[] values, bool isEnabled)
	{
		SetThickness(thickness);
		SetTransform(transform);
		SetValues(values);
		SetIsEnabled(isEnabled);
	}

	public float GetThickness()
	{
		return thickness;
	}

	public void SetThickness(float value)
	{
		thickness = value;
	}

	public ArgbColor3 GetTransform()
	{
		return transform;
	}

	private void SetTransform(ArgbColor3 value)
	{
		transform = value;
	}

	public float[] GetValues()
	{
		return values;
	}

	private void SetValues(float[] value)
	{
		values = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	/// <summary>
	/// Copies the float array element by element so the clone gets a separate array. A null array
	/// stays null, and the ArgbColor3 value is passed on as GetTransform returns it.
	/// </summary>
	public ExtrusionSettings Clone()
	{
		float[] array = null;
		if (GetValues() != null)
		{
			array = new float[GetValues().Length];
			Array.Copy(GetValues(), array, GetValues().Length);
		}
		return new ExtrusionSettings(GetThickness(), GetTransform(), array, GetIsEnabled());
	}
}
