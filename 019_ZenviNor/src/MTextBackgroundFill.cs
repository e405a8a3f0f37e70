/*
 * Reads and writes an MText entity's background fill. An integer fill setting comes first; the box
 * scale, fill color and transparency follow only when UseBackgroundColor or UseWindowColor is set.
 * Reading and writing test the same flags, so the optional fields stay in step in both directions.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadConsts;

internal class MTextBackgroundFill : TextSpacingHandler
{
    protected override void OnWriteRotation()
    {
        // The setting must be stored before the flag test, because the test reads it back from the
        // entity.
        GetEntity2().BackgroundFillSetting = (CadFillSetting)ReadInt();

        if ((GetEntity2().BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor ||
            (GetEntity2().BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor)
        {
            GetEntity2().FillBoxScale = ReadDoubleField();
            GetEntity2().FillColor = ReadColorIndex();
            GetEntity2().BackgroundTransparency = ReadInt();
        }
    }

    protected override void OnReadColor()
    {
        reader.WriteInteger((int)GetEntity2().BackgroundFillSetting);
        if ((GetEntity2().BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor ||
            (GetEntity2().BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor)
        {
            // A null scale or transparency is written as 0 through GetValueOrDefault, so a missing
            // value comes back as 0 after a round trip.
            reader.WriteDouble(GetEntity2().FillBoxScale.GetValueOrDefault());
            reader.WriteColor(GetEntity2().FillColor);
            reader.WriteInteger(GetEntity2().BackgroundTransparency.GetValueOrDefault());
        }
    }
}
