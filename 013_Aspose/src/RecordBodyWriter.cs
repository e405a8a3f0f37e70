/*
 * Writes the variable part of string format data: the tab stop floats, then each character range
 * through CharacterRangeSerializer, with no counts written here.
 */
using System.IO;
sealed class RecordBodyWriter : ComponentSerializer
{
    public RecordBodyWriter()
    {
    }
    internal override void Serialize(RecordBase record, BinaryWriter writer)
    {
        StringFormatData data = (StringFormatData)record;
        // Null tab stops end the write early, so character ranges are then skipped as well.
        if (data.GetTabStops() == null) 
        {
            return;
        }
        if (data.GetTabStops().Length != 0) 
        {
            BinaryHelpers2.WriteSingleArray(data.GetTabStops(), writer);
        }
        if (data.GetCharacterRanges() != null && data.GetCharacterRanges().Length != 0) 
        {
            foreach (CharacterRangeRecord range in data.GetCharacterRanges())
            {
                new CharacterRangeSerializer().Serialize(range, writer);
            }
        }
    }
}
