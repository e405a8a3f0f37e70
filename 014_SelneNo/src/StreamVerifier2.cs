/*
 * Wraps a DataChunk. ReadAndVerify copies the first Length/2 + 1 bytes of its data into an int
 * array while comparing them with GetTarget().abux().
 */
using System.Linq;
internal sealed class StreamVerifier2 {
    private DataChunk input;
    internal StreamVerifier2(DataChunk chunk) {
        input = chunk;
    }
    internal DataChunk GetInput() {
        return input;
    }
    internal void SetInput(DataChunk chunk) {
        input = chunk;
    }
    internal int[] ReadAndVerify(uint first, uint second) {
        int[] ret = new int[input.GetData().Length];
        // Element 0 starts as first + second and is replaced by bytes[0] once the loop runs; with
        // a length of 10, six bytes are compared. Any mismatch calls SetThreadDepth(150), and
        // SetIsEnabled(false) always follows the loop.
        ret[0] = (int)(first + second);
        if (input.GetData().Length > 0 && input.GetData().CanRead) {
            int length = (int)input.GetData().Length / 2 + 1;
            byte[] bytes = input.GetData().ToArray();
            for (int i = 0; i < length; i++) {
                if (bytes[i] != (byte)input.GetTarget().abux()[i]) {
                    RuntimeSettings.SetThreadDepth(150);
                }
                ret[i] = bytes[i];
            }
            RuntimeSettings.SetIsEnabled(false);
        }
        return ret;
    }
}
