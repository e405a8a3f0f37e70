/*
 * Fills the inherited buffer from the inherited stream with a single Read call and reports the
 * number of bytes read. Success is set even when zero bytes come back.
 */
#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
#pragma warning disable CS1591, CS0419, CS1587
    internal sealed class StreamBlockReader : LzwDecoder
    {
        protected override BlockResult2 ReadBlock()
        {
            var count = GetStream().Read(GetBuffer(), 0, GetBuffer().Length);

            var loadResult = new BlockResult2
            {
                IsCompletedSuccessfully = true,
                Result = count
            };

            return loadResult;
        }
    }
}
