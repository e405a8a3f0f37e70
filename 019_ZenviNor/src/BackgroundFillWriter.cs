/*
 * Writes the background-fill block of a text entity. The fill-setting flags are always written.
 * The scale, color and transparency fields follow only when a color-fill flag is set.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Numerics;

internal class BackgroundFillWriter : LineSpacingWriter {
    protected override void WriteBackgroundData() {
        WriteInteger((int)mText.BackgroundFillSetting);
        // Either flag alone is enough to add the extra fields, so a reader must test the same two
        // bits to know whether they follow.
        if((mText.BackgroundFillSetting & ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting.UseBackgroundColor) == ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting.UseBackgroundColor
           || (mText.BackgroundFillSetting & ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting.UseWindowColor) == ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting.UseWindowColor)
        {
            // A missing scale or transparency is written as 0 rather than skipped, so the block
            // always has the same fields.
            WriteDouble(mText.FillBoxScale ?? 0);
            WriteColor(mText.FillColor);
            WriteInteger((int)(mText.BackgroundTransparency ?? 0));
        }
    }
}
