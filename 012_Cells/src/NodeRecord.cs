/*
 * Builds the 16-byte payload of record kind 2135 for chart display units: a unit code in byte 4,
 * the unit's multiplier as a double in bytes 6 to 13, and a show flag in byte 14 (0x03 shown, 0x01
 * hidden).
 */
using System;

/// <summary>
/// 表示显示单位的记录。
/// </summary>
internal sealed class NodeRecord : PayloadRecord
{
    /// <summary>
    /// 初始化新实例
    /// </summary>
    internal NodeRecord()
    {
        SetKind(2135);
    }

    /// <summary>
    /// 设置单位值
    /// </summary>
    /// <param name="show">是否显示单位</param>
    /// <param name="builtInUnit">内置单位值，负责计算单位的值。</param>
    /// <param name="dispUnitsCustom">自定义单位值。</param>
    internal void WriteHeader(bool show, StringKind2 builtInUnit, int dispUnitsCustom)
    {
        SetSize(16);

        byte[] data = new byte[16] {
            0x57, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };
        // payload and data name the same array, so the writes below through either name fill the
        // payload.
        payload = data;

        double unitVal = 0;

        // The unit enum is stored truncated to one byte; Custom overwrites bytes 4 and 5 with 0xFF
        // and takes dispUnitsCustom as the multiplier, and unlisted units leave the multiplier at
        // 0.
        data[4] = (byte)builtInUnit;
        switch (builtInUnit)
        {
            default:
                break;
            case StringKind2.Hundreds:
                unitVal = 100;
                break;
            case StringKind2.Thousands:
                unitVal = 1000;
                break;
            case StringKind2.HundredThousands:
                unitVal = 100000;
                break;
            case StringKind2.Millions:
                unitVal = 1000000;
                break;
            case StringKind2.HundredMillions:
                unitVal = 100000000;
                break;
            case StringKind2.Billions:
                unitVal = 1000000000;
                break;
            case StringKind2.Trillions:
                unitVal = 1000000000000;
                break;
            case StringKind2.Custom:
                unitVal = dispUnitsCustom;
                data[4] = 0xFF;
                data[5] = 0xFF;
                break;
        }//end switch

        // The multiplier's eight BitConverter bytes go in machine byte order; e.g. Millions stores
        // 1000000.0.
        System.Array.Copy(BitConverter.GetBytes(unitVal), 0, payload, 6, 8);

        //set the unit display.
        if (show)
        {
            //display is on.
            payload[14] = 0x03;
            return;
        }

        //display is off.
        payload[14] = 0x01;
    }
}
