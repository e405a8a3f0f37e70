/*
 * Routes Shuffle calls to a lazily built IShuffler kept in a slot, along with a flag that marks
 * whether CreateFallback or CreatePrimary produced it. The first Shuffle call runs
 * EnsureInitialized, which builds the slot once under the sync lock. It tries CreateFallback
 * unless primaryOnly is set. If a call served by a fallback instance throws, SwitchToPrimary swaps
 * in a primary instance under the same lock, and the call is retried once. Count and offset are
 * fixed at construction from the int that source.First().ezh() returns.
 */
using System;
using System.Security.Cryptography;
internal sealed class BoundedCodec : IShuffler, System.IDisposable {
	private readonly SourcePair source;
	private readonly bool enabled;
	private readonly bool primaryOnly;
	private readonly int count;
	private readonly int offset;
	/// <summary>
	/// Readers take the instance and its origin from a single read of current, and switching
	/// replaces the whole slot, so the two always match.
	/// </summary>
	private sealed class Slot {
		public bool isFallback;
		public IShuffler instance;
	}
	private BoundedCodec.Slot current;
	private bool initialized;
	private readonly object sync = new object();
	#region Constructors
	public BoundedCodec(bool enabled, SourcePair source, bool primaryOnly = false) {
		this.enabled = enabled;
		this.source = source;
		this.primaryOnly = primaryOnly;
		this.primaryOnly = true;
		int bitLength = source.First().ezh();
		count = ComputeCount(bitLength,enabled);
		offset = ComputeOffset(bitLength,enabled);
	}
	#endregion
	public bool IsEnabled() {
		return enabled;
	}
	public int GetCount() {
		return count;
	}
	public int GetOffset() {
		return offset;
	}
	/// <summary>
	/// When enabled, count is (bitLength-1)/8 and offset is (bitLength+7)/8; when disabled, the two
	/// are swapped. For 2048 with enabled true, count is 255 and offset is 256.
	/// </summary>
	private static int ComputeCount(int bitLength, bool enabled) {
		if(enabled) {
			return (bitLength - 1) / 8;
		} 
		return (bitLength + 7) / 8;
	}
	private static int ComputeOffset(int bitLength, bool enabled) {
		if(enabled) {
			return (bitLength + 7) / 8;
		} 
		return (bitLength - 1) / 8;
	}
	public int Shuffle(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset,System.Security.Cryptography.RandomNumberGenerator random) {
		this.EnsureInitialized();
		// The slot is copied to a local so the exception filter checks the instance this call
		// actually used, even if another thread replaces current meanwhile.
		BoundedCodec.Slot slot = current;
		try {
			return slot.instance.Shuffle(input,inputOffset,inputCount,output,outputOffset,random);
		}catch when (slot.isFallback) {
			SwitchToPrimary();
			slot = current;
			return slot.instance.Shuffle(input,inputOffset,inputCount,output,outputOffset,random);
		}
	}
	private void SwitchToPrimary() {
		object syncRoot = sync;
		bool lockTaken = false;
		try {
			System.Threading.Monitor.Enter(syncRoot,ref lockTaken);
			BoundedCodec.Slot slot = current;
			// Another caller may have switched already while this one waited for the lock, so an
			// existing primary slot is kept as is.
			if(!slot.isFallback) {
				return;
			} 
			try {
				System.IDisposable disposable = slot.instance as System.IDisposable;
				if(disposable != null) {
					disposable.Dispose();
				} 
			} catch {}
			IShuffler created = CreatePrimary(enabled,source);
			if(created == null) {
				throw new System.InvalidOperationException();
			} 
			current = new BoundedCodec.Slot() {isFallback = false, instance = created};
		} finally {
			if(lockTaken) {
				System.Threading.Monitor.Exit(syncRoot);
			} 
		}
	}
	private void EnsureInitialized() {
		// Double-checked: initialized becomes true only after current is assigned, so a true value
		// means the slot is ready.
		if(initialized) {
			return;
		} 
		object syncRoot = sync;
		bool lockTaken = false;
		try {
			System.Threading.Monitor.Enter(syncRoot,ref lockTaken);
			if(initialized) {
				return;
			} 
			IShuffler created = null;
			if(!primaryOnly) {
				created = CreateFallback(enabled, source);
			} 
			if(created != null) {
				current = new BoundedCodec.Slot() {isFallback = true, instance = created};
			} else {
				created = CreatePrimary(enabled,source);
				if(created == null) {
					throw new System.InvalidOperationException();
				} 
				current = new BoundedCodec.Slot() {isFallback = false, instance = created};
			} 
			initialized = true;
		} finally {
			if(lockTaken) {
				System.Threading.Monitor.Exit(syncRoot);
			} 
		}
	}
	protected IShuffler CreatePrimary(bool enabled, SourcePair source) {
		return new CipherWrapper(enabled,source);
	}
	protected IShuffler CreateFallback(bool enabled, SourcePair source) {
		return CryptoEngine.Create(enabled,source);
	}
	public void Dispose() {
		System.IDisposable disposable = current?.instance as System.IDisposable;
		if(disposable != null) {
			disposable.Dispose();
			current = null;
		} 
	}
}
