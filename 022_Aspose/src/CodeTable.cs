/*
 * Maps a scale from 0 to 127 to a CodeEntry by splitting the range into six bands, each fixing
 * Kind, the two sizes, and how the two bases and two flags follow from the scale. Values below 20
 * fill only one side (second for 0–9, first for 10–19). Values 20–119 fill both sides with
 * computed bases, and 120–127 set only sizes and flags, leaving both bases at zero. Each band
 * starts from default, so any field it does not set stays 0 or false.
 */
using System;

internal sealed class CodeTable
{
    public CodeTable()
    {
    }

    public static CodeTable.CodeEntry GetCodeEntry(int temperatureScale)
    {
        // Anything outside 0..127, including negatives, throws instead of returning a default
        // entry.
        if (temperatureScale > 127 || temperatureScale < 0)
        {
            throw new IndexOutOfRangeException("Temperature scale is wrong.");
        }

        CodeTable.CodeEntry temperatureClassification;
        if (temperatureScale < 10)
        {
            temperatureClassification = default(CodeTable.CodeEntry);
            temperatureClassification.Kind = 2;
            temperatureClassification.SecondSize = 8;
            // Integer division pairs neighbours: 4 and 5 both give SecondBase 512, and only the
            // even one of the pair (4) sets HasFlagB.
            temperatureClassification.SecondBase = (ushort)(256 * (temperatureScale / 2));
            temperatureClassification.HasFlagB = (temperatureScale & 1) == 0;
        }
        else if (temperatureScale < 20)
        {
            temperatureClassification = default(CodeTable.CodeEntry);
            temperatureClassification.Kind = 2;
            temperatureClassification.FirstSize = 8;
            temperatureClassification.FirstBase = (ushort)((temperatureScale - 10) / 2 * 256);
            temperatureClassification.HasFlagA = (temperatureScale & 1) == 0;
        }
        else if (temperatureScale < 84)
        {
            // FirstBase steps by 16 for every 16 values: 50 gives (30/16)*16+1 = 17.
            ushort dark = (ushort)((temperatureScale - 20) / 16 * 16 + 1);
            temperatureClassification = default(CodeTable.CodeEntry);
            temperatureClassification.Kind = 2;
            temperatureClassification.FirstSize = 4;
            temperatureClassification.SecondSize = 4;
            temperatureClassification.FirstBase = dark;
            // Continuing with 50: (50-20-17+1)/4*16+1 = 14/4*16+1 = 49. HasFlagA is true because
            // 50 is even, and HasFlagB is false because 30/2 = 15 is odd.
            temperatureClassification.SecondBase = (ushort)((temperatureScale - 20 - dark + 1) / 4 * 16 + 1);
            temperatureClassification.HasFlagA = (temperatureScale & 1) == 0;
            temperatureClassification.HasFlagB = ((temperatureScale - 20) / 2 & 1) == 0;
        }
        else if (temperatureScale < 120)
        {
            // For 100: num = 16/12*256+1 = 257, then SecondBase = (16-12)/4*256+1 = 257. Both
            // flags are true because 100 and 16/2 = 8 are even.
            ushort num = (ushort)((temperatureScale - 84) / 12 * 256 + 1);
            temperatureClassification = default(CodeTable.CodeEntry);
            temperatureClassification.Kind = 3;
            temperatureClassification.FirstSize = 8;
            temperatureClassification.SecondSize = 8;
            temperatureClassification.FirstBase = num;
            temperatureClassification.SecondBase = (ushort)((temperatureScale - 84 - (num - 1) / 256 * 12) / 4 * 256 + 1);
            temperatureClassification.HasFlagA = (temperatureScale & 1) == 0;
            temperatureClassification.HasFlagB = ((temperatureScale - 84) / 2 & 1) == 0;
        }
        else if (temperatureScale < 124)
        {
            temperatureClassification = default(CodeTable.CodeEntry);
            temperatureClassification.Kind = 4;
            temperatureClassification.FirstSize = 12;
            temperatureClassification.SecondSize = 12;
            temperatureClassification.HasFlagA = (temperatureScale & 1) == 0;
            temperatureClassification.HasFlagB = ((temperatureScale - 120) / 2 & 1) == 0;
        }
        else
        {
            temperatureClassification = default(CodeTable.CodeEntry);
            temperatureClassification.Kind = 5;
            temperatureClassification.FirstSize = 16;
            temperatureClassification.SecondSize = 16;
            temperatureClassification.HasFlagA = (temperatureScale & 1) == 0;
            temperatureClassification.HasFlagB = ((temperatureScale - 124) / 2 & 1) == 0;
        }

        return temperatureClassification;
    }

    public struct CodeEntry
    {
        public byte Kind;

        public byte FirstSize;

        public byte SecondSize;

        public ushort FirstBase;

        public ushort SecondBase;

        public bool HasFlagA;

        public bool HasFlagB;
    }
}
