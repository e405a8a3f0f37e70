/*
 * Matches only when the base check finds the config reserved and the config holds a key read from
 * the string table.
 */
using System.Text;

internal sealed class SignatureFormatChecker : ReservedNameFilterBase
{
	public SignatureFormatChecker()
		: base(StringTable.GetString(1522944417))
	{
	}

	public override bool IsSignatureMatch(IScopedConfig config, string value)
	{
		if (!ReservedNameFilterBase.IsReserved(config))
		{
			return false;
		}
		return config.HasKey2(StringTable.GetString(1522944401));
	}
}
