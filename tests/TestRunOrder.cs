using Xunit;

// The programs under test share process-wide state (Console.Out, the current directory, TEMP folders, the WinForms
// clipboard, loopback servers), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
