/*
 * Encodes the evaluation notice as UTF-8 and XORs every byte with 0x4B. It then puts both
 * arguments and the result into a three-element array and passes that array to Equals on a static
 * field.
 */
using System;
using System.Text;

internal sealed class StateVerifier
{
	private static readonly object verificationTarget;

	internal static void Verify(object a, bool b)
	{
		byte[] array = Encoding.UTF8.GetBytes(ProductInfo4.GetInstance3().GetEvaluationNotice());
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (byte)(array[i] ^ 0x4B);
		}
		object[] array2 = new object[3] { a, b, array };
		verificationTarget.Equals(array2);
	}
}
