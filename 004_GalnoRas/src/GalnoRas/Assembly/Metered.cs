using System;

namespace GalnoRas.Assembly
{
	public class Metered
	{
		/// <summary>
		/// Sets metered secret and public keys.
		/// </summary>
		/// <param name="publicKey">metered public key.</param>
		/// <param name="privateKey">metered private key.</param>
		public void SetMeteredKey(String publicKey, String privateKey)
		{
			// The instance is passed along with both keys, and neither key is checked for null
			// here.
			object[] argsArray = new object[] { this, publicKey, privateKey };
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), ";kK\\RR@'K(", argsArray);
		}

		/// <summary>
		/// Gets consumed quantity.
		/// </summary>
		public static decimal GetConsumptionQuantity()
		{
			// The result is unboxed, so a null or non-decimal result throws.
			return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "]UtgfR@'K%", null);
		}

		/// <summary>
		/// Gets consumed credit.
		/// </summary>
		public static decimal GetConsumptionCredit()
		{
			// Static, so no keyed instance is needed; a null or non-decimal result throws.
			return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "qk'LPR@'K%", null);
		}
	}
}
