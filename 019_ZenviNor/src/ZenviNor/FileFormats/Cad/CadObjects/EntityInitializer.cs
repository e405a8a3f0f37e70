/*
 * Reads an object body by clearing and reloading the buffer before the base read, and overrides
 * how object references and text are read.
 */
#pragma warning disable 1591, 0419, 1574, 1570

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    internal sealed class EntityInitializer : AssocVariableRecord
    {
        public override void ReadBody()
        {
            // Clearing comes before loading so the base read parses only freshly loaded data.
            ClearBuffer();
            LoadBuffer();
            base.ReadBody();
        }

        internal override HandleEntry ReadObjectRef()
        {
            HandleEntry entry = GetHandle().aodh();
            return entry;
        }

        internal override string ReadText()
        {
            string text = ReadString();
            return text;
        }
    }
}
