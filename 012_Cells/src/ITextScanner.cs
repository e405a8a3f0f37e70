/*
 * Contract of scanners that each take a char array and a start index. Nine of them return an int,
 * while Read and one Scan overload return ShapeInfo. Scan and Scan2 have prepared-flag variants
 * and StringBuilder variants that write their output into the builder.
 */
using System.Text;

internal interface ITextScanner
{
    int Scan(char[] input, int index);

    int Scan2(char[] input, int index);

    int Scan(char[] input, int index, bool fPrepared);

    int Scan2(char[] input, int index, bool fPrepared);

    int Skip(char[] input, int index);

    int Count(char[] input, int index);

    ShapeInfo Read(char[] input, int index);

    ShapeInfo Scan(char[] input, int index, int iWs);

    int Scan(char[] input, int index, StringBuilder sb);

    int Scan2(char[] input, int index, StringBuilder sb);

    int Peek(char[] input, int index);
}
