/// <summary>
/// Holds five values set in the constructor and never changed, since there are no setters. Each
/// getter returns one field: GetSignature returns totalTime, GetMajor returns numOfMinutes,
/// GetMinor returns numOfSeconds, GetBuild returns numOfFrames and GetRevision returns fps.
/// </summary>
internal sealed class RecordHeader4
{
    private uint totalTime;
    private ushort numOfMinutes;
    private ushort numOfSeconds;
    private ushort numOfFrames;
    private ushort fps;

    internal RecordHeader4(
        uint totalTime, 
        ushort numOfMinutes, 
        ushort numOfSeconds, 
        ushort numOfFrames, 
        ushort fps)
    {
        this.totalTime = totalTime;
        this.numOfMinutes = numOfMinutes;
        this.numOfSeconds = numOfSeconds;
        this.numOfFrames = numOfFrames;
        this.fps = fps;
    }

    public uint GetSignature()
    {
        return totalTime;
    }

    public ushort GetMajor()
    {
        return numOfMinutes;
    }

    public ushort GetMinor()
    {
        return numOfSeconds;
    }

    public ushort GetBuild()
    {
        return numOfFrames;
    }

    public ushort GetRevision()
    {
        return fps;
    }
}
