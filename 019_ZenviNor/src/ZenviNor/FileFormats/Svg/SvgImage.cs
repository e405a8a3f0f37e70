/*
 * Wraps a cached image source as an SVG image, forwarding size and cache state to it, and gathers
 * strings by visiting either the source's raw data or its node's bounds context with a collector.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Svg
{
    public sealed class SvgImage : Image
    {
        private readonly CachedImage svgSource;

        internal SvgImage(CachedImage source)
        {
            svgSource = source;
        }

        internal CachedImage GetSource() { return svgSource; }
        public override int Width { get { return svgSource.GetDpiX(); } }

        public override int Height { get { return svgSource.GetDpiY(); } }

        public override bool IsCached { get { return svgSource.IsCached; } }

        public override string[] GetStrings()
        {
            var strings = new List<string>(base.GetStrings());
            var collector = new UniqueNameCollector(strings);
            if (GetSource() != null && GetSource().GetSourceNode() != null)
            {
                // Raw data takes priority; the node's bounds context is used only when raw data is
                // null.
                ToleranceValue ctx = GetSource().GetRawData() != null ? GetSource().GetRawData() : GetSource().GetSourceNode().GetBoundsContext();
                ctx?.Visit(collector);
            }

            return strings.ToArray();
        }
    }
}
