/*
 * Writes a shade-plot settings record by overriding hooks of ShadePlotSetting. Close and
 * OnInitialize wrap the base steps with extra calls, and strings are written through edms. Two
 * write steps emit the grid frequency and the lighting, view and ambient values taken from dtbc().
 * CollectReferences adds entries to clix after the base ones: three zero entries first, then
 * background, visual style, shade and sun, each handle parsed from a hexadecimal string.
 */
using System;

/// <summary>
/// Writes the shade plot header section.
/// </summary>
internal sealed class HeaderSectionWriter : ShadePlotSetting
{
    public override void Close()
    {
        // The order is __n32f4e4bec99dac74bc21ca30, then the base close, then ccvg.
        __n32f4e4bec99dac74bc21ca30();
        base.Close();
        ccvg();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        base.CollectReferences(items);

        // The three placeholders all carry code 5, index 0 and handle 0, and they precede the four
        // real handles in clix.
        HandleEntry first = new HandleEntry();
        first.SetCode(5);
        first.SetIndex(0);
        first.SetHandle(0L);
        clix.Add(first);

        HandleEntry second = new HandleEntry();
        second.SetCode(5);
        second.SetIndex(0);
        second.SetHandle(0L);
        clix.Add(second);

        HandleEntry third = new HandleEntry();
        third.SetCode(5);
        third.SetIndex(0);
        third.SetHandle(0L);
        clix.Add(third);

        // A null or empty string gives handle 0. Otherwise the string is parsed as hexadecimal, so
        // "1A" becomes 26. A non-hex string makes Convert.ToInt64 throw FormatException.
        long backgroundHandle = !string.IsNullOrEmpty(dtbc().BackgroundHandle) ? Convert.ToInt64(dtbc().BackgroundHandle, 16) : 0L;
        HandleEntry background = new HandleEntry();
        background.SetCode(4);
        // The index comes from edmo for the same handle value.
        background.SetIndex(edmo(backgroundHandle));
        background.SetHandle(backgroundHandle);
        clix.Add(background);

        long visualStyleHandle = !string.IsNullOrEmpty(dtbc().VisualStyleHandle) ? Convert.ToInt64(dtbc().VisualStyleHandle, 16) : 0L;
        HandleEntry visualStyle = new HandleEntry();
        visualStyle.SetCode(5);
        visualStyle.SetIndex(edmo(visualStyleHandle));
        visualStyle.SetHandle(visualStyleHandle);
        clix.Add(visualStyle);

        long shadeHandle = !string.IsNullOrEmpty(dtbc().ShadeHandle) ? Convert.ToInt64(dtbc().ShadeHandle, 16) : 0L;
        HandleEntry shade = new HandleEntry();
        shade.SetCode(4);
        shade.SetIndex(edmo(shadeHandle));
        shade.SetHandle(shadeHandle);
        clix.Add(shade);

        long sunHandle = !string.IsNullOrEmpty(dtbc().SunHandle) ? Convert.ToInt64(dtbc().SunHandle, 16) : 0L;
        HandleEntry sun = new HandleEntry();
        sun.SetCode(3);
        sun.SetIndex(edmo(sunHandle));
        sun.SetHandle(sunHandle);
        clix.Add(sun);
    }

    public override void WriteString(string value)
    {
        edms(value);
    }

    protected override void OnWriteStepOne()
    {
        // An unset grid frequency is written as its type's default value, 0.
        ccum(dtbc().GridFrequency.GetValueOrDefault());
    }

    protected override void OnWriteStepFive()
    {
        ccui(dtbc().DefaultLigtingFlag.GetValueOrDefault());
        // An unset lighting type is written as 0, like the neighbouring values.
        short? lightingType = dtbc().DefaultLigtingType;
        // The cast keeps only the low eight bits, so a value of 300 is written as 44.
        ccul((byte)lightingType.GetValueOrDefault());
        ccur(dtbc().ViewBrigtness.GetValueOrDefault());
        ccur(dtbc().ViewContrast.GetValueOrDefault());
        ccuy(dtbc().AmbientElement1.GetValueOrDefault());
    }

    protected override void OnInitialize()
    {
        __nca9dff98ae994b4c6034753b();
        base.OnInitialize();
    }
}
