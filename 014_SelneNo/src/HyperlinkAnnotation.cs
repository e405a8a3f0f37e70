/*
 * Content node that writes a rectangle and an optional SlideAction as one entry through
 * IndexWriter. Write registers the entry, opens a block, writes fixed key/value pairs (two only
 * when InfoProvider checks fail), then the bounds and the action's own output, and closes with the
 * block end and a footer. The IProcessor entry point first passes the state and settings
 * dictionaries to the action when it has the matching type, then calls Write.
 */
using System.Collections;
using System.Drawing;

internal sealed class HyperlinkAnnotation : ContentNodeBase, IProcessor
{
	private readonly SlideAction action;

	private readonly RectangleF bounds = RectangleF.Empty;

	internal HyperlinkAnnotation(RenderContext2 context, RectangleF bounds, SlideAction action)
		: base(context)
	{
		this.bounds = bounds;
		this.action = action;
	}

	public override void Write(IndexWriter writer)
	{
		IndexWriter target = writer;
		target.WriteEntry(this);
		target.bfeo();

		writer.bfeq(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833039));
		writer.bfeq(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312833629));
		if (!InfoProvider.anpi())
		{
			writer.bfeq(StringDecoder.DecodeString(312833072), 28);
		}
		writer.bfeq(StringDecoder.DecodeString(312833993), bounds);
		if (!InfoProvider.anoz().anqq())
		{
			writer.bfeq(StringDecoder.DecodeString(312833617), StringDecoder.DecodeString(312833639));
		}
		if (action != null)
		{
			action.Apply(writer);
		}
		writer.bfep();
		writer.WriteFooter();
	}

	void IProcessor.__na9d9658ca05df0a2f79874e5(IndexWriter writer, IDictionary settings, IDictionary states)
	{
		ElementSerializer2 serializer = null;
		if (action != null)
		{
			// The two type checks are independent, so a single action can receive both the states
			// and the settings.
			if (action is KeyedStateRestorer restorer)
			{
				serializer = restorer;
			}
			serializer?.__n13cfb2b58e2ecaef167570fa(states);
			serializer = action is KeyedSettingLoader loader ? loader : null;
			serializer?.__n13cfb2b58e2ecaef167570fa(settings);
		}
		Write(writer);
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal SlideAction GetContent()
	{
		return action;
	}
}
