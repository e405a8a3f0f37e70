    /// <summary>
    /// Rounds sizes up using integer arithmetic: ceiling division, alignment to a multiple, and a
    /// two-dimensional block count, computed in long and cast to int. The Quotient variants give
    /// exactly the same results as their counterparts.
    /// </summary>
    internal static class IntegerRounding
    {
        public static int CeilDiv(long size, long bounding)
        {
            // Adding bounding - 1 rounds up for positive inputs: 10 divided by 4 gives 13 / 4 = 3.
            return (int)((size + bounding - 1) / bounding);
        }
        
        public static int CeilQuotient(long size, long bounding)
        {
            return (int)((size + bounding - 1) / bounding);
        }
        
        public static int AlignUp(long size, long bounding)
        {
            var length = CeilDiv(size, bounding);
            return (int)(length * bounding);
        }
        
        public static int AlignUpQuotient(long size, long bounding)
        {
            var length = CeilQuotient(size, bounding);
            return (int)(length * bounding);
        }
        
        public static int CeilBlocks(long width, long height, long widthBounding, long heightBounding)
        {
            return CeilDiv(width, widthBounding) * CeilQuotient(height, heightBounding);
        }
    }
