/*
 * Sets up a pattern node with four child handlers and one ASCII prefix and one ASCII suffix, and
 * gathers what the children report into the session's document. Children get this object at
 * construction, and when one of them calls Notify, its data is turned into document records before
 * the call goes on to the base. ResetState replaces the session with a new DocumentHolder and
 * clears dataBytes, so records gathered earlier are no longer reached through GetSession.
 */
using System;
using System.Text;

internal sealed class ObjectHandler2 : SafeInvoker
{
	public ObjectHandler2(BufferSettings settings) : base(settings, null)
	{
		PatternNode[] array = new PatternNode[]
		{
			new AttributeHandler(settings, this),
			new ConnectorBinding(settings, this),
			new ReferencedObjectWriter(settings, this),
			new ProtocolStreamHandler(settings, this)
		};
		this.SetChildren(array);
		byte[][] suffixes = new byte[][]
		{
			Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712027))
		};
		this.suffixes = suffixes;
		byte[][] prefixes = new byte[][]
		{
			Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712002))
		};
		this.prefixes = prefixes;
	}

	public byte[] GetDataBytes()
	{
		return this.dataBytes;
	}

	public void SetDataBytes(byte[] value)
	{
		this.dataBytes = value;
	}

	public DocumentHolder GetSession()
	{
		return this.session;
	}

	public void SetSession(DocumentHolder value)
	{
		this.session = value;
	}

	/// <summary>
	/// Looks for a suffix at index 0 and, if one is found, passes the second out value to the base
	/// Match; the matched bytes and the Match result are discarded.
	/// </summary>
	public void FlushPending()
	{
		byte[] array;
		int num;
		if (this.TryMatchSuffix(0, out array, out num))
		{
			int num2;
			base.Match(num, out num2);
		}
	}

	public override void ResetState()
	{
		this.SetSession(new DocumentHolder());
		this.SetDataBytes(null);
		base.ResetState();
	}

	protected override void AdvanceIndex(int index)
	{
		base.AdvanceIndex(index);
	}

	/// <summary>
	/// A ProtocolStreamHandler adds its current context directly, an AttributeHandler or a
	/// ReferencedObjectWriter adds one named object pair, and a ConnectorBinding adds two pairs,
	/// start point then end point. Other senders add nothing, and every sender still reaches
	/// base.Notify.
	/// </summary>
	public override void Notify(object sender)
	{
		ProtocolStreamHandler protocolStreamHandler;
		AttributeHandler attributeHandler;
		if ((protocolStreamHandler = (sender as ProtocolStreamHandler)) != null)
		{
			// The session field starts null, so ResetState or SetSession must run before any child
			// notifies.
			this.GetSession().GetDocument().Add(protocolStreamHandler.GetCurrentContext());
		}
		else
		{
			if ((attributeHandler = (sender as AttributeHandler)) != null)
			{
				NameValuePair pair = new NameValuePair();
				pair.SetName(ResourceStrings2.GetString(-923712055));
				pair.SetValue(attributeHandler.Context());
				pair.SetKind(RecordKind6.Object);
				this.GetSession().GetDocument().Add(pair);
			}
			else
			{
				ReferencedObjectWriter referencedObjectWriter;
				ConnectorBinding connectorBinding;
				if ((referencedObjectWriter = (sender as ReferencedObjectWriter)) != null)
				{
					NameValuePair pair2 = new NameValuePair();
					pair2.SetName(ResourceStrings2.GetString(-923712094));
					pair2.SetValue(referencedObjectWriter.GetSessionState());
					pair2.SetKind(RecordKind6.Object);
					this.GetSession().GetDocument().Add(pair2);
				}
				else if ((connectorBinding = (sender as ConnectorBinding)) != null)
				{
					NameValuePair pair3 = new NameValuePair();
					pair3.SetName(ResourceStrings2.GetString(-923712068));
					pair3.SetValue(connectorBinding.GetStartPoint());
					pair3.SetKind(RecordKind6.Object);
					this.GetSession().GetDocument().Add(pair3);
					pair3 = new NameValuePair();
					pair3.SetName(ResourceStrings2.GetString(-923712105));
					pair3.SetValue(connectorBinding.GetEndPoint());
					pair3.SetKind(RecordKind6.Object);
					this.GetSession().GetDocument().Add(pair3);
				}
			}
		}
		base.Notify(sender);
	}

	private byte[] dataBytes;

	private DocumentHolder session;
}
