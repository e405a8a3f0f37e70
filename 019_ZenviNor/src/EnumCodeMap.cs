/*
 * Maps integer codes to CadEnumType by filling a static dictionary with each defined enum value
 * once, when the type is first used.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class EnumCodeMap {
    private static System.Collections.Generic.Dictionary<int, CadEnumType> codeMap;
    static EnumCodeMap() {
        EnumCodeMap.codeMap = new System.Collections.Generic.Dictionary<int, CadEnumType>();
        foreach (int value in System.Enum.GetValues(typeof(CadEnumType))) {
            EnumCodeMap.codeMap.Add(value, (CadEnumType)value);
        }
    }
    public static CadEnumType FromCode(int code) {
        // A code with no defined enum member throws KeyNotFoundException.
        return EnumCodeMap.codeMap[code];
    }
}
