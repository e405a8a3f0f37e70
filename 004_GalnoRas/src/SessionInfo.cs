using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Represents a current state of the program.
/// </summary>
internal sealed class SessionInfo
{
    private string _name;
    private List<string> _tags;
    private readonly Stopwatch _timer;
    private DateTime _startTime;
    private readonly string _currentVersion;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public SessionInfo()
    {
        SetTags(new List<string>());
        _timer = new Stopwatch();
        // Read once from the executing assembly's file version when the object is created.
        _currentVersion = GetAssemblyFileVersion();
    }

    public string GetName()
    {
        return _name;
    }

    public void SetName(string name)
    {
        _name = name;
    }

    public List<string> GetTags()
    {
        return _tags;
    }

    public void SetTags(List<string> tags)
    {
        _tags = tags;
    }

    public DateTime GetStartedAt()
    {
        return _startTime;
    }

    private void SetStartedAt(DateTime startTime)
    {
        _startTime = startTime;
    }

    /// <summary>
    /// Returns current version of application.
    /// </summary>
    public string GetVersion()
    {
        return _currentVersion;
    }

    /// <summary>
    /// Returns version of current dll.
    /// </summary>
    private static string GetAssemblyFileVersion()
    {           
        return System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
    }

    /// <summary>
    /// Starts timer
    /// </summary>
    public void StartTimer()
    {
        // The Stopwatch adds time across Start and Stop pairs because it is never reset.
        _timer.Start();
    }

    public void StopTimer()
    {
        _timer.Stop();
        // The time recorded here is when the timer stops.
        SetStartedAt(DateTime.Now);
    }

    public string GetElapsedText()
    {
        // TimeSpan's default format, for example "00:01:05.1234567".
        return _timer.Elapsed.ToString();
    }
}
