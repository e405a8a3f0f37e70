/*
 * Holds six unsigned 16-bit values and renders them as text.
 */
using System.Text;

internal struct SixValueRecord
{
    public ushort FirstValue, SecondValue, ThirdValue, FourthValue, FifthValue, SixthValue;

    public override string ToString()

    {
        // One newline-terminated line per field in declaration order, each labelled with the field
        // name and a single letter, such as "FirstValue x=3".
        StringBuilder answer = new StringBuilder();

        answer.AppendFormat("FirstValue x={0}\n", this.FirstValue);
        answer.AppendFormat("SecondValue y={0}\n", this.SecondValue);
        answer.AppendFormat("ThirdValue z={0}\n", this.ThirdValue);
        answer.AppendFormat("FourthValue a={0}\n", this.FourthValue);
        answer.AppendFormat("FifthValue b={0}\n", this.FifthValue);
        answer.AppendFormat("SixthValue c={0}\n", this.SixthValue);

        return answer.ToString();
    }
}
