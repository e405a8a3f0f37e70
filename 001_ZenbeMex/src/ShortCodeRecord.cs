/// <summary>
/// Reads its body as one 16-bit integer from dvsi() and stores it as a dgb code.
/// </summary>
internal sealed class ShortCodeRecord : ComponentBase2
{
		private dgb code;

		public ShortCodeRecord()
		{
		}

		protected override void ReadBody()
		{
			SetCode((dgb)dvsi().ReadInt16());
		}

		public dgb GetCode()
		{
			return code;
		}

		private void SetCode(dgb value)
		{
			code = value;
		}
}
