/*
 * Int bit flags marking which of up to four dimension points carry a reference, as bits 1, 2, 4
 * and 8; no zero member is named.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.DimAssoc
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false), Flags]
    public enum CadDimAssocAssociativityFlag
    {
        FirstPointReference = 1,
        SecondPointReference = 2,
        ThirdPointReference = 4,
        FourthPointReference = 8
    }
}
