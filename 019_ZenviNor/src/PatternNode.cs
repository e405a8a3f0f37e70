/// <summary>
/// A tree node that scans a shared byte array. Match walks forward from a start index and passes
/// control to the first enabled child whose suffix matches at the current index; it stops when one
/// of its own prefixes matches or the data runs out. SetChildren makes this node the owner of each
/// child, and each child's Match ends by calling its owner's Notify. A node that also implements
/// IRangeBounds counts loop steps in End, against a lower bound in Start popped from a parent's
/// stack. ResetState runs before and after every match, so counters do not carry over.
/// </summary>
internal abstract class PatternNode : IEventSink2
{
	private PatternNode[] children;

	/// <summary>
	/// Prefixes and suffixes are not set in the constructor. FindPrefix and TryMatchSuffix iterate
	/// them directly, so a subclass must fill both before Match runs.
	/// </summary>
	protected byte[][] prefixes;

	protected byte[][] suffixes;

	protected int matchIndex;

	protected byte[] data;

	private bool enabled;

	private bool final;

	private PatternNode parent;

	private bool optional;

	private bool leaf;

	private IEventSink2 owner;

	private IObjectSink handler;

	public PatternNode(PatternNode parent, byte[] data)
	{
		this.data = data;
		children = new PatternNode[0];
		enabled = true;
		leaf = false;
		final = false;
		optional = false;
		this.parent = parent;
	}

	public PatternNode GetParent()
	{
		return parent;
	}

	public byte[][] GetSuffixes()
	{
		return suffixes;
	}

	public byte[][] GetPrefixes()
	{
		return prefixes;
	}

	public PatternNode[] GetChildren()
	{
		return children;
	}

	public void SetChildren(PatternNode[] value)
	{
		// The old children lose this node as owner before the new array is attached.
		DetachChildren();
		children = value;
		AttachChildren();
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	protected bool IsLeaf()
	{
		return leaf;
	}

	protected void SetLeaf(bool value)
	{
		leaf = value;
	}

	public bool IsOptional()
	{
		return optional;
	}

	public void SetOptional(bool value)
	{
		optional = value;
	}

	protected bool IsFinal()
	{
		return final;
	}

	protected void SetFinal(bool value)
	{
		final = value;
	}

	public IEventSink2 GetOwner()
	{
		return owner;
	}

	public void SetOwner(IEventSink2 value)
	{
		owner = value;
	}

	public IObjectSink GetHandler()
	{
		return handler;
	}

	public void SetHandler(IObjectSink value)
	{
		handler = value;
	}

	public virtual void Match(int start, out int end)
	{
		ResetState();
		ApplyPendingValue();
		matchIndex = start;
		int position = start;
		// An optional node whose prefix already matches at start skips the scan, and end comes
		// from FindPrefix. Otherwise the loop body runs at least once.
		if (!IsOptional() || FindPrefix(start, out end) == null)
		{
			do
			{
				AdvanceIndex(position);
				PatternNode matched = null;
				foreach (PatternNode child in GetChildren())
				{
					// The first enabled child whose suffix matches wins. It matches from just past
					// its suffix, and this node resumes at the child's end.
					if (child.IsEnabled() && child.TryMatchSuffix(position, out _, out int next))
					{
						matched = child;
						matched.Match(next, out int childEnd);
						position = childEnd;
						break;
					}
				}
				// A final child's end is the first byte of its prefix, so scanning resumes there.
				// Otherwise end is the prefix's last byte, and stepping by one moves past it; a
				// non-final child ending at 10 resumes this node at 11.
				if (matched == null || !matched.IsFinal())
				{
					position++;
				}
			}
			while (FindPrefix(position, out end) == null && position < data.Length - 1);
		}
		// When the data ran out without a prefix match, end is the last position reached instead
		// of -1.
		if (end == -1 && position >= data.Length - 1)
		{
			end = position;
		}
		// The owner is notified before the reset, so its Notify sees this node's counters as they
		// stood at the end of the match.
		NotifyOwner();
		ResetState();
	}

	public virtual void ResetState()
	{
		SetLeaf(false);
		IRangeBounds bounds = this as IRangeBounds;
		if (bounds != null)
		{
			bounds.SetEnd(0);
			// A Start of int.MinValue means no lower bound: End >= Start holds until
			// ApplyPendingValue sets one.
			bounds.SetStart(int.MinValue);
		}
	}

	/// <summary>
	/// Suffixes are tried in array order, and end is the index just past the match. A 3-byte suffix
	/// at 7 gives end 10.
	/// </summary>
	protected virtual bool TryMatchSuffix(int position, out byte[] suffix, out int end)
	{
		suffix = null;
		end = -1;
		foreach (byte[] candidate in GetSuffixes())
		{
			if (ByteTextHelper.MatchesAt(data, position, candidate))
			{
				end = position + candidate.Length;
				suffix = candidate;
				return true;
			}
		}
		return false;
	}

	protected virtual byte[] FindPrefix(int position, out int end)
	{
		foreach (byte[] prefix in GetPrefixes())
		{
			// A leaf ends at once with an empty prefix at the current index. The check sits inside
			// the loop, so it only fires when at least one prefix exists.
			if (IsLeaf())
			{
				end = position;
				return new byte[0];
			}
			if (ByteTextHelper.MatchesAt(data, position, prefix))
			{
				IRangeBounds bounds = this as IRangeBounds;
				// For a node with range bounds, a matching prefix is ignored until End reaches
				// Start. With Start 3, the prefix is accepted only from the third loop step on.
				if (bounds == null || bounds.GetEnd() >= bounds.GetStart())
				{
					if (!IsFinal())
					{
						end = position + prefix.Length - 1;
					}
					else
					{
						end = position;
					}
					return prefix;
				}
			}
		}
		end = -1;
		return null;
	}

	protected virtual void ApplyPendingValue()
	{
		IRangeBounds bounds = this as IRangeBounds;
		if (bounds != null)
		{
			IStackHolder holder = GetParent() as IStackHolder;
			if (holder != null && holder.GetStack().Count > 0)
			{
				// One value is popped even if it is not a double, and then it is discarded and
				// Start stays int.MinValue. This runs after the reset in Match, so a popped bound
				// holds for the whole match.
				object value = holder.GetStack().Pop();
				if (value is double)
				{
					bounds.SetStart((int)(double)value);
				}
			}
		}
		if (GetHandler() != null)
		{
			GetHandler().Push(this);
		}
	}

	protected virtual void NotifyOwner()
	{
		if (GetOwner() != null)
		{
			GetOwner().Notify(this);
		}
	}

	protected virtual void AdvanceIndex(int position)
	{
		IRangeBounds bounds = this as IRangeBounds;
		if (bounds != null)
		{
			bounds.SetEnd(bounds.GetEnd() + 1);
		}
	}

	private void AttachChildren()
	{
		foreach (PatternNode child in children)
		{
			child.SetOwner(this);
		}
	}

	private void DetachChildren()
	{
		if (children != null && children.Length != 0)
		{
			foreach (PatternNode child in children)
			{
				child.SetOwner(null);
			}
		}
	}

	/// <summary>
	/// Does nothing by default. Each child calls this on its owner when its Match finishes.
	/// </summary>
	public virtual void Notify(object sender)
	{
	}
}
