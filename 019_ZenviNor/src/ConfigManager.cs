/*
 * Provides one lazily created instance, built under a lock; its constructor runs an entry of an
 * embedded script resource with the instance as the only argument. A boolean flag can be set and
 * read. ReleaseIfIdle runs another resource entry only when isActive is true and the shared usage
 * counter reports zero.
 */
using System.IO;

internal sealed class ConfigManager
{
    private static ConfigManager codeItem;
    private bool isActive;
    private bool flagState;

    private ConfigManager()
    {
        this.Initialize();
    }

    private static readonly object Initlocker = new object();

    public static ConfigManager GetInstance()
    {
        // Every call takes the lock, even after creation, so concurrent first calls share a single
        // instance.
        lock (Initlocker)
        {
            if (codeItem == null) codeItem = new ConfigManager();
            return codeItem;
        }
    }

    public void SetFlagState(bool write)
    {
        flagState = write;
    }

    public bool GetFlagState()
    {
        var instance = this;
        var res = instance.flagState;
        return res;
    }

    public void ReleaseIfIdle()
    {
        // This returns early while the instance is inactive or the counter is above zero; either
        // case skips the shutdown report.
        if (!isActive || Hub.activeCounter.GetCount() > 0)
            return;
        Hub.ReportShutdown();
    }

    private void Initialize()
    {
        var args = new object[1];
        args[0] = this;
        ScriptHost host = EmbeddedResourceHelper.GetInstance();
        Stream stream = EmbeddedResourceHelper.GetResourceStream();
        host.Execute(stream, "f.AU.-n-VZ", args);
    }

    private static class Hub
    {
        public static UsageCounter activeCounter;

        public static void ReportShutdown()
        {
            ScriptHost host = EmbeddedResourceHelper.GetInstance();
            Stream stream = EmbeddedResourceHelper.GetResourceStream();
            host.Execute(stream, "SLlHI-n-VW", null);
        }

        public static void ReportWarning()
        {
            ScriptHost host = EmbeddedResourceHelper.GetInstance();
            Stream stream = EmbeddedResourceHelper.GetResourceStream();
            host.Execute(stream, "fI\\^/-n-VW", null);
        }
    }
}
