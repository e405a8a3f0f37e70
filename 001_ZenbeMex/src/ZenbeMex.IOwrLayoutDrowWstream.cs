/*
 * Gathers bytes in a buffer rented from a shared pool, with position counting how many leading
 * bytes are in use. The bytes are sent either synchronously to any stream through WriteTo, or
 * asynchronously to the stream given at construction through FlushAsync. Reserve, GetRemaining and
 * GetUnflushedBytes work only on position. Release and Dispose both run dgmq before handing the
 * buffer back to the pool. Reset rents a new buffer and sets position back to zero.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed partial class BufferedWriteStream : PipeWriterBase, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte[] buffer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int position;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Stream innerStream;

  /// <summary>
  /// Leaves buffer null, so an instance from Create has no buffer until Reset rents one. Until
  /// then, any member that reads buffer.Length would throw.
  /// </summary>
  private BufferedWriteStream()
  {
  }

  public BufferedWriteStream(int size)
    : this()
  {
    this.buffer = ArrayBufferFactory<byte>.GetInstance().Rent(size);
    this.position = 0;
  }

  public BufferedWriteStream(int size, Stream stream)
    : this(size)
  {
    // Only this constructor sets innerStream, the stream that FlushAsync writes to.
    this.innerStream = stream;
  }

  public int GetPosition() => this.position;

  [AsyncStateMachine(typeof (BufferedWriteStream.FlushAsyncStateMachine))]
  public override TaskResult<TextFlags2> FlushAsync(CancellationToken cancellationToken = default (CancellationToken))
  {
    BufferedWriteStream.FlushAsyncStateMachine stateMachine = default (BufferedWriteStream.FlushAsyncStateMachine);
    stateMachine.Builder = AsyncBuilder<TextFlags2>.eprl();
    stateMachine.owner = this;
    stateMachine.cancellationToken = cancellationToken;
    stateMachine.State = -1;
    stateMachine.Builder.eprm<BufferedWriteStream.FlushAsyncStateMachine>(ref stateMachine);
    return stateMachine.Builder.eprq();
  }

  public int GetCapacity() => this.buffer.Length;

  [SpecialName]
  public override bool IsCompleteAsyncEnabled() => true;

  /// <summary>
  /// Gives the free space left in the rented array; for example, length 4096 with position 1000
  /// gives 3096.
  /// </summary>
  public int GetRemaining() => this.buffer.Length - this.position;

  public void Flush() => this.dgmq();

  public void Release()
  {
    this.dgmq();
    byte[] array = this.buffer;
    this.buffer = (byte[]) null;
    ArrayBufferFactory<byte>.GetInstance().Return(array, false);
  }

  public void Dispose()
  {
    // A null buffer means it was already returned to the pool, so a repeated Dispose does nothing.
    if (this.buffer == null)
      return;
    this.dgmq();
    byte[] array = this.buffer;
    this.buffer = (byte[]) null;
    ArrayBufferFactory<byte>.GetInstance().Return(array, false);
  }

  public void Reset(int size)
  {
    this.buffer = ArrayBufferFactory<byte>.GetInstance().Rent(size);
    this.position = 0;
  }

  public static BufferedWriteStream Create() => new BufferedWriteStream();

  /// <summary>
  /// Moves position forward without writing into buffer, so those bytes count as used with whatever
  /// the array already holds.
  /// </summary>
  public override void Reserve(int count) => this.position += count;

  [SpecialName]
  public override long GetUnflushedBytes() => (long) this.position;

  /// <summary>
  /// Writes only the first position bytes and leaves position unchanged.
  /// </summary>
  internal void WriteTo(Stream stream) => stream.Write(this.buffer, 0, this.position);

  [StructLayout(LayoutKind.Auto)]
  private struct FlushAsyncStateMachine : IAsyncStateMachine
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int State;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public AsyncBuilder<TextFlags2> Builder;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BufferedWriteStream owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CancellationToken cancellationToken;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ConfiguredTaskAwaitable.ConfiguredTaskAwaiter awaiter;

    [DebuggerHidden]
    void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine) => this.Builder.eprn(stateMachine);

    void IAsyncStateMachine.MoveNext()
    {
      BufferedWriteStream stream = this.owner;
      TextFlags2 result;
      try
      {
        ConfiguredTaskAwaitable.ConfiguredTaskAwaiter currentAwaiter;
        if (this.State != 0)
        {
          // On first entry, starts writing the used part of buffer to innerStream.
          // ConfigureAwait(false) means the continuation does not resume on the captured context.
          currentAwaiter = stream.innerStream.WriteAsync(stream.buffer, 0, stream.position, this.cancellationToken).ConfigureAwait(false).GetAwaiter();
          if (!currentAwaiter.IsCompleted)
          {
            // While the write is still pending, state 0 and the saved awaiter make the resumed
            // call take the else branch.
            this.State = 0;
            this.awaiter = currentAwaiter;
            this.Builder.eprs<ConfiguredTaskAwaitable.ConfiguredTaskAwaiter, BufferedWriteStream.FlushAsyncStateMachine>(ref currentAwaiter, ref this);
            return;
          }
        }
        else
        {
          currentAwaiter = this.awaiter;
          this.awaiter = new ConfiguredTaskAwaitable.ConfiguredTaskAwaiter();
          this.State = -1;
        }
        // Rethrows any failure of the write, which the catch turns into a faulted task. dgmq,
        // reached through Flush, runs only after the write succeeded.
        currentAwaiter.GetResult();
        stream.Flush();
        result = new TextFlags2(false, false);
      }
      catch (Exception ex)
      {
        this.State = -2;
        this.Builder.eprp(ex);
        return;
      }
      this.State = -2;
      this.Builder.epro(result);
    }
  }
}
