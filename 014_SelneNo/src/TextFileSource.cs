/*
 * Loads a whole text file into the inherited character buffer when constructed and sets length to
 * the number of characters actually decoded. GetLabel returns the file name.
 */
using System.IO;
using System.Text;


internal sealed class TextFileSource : TextCursor
{
    protected string fileName;


    protected TextFileSource()
    {
    }


    public TextFileSource(string fileName)
        : this(fileName, Encoding.Default)
    {
    }


    public TextFileSource(string fileName, Encoding encoding)
    {
        this.fileName = fileName;
        LoadFile(fileName, encoding);
    }


    public override string GetLabel()
    {
        return fileName;
    }


    public void LoadFile(string path, Encoding encoding)
    {
        if (path == null)
        {
            // A null path leaves the buffer and length untouched.
            return;
        }

        StreamReader r = null;
        try
        {
            // One char is allocated per byte of the file; a missing file gives an empty buffer,
            // and the StreamReader below then throws FileNotFoundException.
            int num = (int)GetFileLength(new FileInfo(path));
            buffer = new char[num];
            r = ((encoding != null) ? new StreamReader(path, encoding) : new StreamReader(path, Encoding.Default));
            length = r.Read(buffer, 0, buffer.Length);
        }
        finally
        {
            if (r != null)
            {
                // Runs even when reading throws, so the file is always closed.
                r.Close();
            }
        }
    }


    private static long GetFileLength(FileInfo file)
    {
        if (file.Exists)
        {
            return file.Length;
        }

        return 0L;
    }
} //end class TextFileSource
