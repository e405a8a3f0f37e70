/*
 * An HTML resource that is named, typed, disposable and equatable. Its content reads as a stream
 * or as text, and it saves to a full file path.
 */
using System;
using System.IO;

namespace GalnoRas.Editor.HtmlCss.Resources
{
    public interface IHtmlResource : IAuxDisposable, IEquatable<IHtmlResource>
    {
        string Name { get; }

        string FilenameWithExtension { get; }

        IResourceType Type { get; }

        Stream ByteContent { get; }

        string TextContent { get; }

        void Save(string fullPathToFile);
    }
}
