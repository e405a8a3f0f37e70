using System.IO;

namespace ZenbeMex
{
    /// <summary>
    /// Keyword record of an .HHK file.
    /// </summary>
    internal sealed class HhkKeywordRecord
    {
        /// <summary>
        /// Keyword index. Index of topic, url and name contained in the .HHK file.
        /// </summary>
        internal int Index;

        /// <summary>
        /// Keyword's topic. Url of topic contained in the .HHK file.
        /// </summary>
        internal string Topic;

        /// <summary>
        /// Keyword's name. Name of text contained in the .HHK file.
        /// </summary>
        internal string Name;

        /// <summary>
        /// Name of window for opening .HH file. Most often HHK doesn't have any inbuilt window name.
        /// </summary>
        internal string WindowName = string.Empty;

        internal HhkKeywordRecord(int index, string topic, string name)
        {
            Index = index;
            Topic = topic;
            Name = name;
        }

        internal HhkKeywordRecord(BinaryReader reader)
        {
            // The leading Int32 holds the record's byte length, which this reader skips rather
            // than checks.
            reader.ReadInt32();

            // Only the low 16 bits of the stored index are kept, so 0x10005 reads back as 5.
            Index = reader.ReadInt32() & 0xFFFF;

            Topic = KUI.d(reader);
            Name = KUI.d(reader);
            WindowName = KUI.d(reader);
        }

        /// <summary>
        /// Writes record contents in a binary file.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            // The length prefix counts the Index field and the three strings but not itself.
            int br = sizeof(int) + KUI.c(Topic) + KUI.c(Name) + KUI.c(WindowName);

            // Writing the length first lets readers step over a record, matching the Int32 skipped
            // when reading.
            writer.Write(br);
            writer.Write(Index);
            // Strings go out in the same order the reading constructor expects: topic, name,
            // window name.
            KUI.v(writer, Topic);
            KUI.v(writer, Name);
            KUI.v(writer, WindowName);
        }

        public override string ToString()
        {
            return string.Format(YFP.O(-746324268), new object[] { Index, Topic, Name, WindowName });
        }
    }
}
