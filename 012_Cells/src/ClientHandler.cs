/*
 * Connects a Visitor to an evaluation context and a binary reader. SetConnectionSetting stores the
 * worksheet on the context. HandleCommand maps each recognized Context2 value to one context call
 * and reports true. WriteBuffer hands bytes to the channel, then passes the flags to it.
 */
using System.Runtime.CompilerServices;

internal sealed class ClientHandler : Visitor
{
	protected readonly EvalContext2 connection;

	protected readonly BinaryReader2 channel;

	protected readonly IFeatureFlags settings;

	internal ClientHandler(EvalContext2 connection, BinaryReader2 channel, IFeatureFlags settings)
	{
		this.connection = connection;
		this.channel = channel;
		this.settings = settings;
	}

	public override bool SetConnectionSetting(Worksheet3 worksheet)
	{
		connection.bkyd = worksheet;
		return true;
	}

	public override bool HandleCommand(Context2 command)
	{
		switch (command)
		{
			// The labels and methods do not advance together: ane calls aitd, ang calls aite and
			// anf calls aitf, so check the pairing before reordering cases.
			case Context2.amx:
				connection.aisy();
				break;
			case Context2.amz:
				connection.aisz();
				break;
			case Context2.ana:
				connection.aita();
				break;
			case Context2.anb:
				connection.aitb();
				break;
			case Context2.anc:
				connection.aitc();
				break;
			case Context2.ane:
				connection.aitd();
				break;
			case Context2.ang:
				connection.aite();
				break;
			case Context2.anf:
				connection.aitf();
				break;
			case Context2.anh:
				connection.aitg();
				break;
			case Context2.ani:
				connection.aith();
				break;
			case Context2.anj:
				connection.aiti();
				break;
			case Context2.ank:
				connection.aitj();
				break;
			case Context2.bddt:
				connection.bkyi();
				break;
			// ano falls into default, so it is reported as unhandled (false) exactly like any
			// unlisted value.
			case Context2.ano:
			default:
				return false;
		}

		return true;
	}

	public override bool WriteBuffer(byte[] buffer, int offset, int count)
	{
		// The bytes go to the channel first and btxj runs on the flags afterwards. The method
		// returns false even though the write happened.
		channel.rqh(buffer, offset, count);
		channel.btxj(settings);
		return false;
	}

	[SpecialName]
	public override bool CanWrite()
	{
		return true;
	}

	[SpecialName]
	public override EvalContext2 Connection()
	{
		return connection;
	}
}
