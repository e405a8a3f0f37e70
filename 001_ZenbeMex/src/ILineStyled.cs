/*
 * Shape style extended with line properties: a dashed flag, dash runs and caps.
 */
using System.Collections.Generic;

internal interface ILineStyled : IShapeStyled
{
    FormatKey GetProperties();

    bool IsDashed();

    void SetDashed(bool dashed);

    List<RunBase> GetDashes();

    LayoutRun GetCaps();
}
