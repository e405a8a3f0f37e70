/*
 * Wraps a stream so that each overridden read, write, seek and property first checks that the
 * wrapper is not disposed, then forwards to the inner stream and records the file position. When
 * the inner stream throws ObjectDisposedException, most members call TryReopen, which reopens the
 * backing file by name at the recorded position, and then repeat the operation. Without a file
 * behind the stream, the exception is rethrown. A reference count governs disposal: the wrapper is
 * marked disposed, and on explicit disposal the inner stream is closed, only once the count is
 * zero or below.
 */
using System;
using System.IO;
using System.Threading;
internal sealed class LockProvider : Stream, ReaderBase3 {
	private Stream innerStream;
	private readonly object syncRoot;
	private bool disposed;
	/// <summary>
	/// Position of the inner file stream after the last successful operation; TryReopen seeks the
	/// reopened file back to it.
	/// </summary>
	private long lastPosition;
	/// <summary>
	/// Access mode used when reopening: Read, unless the wrapped FileStream can write, in which
	/// case Write or ReadWrite.
	/// </summary>
	private FileAccess fileAccess=FileAccess.Read;
	/// <summary>
	/// Number of holders. It starts at 1 for the creator, AddRef and Release change it, and
	/// disposal takes effect only at zero or below.
	/// </summary>
	private int refCount=1;
	public LockProvider(Stream stream) {
		if(stream==null) {
			throw new ArgumentNullException(ResourceStrings.GetString(-1405838670));
		}
		innerStream=stream;
		// If the wrapped stream is itself a ReaderBase3, its lock object is reused, so stacked
		// wrappers over one stream lock the same object.
		this.syncRoot=LockProvider.GetSyncRoot(stream);
		FileStream fileStream=stream as FileStream;
		if(fileStream!=null&&fileStream.CanWrite) {
			fileAccess=fileStream.CanRead?FileAccess.ReadWrite:FileAccess.Write;
		}
		SavePosition();
	}
	~LockProvider() {
		if(!IsDisposed()) {
			try {
				// Sets the count to 1 and calls Dispose(false), which only calls
				// StreamPool.d().DGiFd(this) and leaves the inner stream open; with the count at 1
				// the disposed flag stays false.
				refCount=1;
				Dispose(false);
				return;
			} catch {
				return;
			}
		}
	}
	public int GetRefCount() {
		return refCount;
	}
	public object SyncRoot() {
		return this.syncRoot;
	}
	public override long Position {
		get {
			this.ThrowIfDisposed();
			long result=0L;
			try {
				// On ObjectDisposedException the file is reopened and the getter runs again; if
				// reopening fails, the original exception propagates. The members below follow the
				// same pattern.
				result=innerStream.Position;
			} catch(ObjectDisposedException) {
				if(!this.TryReopen()) {
					throw;
				}
				return Position;
			}
			return result;
		}
		set {
			this.ThrowIfDisposed();
			try {
				innerStream.Position=value;
				// Recording the position after the move keeps the reopen position in step with
				// explicit seeks.
				SavePosition();
			} catch(ObjectDisposedException) {
				if(!this.TryReopen()) {
					throw;
				}
				Position=value;
			}
		}
	}
	public override long Length {
		get {
			this.ThrowIfDisposed();
			long result=0L;
			try {
				result=innerStream.Length;
			} catch(ObjectDisposedException) {
				if(!this.TryReopen()) {
					throw;
				}
				return Length;
			}
			return result;
		}
	}
	public override bool CanRead {
		get {
			this.ThrowIfDisposed();
			bool result=false;
			try {
				result=innerStream.CanRead;
			} catch(ObjectDisposedException) {
				if(!this.TryReopen()) {
					throw;
				}
				return CanRead;
			}
			return result;
		}
	}
	public override bool CanSeek {
		get {
			this.ThrowIfDisposed();
			bool result=false;
			try {
				result=innerStream.CanSeek;
			} catch(ObjectDisposedException) {
				if(!this.TryReopen()) {
					throw;
				}
				return CanSeek;
			}
			return result;
		}
	}
	public override bool CanWrite {
		get {
			this.ThrowIfDisposed();
			bool result=false;
			try {
				result=innerStream.CanWrite;
			} catch(ObjectDisposedException) {
				if(!this.TryReopen()) {
					throw;
				}
				return CanWrite;
			}
			return result;
		}
	}
	public Stream GetInnerStream() {
		return innerStream;
	}
	public bool IsDisposed() {
		return this.disposed;
	}
	private void SetDisposed(bool value) {
		this.disposed=value;
	}
    public static object GetSyncRoot(Stream stream) {
        return LockProvider.GetSyncRootOr(stream,new object());
    }
    public static object GetSyncRootOr(Stream stream, object fallback) {
        ReaderBase3 reader=stream as ReaderBase3;
        if(reader==null) {
            return fallback;
        }
        return reader.SyncRoot();
    }
    /// <summary>
    /// Follows ByteSource links through KziFd until it reaches a LockProvider; any other object, or
    /// null, ends the search with false.
    /// </summary>
    public static bool TryUnwrap(object source,out LockProvider provider) {
        object current=source;
        while(current!=null) {
            if(current is ByteSource) {
                current=(current as ByteSource).KziFd();
            }
            else {
                if(current is LockProvider) {
                    provider=(LockProvider)current;
                    return true;
                }
                current=null;
            }
        }
        provider=null;
        return false;
    }
	/// <summary>
	/// Interlocked keeps the count consistent when holders add or release references from different
	/// threads.
	/// </summary>
	public int AddRef() {
		return Interlocked.Increment(ref refCount);
	}
	public int Release() {
		return Interlocked.Decrement(ref refCount);
	}
	public override void Flush() {
		this.ThrowIfDisposed();
		try {
			innerStream.Flush();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			Flush();
		}
	}
	public void WriteAll(byte[] buffer) {
		this.ThrowIfDisposed();
		try {
			if(buffer==null) {
				throw new ArgumentNullException(ResourceStrings.GetString(-1405838663));
			}
			innerStream.Write(buffer,0,buffer.Length);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			WriteAll(buffer);
		}
	}
	public override void WriteByte(byte value) {
		this.ThrowIfDisposed();
		try {
			innerStream.WriteByte(value);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			WriteByte(value);
		}
	}
	public int ReadInto(byte[] buffer) {
		this.ThrowIfDisposed();
		int result=0;
		try {
			if(buffer==null) {
				throw new ArgumentNullException(ResourceStrings.GetString(-1405838644));
			}
			result=innerStream.Read(buffer,0,buffer.Length);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			return ReadInto(buffer);
		}
		return result;
	}
	public byte[] ReadAllBytes() {
		this.ThrowIfDisposed();
		if(Length==0L) {
			return new byte[0];
		}
		return ReadRange(0L,Length);
	}
	public byte[] ReadRange(long offset,long count) {
		this.ThrowIfDisposed();
		byte[] result=null;
		// count is decremented by the loop, so the original value is kept for the retry after a
		// reopen.
		long requested=count;
		try {
			// On an empty stream offset 0 already equals Length, so ReadAllBytes returns before calling this.
			if(offset>=Length||offset<0L) {
				throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405838637),ResourceStrings.GetString(-1405837354));
			}
			if(count>Length) {
				throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405838618),ResourceStrings.GetString(-1405837546));
			}
			// Example with Length 10: offset 4 with count 6 passes, while offset 4 with count 7
			// throws.
			if(count+offset>Length&&count>0L) {
				throw new ArgumentException(ResourceStrings.GetString(-1405837497));
			}
			// A non-seekable stream can only be read when it already stands at offset.
			if(innerStream.CanSeek) {
				Position=offset;
			}
			else if(Position!=offset) {
				throw new DataException3(ResourceStrings.GetString(-1405839226));
			}
			result=new byte[count];
			long copied=0L;
			byte[] chunk=new byte[4096];
			while(count>0L) {
				int toRead=(int)Math.Min((long)chunk.Length,count);
				// Reads in chunks of up to 4096 bytes, and a chunk that comes back short throws
				// instead of being retried; a count of 10000 reads 4096, 4096, then 1808.
				if(innerStream.Read(chunk,0,toRead)!=toRead) {
					throw new DataException3(ResourceStrings.GetString(-1405838917)+toRead.ToString()+ResourceStrings.GetString(-1405838858));
				}
				Array.Copy(chunk,0L,result,copied,(long)toRead);
				copied+=toRead;
				count-=toRead;
			}
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			return ReadRange(offset,requested);
		}
		return result;
	}
	public override int Read(byte[] buffer,int offset,int count) {
		this.ThrowIfDisposed();
		int result=0;
		try {
			result=innerStream.Read(buffer,offset,count);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			return Read(buffer,offset,count);
		}
		return result;
	}
	public override int ReadByte() {
		this.ThrowIfDisposed();
		int result=0;
		try {
			result=innerStream.ReadByte();
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			return ReadByte();
		}
		return result;
	}
	public override long Seek(long offset,SeekOrigin origin) {
		this.ThrowIfDisposed();
		long result=0L;
		try {
			result=innerStream.Seek(offset,origin);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			return Seek(offset,origin);
		}
		return result;
	}
	public override void SetLength(long value) {
		this.ThrowIfDisposed();
		try {
			innerStream.SetLength(value);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			SetLength(value);
		}
	}
	public override void Write(byte[] buffer,int offset,int count) {
		this.ThrowIfDisposed();
		try {
			innerStream.Write(buffer,offset,count);
			SavePosition();
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			Write(buffer,offset,count);
		}
	}
	public void CopyRemainingTo(Stream destination) {
		// Copies at most Length bytes starting from the current position, and stops early when a
		// read returns 0.
		this.CopyBytesTo(destination,4096,Length);
	}
	public override IAsyncResult BeginRead(byte[] buffer,int offset,int count,AsyncCallback callback,object state) {
		this.ThrowIfDisposed();
		// The asynchronous calls are forwarded without the reopen retry; EndRead and EndWrite
		// record the new position.
		return innerStream.BeginRead(buffer,offset,count,callback,state);
	}
	public override IAsyncResult BeginWrite(byte[] buffer,int offset,int count,AsyncCallback callback,object state) {
		this.ThrowIfDisposed();
		return innerStream.BeginWrite(buffer,offset,count,callback,state);
	}
	public override int EndRead(IAsyncResult asyncResult) {
		this.ThrowIfDisposed();
		int read=innerStream.EndRead(asyncResult);
		SavePosition();
		return read;
	}
	public override void EndWrite(IAsyncResult asyncResult) {
		this.ThrowIfDisposed();
		innerStream.EndWrite(asyncResult);
		SavePosition();
	}
	public override void Close() {
		// The finalizer is suppressed only when disposal took effect, that is, when the count has
		// reached zero or below.
		Dispose(true);
		if(IsDisposed()) {
			GC.SuppressFinalize(this);
		}
	}
	protected void ReleaseInner() {
		lock(SyncRoot()) {
			// The wrapper is passed to StreamPool.d().DGiFd on every call, but the inner stream is
			// disposed only when the count is zero or below.
			StreamPool.d().DGiFd(this);
			if(innerStream!=null&&!IsDisposed()&&refCount<=0) {
				innerStream.Dispose();
				innerStream=null;
			}
		}
	}
	protected void ThrowIfDisposed() {
		if(IsDisposed()) {
			throw new ObjectDisposedException(this.GetType().Name);
		}
	}
	protected override void Dispose(bool disposing) {
		if(IsDisposed()) {
			return;
		}
		lock(SyncRoot()) {
			try {
				if(disposing) {
					ReleaseInner();
					return;
				}
				StreamPool.d().DGiFd(this);
				return;
			} finally {
				// Runs on both paths, so the wrapper counts as disposed only when the count has
				// dropped to zero or below; while holders remain, it stays usable.
				this.SetDisposed((refCount<=0));
			}
		}
	}
	private bool TryReopen() {
		bool reopened;
		FileStream fileStream;
		bool result;
		lock(SyncRoot()) {
			reopened=false;
			LockProvider provider;
			// Reopening needs a file name, so only a wrapper whose inner stream is a FileStream
			// can be restored.
			if(TryUnwrap(this,out provider)) {
				fileStream=provider.GetInnerStream() as FileStream;
				if(fileStream!=null) {
					// The file is reopened by name with its original access and read sharing, and
					// resumes at the last recorded position.
					innerStream=File.Open(fileStream.Name,FileMode.Open,fileAccess,FileShare.Read);
					innerStream.Position=lastPosition;
					reopened=true;
				}
			}
			result=reopened;
		}
		return result;
	}
	private void SavePosition() {
		// Positions are recorded only for seekable file streams, the only kind TryReopen restores.
		if(innerStream is FileStream&&innerStream.CanSeek) {
			lastPosition=innerStream.Position;
		}
	}
	private void CopyBytesTo(Stream destination,int bufferSize,long count) {
		this.ThrowIfDisposed();
		try {
			if(destination==null) {
				throw new ArgumentNullException(ResourceStrings.GetString(-1405838611));
			}
			// Copying into the same inner stream is refused, whether the destination is that
			// stream directly or another wrapper around it.
			if(destination==innerStream||destination is LockProvider&&((LockProvider)destination).GetInnerStream()==innerStream) {
				throw new DataException3(ResourceStrings.GetString(-1405846619));
			}
			if(bufferSize<=0) {
				throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405838608),ResourceStrings.GetString(-1405839136));
			}
			// The buffer is no larger than the number of bytes to copy; with a count of 0 it is
			// empty and the loop does not run.
			byte[] buffer=new byte[Math.Min((long)bufferSize,count)];
			int read;
			while(count>0L&&(read=innerStream.Read(buffer,0,(int)Math.Min((long)buffer.Length,count)))>0) {
				destination.Write(buffer,0,read);
				count-=read;
				SavePosition();
			}
		} catch(ObjectDisposedException) {
			if(!this.TryReopen()) {
				throw;
			}
			// count has already been reduced by the bytes copied, so the retry copies only the
			// remainder.
			this.CopyBytesTo(destination,bufferSize,count);
		}
	}
	/// <summary>
	/// Identifies a stream for lookups. Two keys that both carry a file name are equal when the
	/// names match, so separate FileStreams on one path count as the same; otherwise the streams'
	/// own Equals decides. The hash uses the name when one is present.
	/// </summary>
	internal sealed class StreamKey : System.Collections.Generic.EqualityComparer<LockProvider.StreamKey>, IEquatable<LockProvider.StreamKey> {
		private readonly Stream stream;
		private readonly string fileName;
		public StreamKey(Stream stream) {
			if(stream==null) {
				throw new ArgumentNullException(ResourceStrings.GetString(-1405838673));
			}
			this.stream=stream;
			FileStream fileStream=stream as FileStream;
			if(fileStream!=null) {
				this.fileName=fileStream.Name;
			}
		}
		public string GetFileName() {
			return this.fileName;
		}
		public Stream GetStream() {
			return stream;
		}
		public static bool operator ==(LockProvider.StreamKey left,LockProvider.StreamKey right) {
			// Null operands are handled here because calling Equals on a null left side would
			// throw.
			if(left is null||right is null) {
				return object.Equals(left,right);
			}
			return left.Equals(right);
		}
		public static bool operator !=(LockProvider.StreamKey left,LockProvider.StreamKey right) {
			if(left is null||right is null) {
				return !object.Equals(left,right);
			}
			return !left.Equals(right);
		}
		public override bool Equals(LockProvider.StreamKey left,LockProvider.StreamKey right) {
			// left==null goes through the operator above, which compares null operands with
			// object.Equals and so does not recurse.
			if(left==null&&right==null) {
				return true;
			}
			if(left==null||right==null) {
				return false;
			}
			if(!string.IsNullOrEmpty(left.fileName)&&!string.IsNullOrEmpty(right.fileName)) {
				return left.fileName==right.fileName;
			}
			return left.stream.Equals(right.stream);
		}
		public bool Equals(LockProvider.StreamKey other) {
			if(other==null) {
				return false;
			}
			if(!string.IsNullOrEmpty(this.fileName)&&!string.IsNullOrEmpty(other.fileName)) {
				return this.fileName==other.fileName;
			}
			return stream.Equals(other.stream);
		}
		public override bool Equals(object obj) {
			if(obj==null) {
				return false;
			}
			StreamKey key=obj as StreamKey;
			if(key==null) {
				return false;
			}
			return Equals(key);
		}
		public override int GetHashCode(LockProvider.StreamKey key) {
			if(!string.IsNullOrEmpty(key.fileName)) {
				return key.fileName.GetHashCode();
			}
			return key.stream.GetHashCode();
		}
		public override int GetHashCode() {
			if(!string.IsNullOrEmpty(this.fileName)) {
				return this.fileName.GetHashCode();
			}
			return stream.GetHashCode();
		}
	}
}
