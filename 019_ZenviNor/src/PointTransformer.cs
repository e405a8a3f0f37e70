/// <summary>
/// A PrimeFilterBase variant that reports PointTransform as its kind. Accepts reads an int from a
/// ByteReader and hands it to TryAddPrime, and the BitWriter9 overload writes out the sieveBuffer
/// contents. Add and Subtract take coordinate pairs stored in two consecutive slots of an IntView.
/// They shift the pairs by an origin of GetSieveCount on both axes, swap X and Y when HasPrimePair
/// rejects a pair, and map each coordinate through GetPrimeCount or GetPrimeAt.
/// </summary>
internal sealed class PointTransformer : PrimeFilterBase
{
    
    
    
    [System.Runtime.CompilerServices.SpecialName]
    public override ClassKind GetCode()
    {
        
        return ClassKind.PointTransform;
        
    }
    
    public override bool Accepts(ByteReader reader)
    {
        
        int value;
        if (!reader.Read(out value))
        {
            
            return false;
            
        }
        
        // Below base offset 22 an extra int follows the value and is read and discarded; if either
        // read fails, the input is rejected before TryAddPrime is reached.
        if (reader.GetBaseOffset() < 22)
        {
            
            int reserved;
            if (!reader.Read(out reserved))
            {
                
                return false;
                
            }
            
        }
        
        return TryAddPrime(value);
        
    }
    
    public override bool Accepts(BitWriter9 writer)
    {
        
        writer.Write(sieveBuffer.ToArray());
        
        return true;
        
    }
    
    public override void Subtract(IntView source, int sourceIndex, IntView other, int otherIndex, IntView target, int targetIndex, int offset)
    {
        // X and Y are read from index and index + 1, and the result is written to target at
        // targetIndex + offset and the slot after it.
        IntOffset first = new IntOffset(source[sourceIndex], source[sourceIndex + 1]);
        IntOffset second = new IntOffset(other[otherIndex], other[otherIndex + 1]);
        
        IntOffset result = Subtract(first, second);
        
        target[targetIndex + offset] = result.X;
        
        target[targetIndex + offset + 1] = result.Y;
        
    }
    
    public override void Add(IntView source, int sourceIndex, IntView other, int otherIndex, IntView target, int targetIndex)
    {
        IntOffset first = new IntOffset(source[sourceIndex], source[sourceIndex + 1]);
        IntOffset second = new IntOffset(other[otherIndex], other[otherIndex + 1]);
        
        IntOffset result = Add(first, second);
        
        target[targetIndex] = result.X;
        
        target[targetIndex + 1] = result.Y;
        
    }
    
    private IntOffset Subtract(IntOffset first, IntOffset second)
    {
        
        IntOffset origin = new IntOffset(GetSieveCount(), GetSieveCount());
        
        first -= origin;
        
        second -= origin;
        
        // The swap is decided by the shifted second pair and applied to both pairs, so the
        // difference below is taken in one orientation. Unlike Add, the result is neither swapped
        // back nor shifted by the origin again.
        if (!HasPrimePair(second.X, second.Y))
        {
            
            PointMath.Swap(ref first.X, ref first.Y);
            
            PointMath.Swap(ref second.X, ref second.Y);
            
        }
        
        IntOffset result = first - second;
        
        result.X = GetPrimeAt(result.X);
        
        result.Y = GetPrimeAt(result.Y);
        
        return result;
        
    }
    
    private IntOffset Add(IntOffset first, IntOffset second)
    {
        
        // Only first is shifted by the origin; second is added as given. With a sieve count of 5,
        // first (7, 9) becomes (2, 4). If HasPrimePair(2, 4) is false it is swapped to (4, 2),
        // adding second (1, 1) gives (5, 3), each coordinate goes through GetPrimeCount, the pair
        // is swapped back, and 5 is added to both coordinates.
        IntOffset origin = new IntOffset(GetSieveCount(), GetSieveCount());
        
        first -= origin;
        
        bool hasPair = HasPrimePair(first.X, first.Y);
        
        if (!hasPair)
        {
            
            PointMath.Swap(ref first);
            
        }
        
        IntOffset result = first + second;
        
        result.X = GetPrimeCount(result.X);
        
        result.Y = GetPrimeCount(result.Y);
        
        if (!hasPair)
        {
            
            PointMath.Swap(ref result);
            
        }
        
        result += origin;
        
        return result;
        
    }
    
}
