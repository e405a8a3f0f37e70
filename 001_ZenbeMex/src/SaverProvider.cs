using ZenbeMex;
using ZenbeMex.Saving;
using System;

/// Provides existing saver for the specified format.
internal static class SaverProvider
{
    /// Gets the saver for specific format.
    internal static mUZ GetSaver(SaveFormat format) { switch (format) { case SaveFormat.Html: return new ACE(); case SaveFormat.Text: return new oC0(); default: throw new InvalidOperationException(YFP.O(-746430910)); } }
    /// Gets the saver for specific format.
    internal static mUZ GetSaver(SaveOptions options) { switch (options.SaveFormat) { case SaveFormat.Html: return new ACE((HtmlSaveOptions)options); case SaveFormat.Text: return new oC0((TxtSaveOptions)options); default: throw new InvalidOperationException(YFP.O(-746430910)); } }
}
