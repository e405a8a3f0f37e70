internal static class CodecFactory
{
    /// <summary>
    /// Returns a new eb as the ub on each call.
    /// </summary>
    public static ub Create(MemoryBudget budget)
    {
        return new eb();
    }
}
