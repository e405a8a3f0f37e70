/*
 * Builds a type-427 record body: 16 bytes of formula bounds followed by the formula's token bytes.
 */
using System;

internal sealed class PayloadWithHeader : RecordBase3
{
	internal PayloadWithHeader(FormulaCell4 formula)
	{
		this.typeCode = 427;
		int num = formula.GetTokens().Length;
		this.bodyBytes = new byte[16 + num];
		BinaryCodec.WriteBounds(formula.bnmh(), this.bodyBytes, 0);
		Array.Copy(formula.GetTokens(), 0, this.bodyBytes, 16, num);
	}
}
