/// <summary>
/// Builds record 477 with two bytes: the first ORs in 1, 2 and 4 per option, then 24 if option four
/// is set, else 16.
/// </summary>
sealed class ModePacket : RecordBase3
{
	internal ModePacket(PageSetup a)
	{
		RecordType = 477;
		Data = new byte[2];
		if (a.GetOptionOne())
		{
			Data[0] |= 1;
		}
		if (a.GetOptionTwo())
		{
			Data[0] |= 2;
		}
		if (a.GetOptionThree())
		{
			Data[0] |= 4;
		}
		if (a.GetOptionFour())
		{
			Data[0] |= 24;
		}
		else
		{
			Data[0] |= 16;
		}
	}
}
