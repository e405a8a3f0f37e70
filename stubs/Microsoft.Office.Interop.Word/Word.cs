// Stand-in for Word's application, documents and story ranges: no Word runs; a document is kept as the file it was opened from.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Documents Documents { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Application : _Application
    {
    }

    [Guid("000209FF-0000-0000-C000-000000000046"), ProgId("Word.Application"), ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass : Application
    {
        public Documents Documents { get; } = new Documents();

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Documents
    {
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = Document.LocalPath(FileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Word could not open the file.", path);
            }
            return new Document(File.ReadAllBytes(path));
        }
    }

    public interface _Document
    {
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles,
            ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat,
            ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Document : _Document
    {
        readonly byte[] content;

        internal Document(byte[] content)
        {
            this.content = content;
        }

        /// <summary>One story here: the main text. Its fields are not recomputed (see Fields.Update).</summary>
        public StoryRanges StoryRanges => new StoryRanges(new Range());

        /// <summary>Without a FileFormat the document is written in the format it was opened in.</summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles,
            ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat,
            ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            if (FileFormat != null && FileFormat != Missing.Value)
            {
                throw new NotSupportedException("Documents are saved here only in the format they were opened in.");
            }
            File.WriteAllBytes(LocalPath(FileName), content);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }

        /// <summary>Windows paths from the callers, with backslashes, name files here with slashes.</summary>
        internal static string LocalPath(object path)
        {
            string text = path.ToString();
            return Path.DirectorySeparatorChar == '/' ? text.Replace('\\', '/') : text;
        }
    }

    public class StoryRanges : IEnumerable
    {
        readonly Range[] ranges;

        internal StoryRanges(params Range[] ranges)
        {
            this.ranges = ranges;
        }

        public int Count => ranges.Length;

        public IEnumerator GetEnumerator() => ranges.GetEnumerator();
    }

    public class Range
    {
        public WdStoryType StoryType => WdStoryType.wdMainTextStory;
        public Range NextStoryRange => null;
        public Fields Fields { get; } = new Fields();
    }

    public class Fields
    {
        /// <summary>Word's field engine is not rebuilt here: fields keep the results stored in the file, and
        /// 0 (no field failed) is returned.</summary>
        public int Update()
        {
            return 0;
        }
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1,
    }
}
