/*
 * Maps a NumberOfThreads value to a thread count. Auto becomes 1, and any other value becomes its
 * integer value.
 */
using GalnoRas.Search.Options;

static class ThreadCountConverter
{
    public static int GetThreadCount(NumberOfThreads numberOfThreads)
    {
        switch (numberOfThreads)
        {
            case NumberOfThreads.Auto: return 1;
            default: return (int)numberOfThreads;
        }
    }
}
