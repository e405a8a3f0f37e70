/*
 * Wraps a DgContainer record. Build fills it with a Dg child and a shape-group container child.
 * Read, Write and UpdateSize act only on the shape-group container, which is looked up among the
 * children by type, and they do nothing when the lookup gives null.
 */
namespace ZenbeMex.Model.Drawing
{
    using ZenbeMex;
    using ZenbeMex.Drawing.Interop;

    internal sealed class DrawEscherRecordWrapper : EscherRecordWrapper
    {
        /// <summary>
        /// The constructor leaves the children empty; Build is what adds the two children.
        /// </summary>
        internal DrawEscherRecordWrapper() : base(EscherRecordType.DgContainer)
        {
        }

        internal static DrawEscherRecordWrapper Build()
        {
            DrawEscherRecordWrapper wrapper = new DrawEscherRecordWrapper();
            wrapper.Children.Add(new EscherDgWrapper());
            wrapper.Children.Add(new EscherSpgrContainerWrapper());
            return wrapper;
        }

        internal void Read(System.IO.BinaryReader reader)
        {
            if (DgBlock != null)
            {
                DgBlock.Read(reader);
            }
        }

        internal void Write(EscherRecordWriter writer)
        {
            if (DgBlock != null)
            {
                DgBlock.Write(writer);
            }
        }

        internal void UpdateSize()
        {
            // Child sizes are updated only while the container's Size is still zero, so a nonzero
            // size is left as it is.
            if (DgBlock != null && DgBlock.Size == 0)
            {
                this.Children.UpdateSize(DgBlock);
            }
        }

        internal EscherSpgrContainerWrapper DgBlock
        {
            get { return (EscherSpgrContainerWrapper)GetChild(typeof(EscherSpgrContainerWrapper)); }
        }

        internal EscherDgWrapper Dg
        {
            get { return (EscherDgWrapper)GetChild(typeof(EscherDgWrapper)); }
        }
    }
}
