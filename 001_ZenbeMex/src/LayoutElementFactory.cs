/*
 * Builds a frame provider for a shape. It finds the shape's source item, wraps it in a group
 * handler or else a stream handler, and then picks a provider by the runtime type of the paragraph
 * item. A ParseStateException raised anywhere in that path yields a DefaultResolver2 instead of
 * escaping.
 */
using System;

internal sealed partial class LayoutElementFactory : IRouteResolver
{
	private readonly DocumentContext5 context;

	private readonly ITextInfo textInfo;

	public LayoutElementFactory(DocumentContext5 context, ITextInfo textInfo)
	{
		this.context = context;
		this.textInfo = textInfo;
	}

	public IFrameProvider Resolve(ByteItem par, ComponentReader shape)
	{
		try
		{
			ByteItem source = FindSourceItem(shape);
			// Group handling wins. The stream handler is tried only when the source is not a
			// NodeGroup, and handler stays null if neither matches.
			IRequestHandler handler = CreateGroupHandler(shape, source) ?? CreateStreamHandler(shape, source);
			// A null par or an IsBold() result of true skips the switch and falls back to
			// DefaultResolver2.
			if (par != null && !textInfo.IsBold())
			{
				switch (par)
				{
				case StreamItem a:
					return new StreamFrameProvider(a, shape, handler);
				case DocumentNode2 a2:
				{
					shape.UseFloatSource(a2);
					return new NodeFrameProvider(shape, handler);
				}
				default:
					throw new NotImplementedException(string.Format(StringTable.GetString(1246954318), par.GetType()));
				}
			}
			return new DefaultResolver2();
		}
		catch (ParseStateException)
		{
			return new DefaultResolver2();
		}
	}

	private static bool IsInverted(ComponentReader shape)
	{
		return shape.GetFilter().GetParameters().ContainsKey(StringTable.GetString(1246909463));
	}

	private IRequestHandler CreateGroupHandler(ComponentReader shape, ByteItem par)
	{
		if (par is NodeGroup group)
		{
			return new GroupRequestHandler(shape, group, context);
		}
		return null;
	}

	private IRequestHandler CreateStreamHandler(ComponentReader shape, ByteItem par)
	{
		// The inverted check reads the shape's filter parameters before the type test, so it runs
		// even when par is not a DocumentStream.
		bool inverted = IsInverted(shape);
		if (par is DocumentStream stream)
		{
			float[] range = GetFloatRange(par as DocumentNode2);
			IRequestHandler result;
			// Inverted shapes get an InvertingByteSource, which takes no float range. Only the
			// scaled source uses the range.
			if (inverted)
			{
				result = new InvertingByteSource(shape, stream, context);
			}
			else
			{
				result = new ScaledByteSource(shape, stream, context, range);
			}
			return result;
		}
		return null;
	}
}
