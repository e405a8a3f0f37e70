/*
 * Exception that records where a load error happened, taking its details from the IIndexProvider
 * passed to the constructor. The constructor reads an error code from the provider and, depending
 * on which extra interfaces the provider implements, fills location, line, column, offset or key;
 * ComputeErrorCode later picks its result by the same interface tests on the stored context.
 * ResolveLocation searches earlier entries when the current one has no positive line, and sets
 * usedFallback when it finds one.
 */
using System;

internal class ImageLoadException : Exception
{
	/// <summary>
	/// Marked NonSerialized so the provider is not carried along if the exception is serialized.
	/// </summary>
	[NonSerialized]
	protected IIndexProvider context;

	protected int errorCode;

	protected IRegion location;

	protected object key;

	protected int offset;

	protected int line;

	protected int column;

	internal bool usedFallback;

	internal ImageLoadException() : this(null, null, null)
	{
	}

	internal ImageLoadException(string message) : this(message, null, null)
	{
	}

	internal ImageLoadException(string message, Exception innerException) : this(message, innerException, null)
	{
	}

	internal ImageLoadException(IIndexProvider container) : this(null, null, container)
	{
	}

	internal ImageLoadException(string message, IIndexProvider container) : this(message, null, container)
	{
	}

	internal ImageLoadException(string message, Exception innerException, IIndexProvider container) : base(message, innerException)
	{
		context = container;
		// Without a provider only the message and inner exception are kept, and every position
		// field stays at its default.
		if (container == null)
		{
			return;
		}
		errorCode = container.GetPrevious();
		bool flag = container is IColorSpaceResolver;
		bool flag2 = flag;
		if (flag2)
		{
			// The tests below still run, so a provider that is also a stats collector or grid
			// index overwrites the line and column taken here.
			location = ((IColorSpaceResolver)(object)container).GetColorSpaceByIndex(1);
			line = location.GetX();
			column = location.GetY();
		}
		bool flag3 = container is IStatsCollector;
		bool flag4 = flag3;
		if (flag4)
		{
			ResolveLocation(container);
			return;
		}
		bool flag5 = container is IGridIndex;
		bool flag6 = flag5;
		if (flag6)
		{
			offset = container.GetIndex(1);
			line = ((IGridIndex)(object)container).GetStart();
			column = ((IGridIndex)(object)container).GetEnd();
			return;
		}
		// A provider with none of the extra interfaces supplies only an offset.
		offset = container.GetIndex(1);
	}

	internal IIndexProvider GetContext()
	{
		return context;
	}

	internal void SetContext(IIndexProvider data)
	{
		context = data;
	}

	internal int GetErrorCode()
	{
		return errorCode;
	}

	internal void SetErrorCode(int data)
	{
		errorCode = data;
	}

	internal IRegion GetLocation()
	{
		return location;
	}

	internal void SetLocation(IRegion data)
	{
		location = data;
	}

	internal object GetKey()
	{
		return key;
	}

	internal void SetKey(object data)
	{
		key = data;
	}

	internal int GetOffset()
	{
		return offset;
	}

	internal void SetOffset(int data)
	{
		offset = data;
	}

	internal int GetColumn()
	{
		return column;
	}

	internal void SetColumn(int data)
	{
		column = data;
	}

	internal int GetLine()
	{
		return line;
	}

	internal void SetLine(int data)
	{
		line = data;
	}

	/// <summary>
	/// Tests interfaces in the constructor's order but on the current context, so SetContext,
	/// SetLocation and SetKey change the outcome; contexts that are neither resolver nor collector
	/// fall back to offset.
	/// </summary>
	public virtual int ComputeErrorCode()
	{
		bool flag = context is IColorSpaceResolver;
		bool flag2 = flag;
		int result;
		if (flag2)
		{
			result = location.GetTag();
		}
		else
		{
			bool flag3 = context is IStatsCollector;
			bool flag4 = flag3;
			if (flag4)
			{
				result = ((IStatsCollector)(object)context).GetSummary().GetLength(key);
			}
			else
			{
				result = offset;
			}
		}
		return result;
	}

	/// <summary>
	/// Takes the key from GetCount(1) and looks up its region in the summary. When that region's X
	/// is not positive, GetCount(-1), GetCount(-2) and so on are tried until a region with positive
	/// X appears or null is returned; that region gives line and column and sets usedFallback,
	/// while location keeps the first region. With no region, an IVariantArray key supplies start
	/// and end, and any other key gets an IndexedRecord2 from its summary length and label.
	/// </summary>
	protected void ResolveLocation(IIndexProvider provider)
	{
		IStatsCollector collector = (IStatsCollector)(object)provider;
		key = collector.GetCount(1);
		IDynamicObject summary = collector.GetSummary();
		IRegion region = summary.GetType(key);
		bool flag = region != null;
		bool flag2 = flag;
		if (flag2)
		{
			location = region;
			bool flag3 = region.GetX() <= 0;
			bool flag4 = flag3;
			if (flag4)
			{
				int num = -1;
				object @object = collector.GetCount(num);
				while (@object != null)
				{
					IRegion region2 = summary.GetType(@object);
					bool flag5 = region2 != null && region2.GetX() > 0;
					bool flag6 = flag5;
					if (flag6)
					{
						line = region2.GetX();
						column = region2.GetY();
						usedFallback = true;
						return;
					}
					num--;
					@object = collector.GetCount(num);
				}
			}
			else
			{
				line = region.GetX();
				column = region.GetY();
			}
		}
		else
		{
			bool flag7 = key is IVariantArray;
			bool flag8 = flag7;
			if (flag8)
			{
				line = ((IVariantArray)key).GetStart();
				column = ((IVariantArray)key).GetEnd();
				bool flag9 = key is WrapperNode;
				bool flag10 = flag9;
				if (flag10)
				{
					// A WrapperNode key also supplies the location it wraps.
					location = ((WrapperNode)key).GetWrapped();
				}
			}
			else
			{
				int num2 = summary.GetLength(key);
				string name = summary.GetLabel(key);
				location = new IndexedRecord2(num2, name);
			}
		}
	}
}
