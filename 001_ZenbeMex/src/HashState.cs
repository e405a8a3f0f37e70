/*
 * Keeps two big-number keys and performs a modular exponentiation of the input through ModPow with
 * keyB and keyA. Null or empty input gives an empty array, and the intermediate numbers are
 * cleared once the output bytes are taken.
 */
using ZenbeMex;

internal sealed class HashState {
    internal NumericValue2 keyA;
    internal NumericValue2 keyB;
    public HashState(byte[] first, byte[] second) {
        keyA = new NumericValue2(first);
        keyB = new NumericValue2(second);
    }
    public byte[] Decrypt(byte[] data) {
        if (data == null || data.Length < 1) {
            return new byte[0];
        }
        NumericValue2 input = new NumericValue2(data);
        NumericValue2 result = input.ModPow(keyB, keyA);
        byte[] output = result.ToByteArray();
        input.Clear();
        result.Clear();
        return output;
    }
    public NumericValue2 GetKeyA() {
        return keyA;
    }
    public NumericValue2 GetKeyB() {
        return keyB;
    }
}
