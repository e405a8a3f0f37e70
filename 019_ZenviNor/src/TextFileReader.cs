/*
 * Loads an entire file into the inherited char array when constructed and records how many
 * characters were read.
 */
using System;using System.IO;using System.Text;

/// <summary>
/// The array is sized from the file's byte length, or zero when the file is missing; a null path
/// changes nothing, a null encoding uses Encoding.Default, and the reader closes even if reading
/// throws.
/// </summary>
internal sealed class TextFileReader:TextSourceBase
{protected string filePath;public TextFileReader(string path,Encoding encoding){filePath=path;LoadText(path,encoding);}[System.Runtime.CompilerServices.SpecialName]public override string GetFilePath(){return filePath;}public void LoadText(string path,Encoding encoding){if(path!=null){StreamReader reader=null;try{cioe=new char[(int)GetFileLength(new FileInfo(path))];if(encoding!=null){reader=new StreamReader(path,encoding);}else{reader=new StreamReader(path,Encoding.Default);}ciof=reader.Read(cioe,0,cioe.Length);}finally{if(reader!=null){reader.Close();}}}}private static long GetFileLength(FileInfo file){if(file.Exists){return file.Length;}return 0L;}
}
