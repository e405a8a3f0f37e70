/*
 * Defines a text stage whose methods leave text unchanged or decode UTF-8, plus a wrapper that
 * exposes any such stage as an IStringCodec. Subclasses override the virtual methods. The wrapper
 * only forwards each codec call to the stage it holds, after converting arguments to the stage's
 * types.
 */
using System.Text;

/// <summary>
/// Text stage that passes text through unchanged and can be wrapped into a string codec.
/// </summary>
internal class TextStageFactory : ResourceKeeperBase2
{
    public virtual string ProcessText(byte[] data, SvgImageKind kind, string text, ref bool handled)
    {
        // Marks the text as handled, so the caller takes the returned text as final.
        handled = true;
        return text;
    }

    public virtual void ApplyOptions(ResourceEntry entry)
    {
        // Resets the entry's parent to the default FontStoreKind. Through the wrapper, this
        // default is what is copied back into the container's extra info.
        entry.SetParent(default(FontStoreKind));
    }

    public virtual string DecodeText(byte[] data, string name)
    {
        // The name argument is ignored; the bytes are always decoded as UTF-8.
        return Encoding.UTF8.GetString(data);
    }

    internal static IStringCodec Wrap(ResourceKeeperBase2 stage)
    {
        return new ForwardingWrapper(stage);
    }

    /// <summary>
    /// String codec that forwards every call to a wrapped text stage.
    /// </summary>
    internal sealed class ForwardingWrapper : IStringCodec
    {
        private ResourceKeeperBase2 inner;

        internal ForwardingWrapper(ResourceKeeperBase2 inner)
        {
            SetInner(inner);
        }

        internal ResourceKeeperBase2 GetInner()
        {
            return inner;
        }

        internal void SetInner(ResourceKeeperBase2 inner)
        {
            this.inner = inner;
        }

        public string Decode(byte[] data, ContextBase2 context, string text, ref bool handled)
        {
            // The codec context is cast directly to the stage's image kind before forwarding.
            var kind = (SvgImageKind)context;
            return GetInner().ProcessText(data, kind, text, ref handled);
        }

        public void SetOptions(StreamContainer2 container)
        {
            // Copies the container's settings into an entry, lets the stage change them, and then
            // copies four of them back. The name and the data stream are passed in but not written
            // back to the container.
            var entry = new ResourceEntry();
            entry.SetThumbnailStream(container.GetAuxiliaryStream());
            entry.SetIsCompressed(container.IsCompressed());
            entry.SetTag(container.GetSourcePath());
            entry.SetParent((FontStoreKind)container.GetExtraInfo());
            entry.SetName(container.GetFileName());
            entry.SetDataStream(container.GetContentStream());
            GetInner().ApplyOptions(entry);
            container.SetAuxiliaryStream(entry.GetThumbnailStream());
            container.SetCompressed(entry.GetIsCompressed());
            container.SetSourcePath(entry.GetTag());
            container.SetExtraInfo((ExtraInfo)entry.GetParent());
        }

        public string Encode(byte[] data, string name)
        {
            // Encode forwards to the stage's DecodeText, so with the base stage it returns the
            // bytes decoded as UTF-8.
            return GetInner().DecodeText(data, name);
        }
    }
}
