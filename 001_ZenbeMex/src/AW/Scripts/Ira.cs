/*
 * Turns the bytes of the stream returned by the held Hra's o() into an int array, checking each
 * copied byte against t().j() and reporting mismatches through Mra.i. The handler can be swapped
 * through b and read back through d.
 */
using ZenbeMex.Fields;


namespace AW.Scripts
{
    internal sealed class Ira
    {
        private Hra mScriptOutputHandler;

        internal Ira(Hra scriptOutputHandler)
        {
            mScriptOutputHandler = scriptOutputHandler;
        }

        internal int[] c(uint outerSizeOfBytecode, uint callsiteLength)
        {
            // The array has one slot per stream byte, but the loop fills only half plus one of
            // them. A 10-byte stream fills slots 0 to 5 and leaves 6 to 9 at zero.
            var values = new int[(int) mScriptOutputHandler.o().Length];
            values[0] = (int) (outerSizeOfBytecode + callsiteLength);

            if (mScriptOutputHandler.o().Length > 0 &&
                mScriptOutputHandler.o().CanRead)
            {
                var numIsPreallocates =
                    (int) mScriptOutputHandler.o().Length / sizeof(short) + 1;
                var intRepnoOfScript = mScriptOutputHandler.o().ToArray();

                for (var i = 0; i < numIsPreallocates; i++)
                {
                    // A byte that differs from the matching t().j() element cast to byte calls
                    // Mra.i(150), but it is still copied.
                    if (intRepnoOfScript[i] != (byte) mScriptOutputHandler.t().j()[i])
                        Mra.i(150);
                    values[i] = intRepnoOfScript[i];
                }
                Mra.m(false);
            }
            return values;
        }

        internal Hra d()
        {
            return mScriptOutputHandler;
        }

        internal void b(Hra handler)
        {
            mScriptOutputHandler = handler;
        }
    }
}
