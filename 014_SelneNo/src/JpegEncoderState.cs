/*
 * Holds one JPEG encoder's settings and progress: the restart interval, sample mode, scan mode,
 * block, component and MCU counters, restart and end flags, four DC table lists and a four-entry
 * int table. Configure stores the settings and then runs the progressive or the sequential setup,
 * and WriteBlock splits on the same scan mode. Disposing the object disposes the DC table lists it
 * holds.
 */
using System;

internal sealed partial class JpegEncoderState : SelneNo.DisposableObject
{
    /// <summary>
    /// Pool supplied at construction and returned unchanged by GetFrame.
    /// </summary>
    private readonly BufferPool2 bufferPool;
    private bool initialized;
    private bool finished;
    private int restartInterval;
    private int sampleMode;
    private BufferedList<byte>[] dcTables;
    private int[] quantTables;
    private byte[] scratchBuffer;
    private DrawMode scanMode;
    private int blockCount;
    private int componentIndex;
    private int mcuCount;
    private bool hasRestart;
    private bool hasEof;

    public JpegEncoderState(BufferPool2 pool)
    {
        this.bufferPool = pool;
        // Starts with four empty slots; disposal skips any slot still left null.
        this.SetDcTables(new BufferedList<byte>[4]);
        this.SetQuantTables(new int[4]);
    }

    public int GetRestartInterval() => this.restartInterval;

    public void SetRestartInterval(int value)
    {
        this.restartInterval = value;
    }

    public int GetSampleMode() => this.sampleMode;

    public void SetSampleMode(int value)
    {
        this.sampleMode = value;
    }

    public BufferedList<byte>[] GetDcTables() => this.dcTables;

    private void SetDcTables(BufferedList<byte>[] value)
    {
        this.dcTables = value;
    }

    public int[] GetQuantTables() => this.quantTables;

    private void SetQuantTables(int[] value)
    {
        this.quantTables = value;
    }

    public byte[] GetScratchBuffer() => this.scratchBuffer;

    public void SetScratchBuffer(byte[] value)
    {
        this.scratchBuffer = value;
    }

    public DrawMode GetScanMode() => this.scanMode;

    private void SetScanMode(DrawMode value)
    {
        this.scanMode = value;
    }

    public int GetBlockCount() => this.blockCount;

    public void SetBlockCount(int value)
    {
        this.blockCount = value;
    }

    public int GetComponentIndex() => this.componentIndex;

    public void SetComponentIndex(int value)
    {
        this.componentIndex = value;
    }

    public int GetMcuCount() => this.mcuCount;

    public void SetMcuCount(int value)
    {
        this.mcuCount = value;
    }

    public bool GetHasRestart() => this.hasRestart;

    public void SetHasRestart(bool value)
    {
        this.hasRestart = value;
    }

    public bool GetHasEof() => this.hasEof;

    public void SetHasEof(bool value)
    {
        this.hasEof = value;
    }

    public BufferPool2 GetFrame() => this.bufferPool;

    public void Configure(int restart, int sample, DrawMode mode)
    {
        this.SetSampleMode(sample);
        this.SetRestartInterval(restart);
        this.SetScanMode(mode);
        // The mode is stored before it is read back here, so the chosen setup runs only after all
        // three values are set.
        DrawMode currentMode = this.GetScanMode();
        if (currentMode == DrawMode.Progressive)
        {
            this.ConfigureProgressive();
            return;
        }
        this.ConfigureSequential();
    }

    /// <summary>
    /// The row stride is the first entry of the int table, and each column adds 4: with a stride of
    /// 32, column 2 and row 3 give 96 + 8 = 104.
    /// </summary>
    public int ComputeCoefficientIndex(int column, int row) => row * this.GetQuantTables()[0] + column * 4;

    public void SetInitialized(bool value)
    {
        this.initialized = value;
    }

    public void WriteBlock(BufferedList<int> block)
    {
        DrawMode currentMode = this.GetScanMode();
        if (currentMode == DrawMode.Progressive)
        {
            this.WriteProgressiveBlock(block);
            return;
        }
        this.WriteSequentialBlock(block);
    }

    protected override void ReleaseManagedResources()
    {
        // Disposes each non-null DC table list before the base class releases its own resources.
        foreach (IDisposable disposable in this.GetDcTables())
        {
            if (disposable != null)
                disposable.Dispose();
        }
        base.ReleaseManagedResources();
    }
}
