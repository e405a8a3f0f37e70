/*
 * Holds the text of a MaxiCode second message as a single string, stored as given.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MaxiCodeSecondMessage
	{
		private string message;

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}
	}
}
