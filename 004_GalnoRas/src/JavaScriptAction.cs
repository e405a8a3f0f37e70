using System;

/// <summary>
/// (Internal use only) PDF action that runs a JavaScript script.
/// </summary>
internal class JavaScriptAction : PdfActionWriter
{
    private String _script;

    internal override string ActionType => "JavaScript";

    internal override void WriteActionEntries(PdfWriter writer)
    {
        // The script text is written as the /JS entry that a PDF JavaScript action carries.
        writer.WriteEntry("/JS", GetScript(), true);
    }

    internal String GetScript()
    {
        return _script;
    }

    internal void SetScript(String value)
    {
        _script = value;
    }
}
