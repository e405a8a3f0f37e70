/*
 * Stores identifier properties in a property bag, either as GUIDs wrapped in QualifiedGuid or as
 * strings through SetLkwValue; other keys fall through to the base.
 */
using System;

internal sealed class GuidPropertyWriter : PropertyBag2
{
	public override void SetText(string key, string value)
	{
		switch (key)
		{
		// The sheet identifier cannot be set from text; WriteObject is the only path here that
		// stores it.
		case "Source_Drawing_Sheet_Id":
			throw new NotSupportedException("Cannot set metadata, relates to internal details");
		case "Source_Object_Id":
			// String values for these three keys go through the string overloads.
			WriteKeyOne(value);
			break;
		case "native_id":
			WriteKeyTwo(value);
			break;
		case "part_id":
			WriteKeyThree(value);
			break;
		default:
			base.SetText(key, value);
			break;
		}
	}

	public void WriteObject(ConfigSettings2 settings)
	{
		SetRaw("Source_Drawing_Sheet_Id", settings);
	}

	public void WriteKeyOne(Guid id)
	{
		SetRaw("Source_Object_Id", new QualifiedGuid(id));
	}

	public void WriteKeyOne(string id)
	{
		SetLkwValue("Source_Object_Id", id);
	}

	public void WriteKeyTwo(Guid id)
	{
		SetRaw("native_id", new QualifiedGuid(id));
	}

	public void WriteKeyTwo(string id)
	{
		SetLkwValue("native_id", id);
	}

	public void WriteKeyThree(Guid id)
	{
		SetRaw("part_id", new QualifiedGuid(id));
	}

	public void WriteKeyThree(string id)
	{
		SetLkwValue("part_id", id);
	}
}
