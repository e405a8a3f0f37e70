/*
 * Carries an optional char-shear element from reading to applying and writing. WriteValue keeps it
 * only when its payload is the CharShear command. Accept turns its first two floats into a shear
 * offset on the current state. WriteMarker writes the element followed by the byte 102.
 */
using ZenviNor.FileFormats.Cad.Dwg.ObjectsOrganization;
using ZenviNor.System.Drawing;

internal sealed class CharShearProperty : RecordBase4
{
	private ElementHolder2 charShear;

	public override void Accept(IDocumentState result)
	{
		// Without a captured element the state is left untouched.
		if (charShear != null)
		{
			float[] array = RecordBase4.GetFloatPair(charShear);
			Offset2D value = new Offset2D(array[0], array[1]);
			((IRecordBuffer)result).GetCurrent().SetShear(value);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return RecordBase4.ToHexString(102);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(charShear, writer);
		writer.WriteByte(102);
	}

	protected internal override void WriteValue(ElementHolder2 unknownObject)
	{
		// Elements with any other payload are ignored and leave an earlier captured element in
		// place.
		if (unknownObject.GetPayload() == PrintCommand.CharShear)
		{
			charShear = unknownObject;
		}
	}

	public ElementHolder2 GetCharShear()
	{
		return charShear;
	}

	public void SetCharShear(ElementHolder2 value)
	{
		charShear = value;
	}
}
