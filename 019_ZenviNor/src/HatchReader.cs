/*
 * Reads and writes a hatch's gradient settings in one fixed field order, which BeforeRead and
 * BeforeWrite must keep identical. The value read into GradientColorsType sets how many color
 * records follow, and each record is appended to ReservedForFutureValues. The text read last
 * becomes HatchString.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;

internal class HatchReader : HatchEntityHandler
{
    protected override void BeforeRead()
    {
        this.GetHatch().SolidOrGradient = this.__ncc14a03a69cc10fd9bfa4222();
        // This integer is read and discarded; BeforeWrite emits 0 in its place to keep the layout
        // aligned.
        this.__ncc14a03a69cc10fd9bfa4222();
        this.GetHatch().GradientRotationAngle = this.ffli();
        this.GetHatch().GradientDefinition = this.ffli();
        this.GetHatch().GradientType = this.__ncc14a03a69cc10fd9bfa4222();
        this.GetHatch().GradientColorTint = this.ffli();
        this.GetHatch().GradientColorsType = this.__ncc14a03a69cc10fd9bfa4222();
        for (int i = 0; i < this.GetHatch().GradientColorsType; i++)
        {
            CadReservedForFutureValues variable = new CadReservedForFutureValues();
            variable.Attribute463 = this.ffli();
            variable.Attribute63 = this.__n9aa9b54fb8e8c871a8b1b483();
            variable.Attribute421 = this.__ncc14a03a69cc10fd9bfa4222();
            // Each record ends with one more value that is read and dropped; the writer puts a 0
            // byte there.
            this.fflu();
            this.GetHatch().ReservedForFutureValues.Add(variable);
        }

        this.GetHatch().HatchString = this.ReadText();
    }

    protected override void BeforeWrite()
    {
        this.ffkn.WriteInteger(this.GetHatch().SolidOrGradient);
        this.ffkn.WriteInteger(0);
        this.ffkn.WriteDouble(this.GetHatch().GradientRotationAngle);
        this.ffkn.WriteDouble(this.GetHatch().GradientDefinition);
        this.ffkn.WriteInteger(this.GetHatch().GradientType);
        this.ffkn.WriteDouble(this.GetHatch().GradientColorTint);
        this.ffkn.WriteInteger(this.GetHatch().GradientColorsType);
        // One record is written per list entry, so the list must hold exactly GradientColorsType
        // entries for a reader to stay aligned. Reading adds to the list without clearing it
        // first.
        foreach (CadReservedForFutureValues variable in this.GetHatch().ReservedForFutureValues)
        {
            this.ffkn.WriteDouble(variable.Attribute463.Value);
            this.ffkn.WriteSmallInt(variable.Attribute63.Value);
            this.ffkn.WriteInteger(variable.Attribute421.Value);
            this.ffkn.WriteByte(0);
        }

        this.WriteText(this.GetHatch().HatchString);
    }
}
