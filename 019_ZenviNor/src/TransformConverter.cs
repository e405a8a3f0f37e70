/*
 * Reads a transform into a FloatArrayRecord from the render state's header reader: five Int32
 * values, then sixteen floats of which four are fixed. Every failure path returns false instead of
 * throwing.
 */
using System;

internal sealed class TransformConverter : CodecBase4
{
    internal int GetFloatCount()
    {
        return 16;
    }
    
    internal override StyledElement CreateValue()
    {
        return new FloatArrayRecord();
    }
    
    internal override bool ReadEntity(IRenderState2 a, StyledElement b)
    {
        // A null state, a record of another type or a missing header each return false before
        // anything is read.
        if (a == null)
		{
            return false;
		}
		
		FloatArrayRecord c = b as FloatArrayRecord;
		
        if (c == null)
		{
            return false;
		}
		
        if (a.GetHeader() == null)
        {
            return false;
        }
        
        try
        {
            // The array is replaced on every call, so values from an earlier read do not remain.
            c.SetFloatValues(new float[GetFloatCount()]);
            c.SetFirstInt(a.GetHeader().ReadInt32());
            c.SetSecondInt(a.GetHeader().ReadInt32());
            c.SetThirdInt(a.GetHeader().ReadInt32());
            c.SetFourthInt(a.GetHeader().ReadInt32());
            // The fifth integer is read through ReadInt32s with a count of one, and its only
            // element is taken.
            c.SetFifthInt(a.GetHeader().ReadInt32s(1)[0]);
            float f = 0.0f;
            float g = 0.0f;
            float[] h = c.GetFloatValues();
            int i = 3;
            float[] j = c.GetFloatValues();
            int k = 7;
            float[] l = c.GetFloatValues();
            int m = 11;
            // Slots 3, 7 and 11 are set to zero and slot 15 to one. The loop skips them, so only
            // 12 floats are read from the stream.
            l[m] = f;
            j[k] = g;
            h[i] = g;
            c.GetFloatValues()[15] = 1f;
            
            for (int d = 0; d < 15; d++)
            {
                switch (d)
                {
                    case 3:
                        break;
                    
                    case 7:
                        break;
                    
                    case 11:
                        break;
                    
                    default:
                        c.GetFloatValues()[d] = a.GetHeader().ReadSingle();
                        break;
                        
                }
            }
        }
        catch (Exception)
        {
            // Any read failure, such as a truncated stream, returns false, and the record may
            // already be partly filled.
            return false;
        }
        
        return true;
    }
}
