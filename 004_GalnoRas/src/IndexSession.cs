/*
 * Keeps one extraction session per source path for a search index and wires the session's
 * callbacks back into the index. Setting a path tears down any current session and starts a fresh
 * one with a random name, and the session's completion signal triggers the same stop-and-start
 * cycle. Documents and image records reported by the session are indexed, and text transforms run
 * a search on the index.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search;
using System;
internal sealed class IndexSession
{
    private readonly ISearchIndex index;
    private readonly System.Guid id;
    private readonly GalnoRas.Search.Options.IndexType indexType;
    private readonly System.Random random;
    private string sourcePath;
    private ExtractionSession session;

    public IndexSession(ISearchIndex index, System.Guid id, GalnoRas.Search.Options.IndexType indexType)
    {
        this.index = index;
        this.id = id;
        this.indexType = indexType;
        // Seeded from the id hash XOR the current time hash, so sessions for the same id are
        // unlikely to repeat a name suffix.
        random = new System.Random(id.GetHashCode() ^ DateTime.Now.GetHashCode());
    }

    public void SetSourcePath(string path)
    {
        sourcePath = path;
        // Stopping first removes the old session's handlers and disposes it before its replacement
        // is created.
        StopSession();
        StartSession();
    }

    public void ResetIndex()
    {
        // Only here is a stop request sent before disconnecting. Afterwards no session exists
        // until SetSourcePath is called again.
        if (session != null)
        {
            session.SendStopRequest();
        }

        StopSession();
    }

    public GalnoRas.Search.Common.ExtractedData ExtractData(GalnoRas.Search.Common.Document document, GalnoRas.Search.Options.ExtractionOptions options, System.TimeSpan timeout)
    {
        // Requires a live session, so SetSourcePath must have been called since construction or
        // since the last ResetIndex.
        return session.Extract(document, options, timeout);
    }

    private void StartSession()
    {
        string name = CreateSessionName();
        session = new ExtractionSession(indexType, sourcePath, name);
        session.AddCompletedHandler((System.Action<string>)IndexDocument);
        session.AddCompletedHandler((System.Action<ImageIndexRecord>)IndexImageRecord);
        session.AddTextTransform((Func<string, string>)TransformText);
        session.AddCompletedHandler((System.Action)RestartSession);
        session.Connect();
    }

    private string CreateSessionName()
    {
        int number = random.Next();
        // The name is the first 8 characters of the Guid plus the random number as 8 lowercase hex
        // digits; for example, id 1a2b3c4d-… with 255 gives "1a2b3c4d-000000ff".
        string text = id.ToString().Substring(0, 8) + "-" + number.ToString("x8");
        return text;
    }

    private void StopSession()
    {
        if (session != null)
        {
            // Handlers are removed through the same method groups that were added, so the
            // delegates compare equal and removal matches.
            session.RemoveCompletedHandler((System.Action<string>)IndexDocument);
            session.RemoveCompletedHandler((System.Action<ImageIndexRecord>)IndexImageRecord);
            session.RemoveTextTransform((Func<string, string>)TransformText);
            session.RemoveCompletedHandler((System.Action)RestartSession);
            session.Disconnect();
            session.Dispose();
            session = null;
        }
    }

    private void RestartSession()
    {
        StopSession();
        StartSession();
    }

    private string TransformText(string text)
    {
        return index.Search(text);
    }

    private void IndexImageRecord(ImageIndexRecord record)
    {
        index.IndexImages(record.Text(), record.GetKeywords(), record.GetCount(), record.GetFrames(), record.GetStream());
    }

    private void IndexDocument(string path)
    {
        index.Index(path, false);
    }
}
