/*
 * Sends written bytes either into a pending buffer or, once that buffer is dropped, straight to
 * every target held in a dictionary keyed by byte tag. While the buffer exists, writes and flushes
 * touch only the buffer, and each target made by Fork, TakeTarget or CollectBytes is passed to the
 * buffer's ajlk. FlushTargets passes all targets to ajlk and then discards the buffer, but only
 * when there are at most four targets. The selected tag, set from the context's key count or from
 * a constructor argument, decides which target Fork and TakeTarget copy. Description, Position,
 * Length and CopyTo always throw.
 */
using System;
using System.Collections;

internal sealed class BroadcastStream : hhu, BlockCipher
{

	protected BaseMessage Context;

	/// <summary>
	/// Only the public constructor sets this; forks start with it null, so they write straight to
	/// their single target and SelectKey throws on them.
	/// </summary>
	private cww pending;

	private IDictionary targets;

	/// <summary>
	/// -1 marks that no tag has been chosen yet.
	/// </summary>
	private int selectedTag;

	internal BroadcastStream()
	{
		this.pending = new cww();
		this.targets = StreamUtil.CreateDictionary();
		this.selectedTag = -1;
	}

	private BroadcastStream(byte tag, BlockCipher target)
	{
		this.pending = null;
		this.targets = StreamUtil.CreateDictionary();
		this.selectedTag = (int)tag;
		this.targets[tag] = target;
	}

	public void SetContext(BaseMessage context)
	{
		this.Context = context;
	}

	public hhu ResolveSubstream()
	{
		int keyCount = this.Context.Keys().ykp();
		hhu result;
		// With no keys, the result is a new CompositeBlock's identity rather than this stream.
		if (keyCount == 0)
		{
			CompositeBlock block = new CompositeBlock();
			block.SetKey(this.Context);
			this.pending.ajlk(block);
			result = block.GetIdentity();
		}
		else
		{
			this.selectedTag = StreamIO.azej(keyCount);
			this.AddTarget((byte)this.selectedTag);
			result = this;
		}
		return result;
	}

	public void SelectKey(byte tag)
	{
		if (this.pending == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188376750));
		}
		this.AddTarget(tag);
	}

	public void Finish()
	{
		this.FlushTargets();
	}

	public hhu Fork()
	{
		byte tag = (byte)this.selectedTag;
		BlockCipher copy = StreamIO.azdz(tag, (BlockCipher)this.targets[tag]);
		if (this.pending != null)
		{
			this.pending.ajlk(copy);
		}
		BroadcastStream fork = new BroadcastStream(tag, copy);
		fork.SetContext(this.Context);
		return fork;
	}

	public BlockCipher TakeTarget()
	{
		this.FlushTargets();
		byte tag = (byte)this.selectedTag;
		BlockCipher result;
		if (this.pending != null)
		{
			BlockCipher target = StreamIO.azea(tag);
			this.pending.ajlk(target);
			result = target;
		}
		else
		{
			result = StreamIO.azdz(tag, (BlockCipher)this.targets[tag]);
		}
		return result;
	}

	public byte[] CollectBytes(byte tag)
	{
		BlockCipher target = (BlockCipher)this.targets[tag];
		if (target == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188376831) + gok.bgrq(tag) + StringPool.Lookup(-188376804));
		}
		target = StreamIO.azdz(tag, target);
		if (this.pending != null)
		{
			this.pending.ajlk(target);
		}
		return Decryptor.azak(target);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Description()
	{
		throw new InvalidOperationException(StringPool.Lookup(-188376592));
	}

	public int Position()
	{
		throw new InvalidOperationException(StringPool.Lookup(-188376592));
	}

	public int Length()
	{
		throw new InvalidOperationException(StringPool.Lookup(-188376592));
	}

	public void WriteByte(byte value)
	{
		if (this.pending != null)
		{
			this.pending.WriteByte(value);
			return;
		}
		foreach (BlockCipher target in this.targets.Values)
		{
			target.WriteByte(value);
		}
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		if (this.pending != null)
		{
			this.pending.Write(buffer, offset, count);
			return;
		}
		foreach (BlockCipher target in this.targets.Values)
		{
			target.WriteBytes(buffer, offset, count);
		}
	}

	public int CopyTo(byte[] buffer, int offset)
	{
		throw new InvalidOperationException(StringPool.Lookup(-188376592));
	}

	public void Flush()
	{
		if (this.pending != null)
		{
			this.pending.SetLength(0L);
			return;
		}
		foreach (BlockCipher target in this.targets.Values)
		{
			target.Flush();
		}
	}

	protected void FlushTargets()
	{
		if (this.pending != null)
		{
			// With more than four targets the buffer is kept, so writes keep going into it and a
			// later call can try again.
			if (this.targets.Count <= 4)
			{
				foreach (BlockCipher target in this.targets.Values)
				{
					this.pending.ajlk(target);
				}
				this.pending = null;
			}
		}
	}

	protected void AddTarget(byte tag)
	{
		// An existing target is kept, so selecting the same tag twice does not reset what was
		// already written to it.
		if (!this.targets.Contains(tag))
		{
			BlockCipher target = StreamIO.azea(tag);
			this.targets[tag] = target;
		}
	}
}
