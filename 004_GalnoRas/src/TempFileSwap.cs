/*
 * Wraps one dictionary file in an undoable operation. DoExecute moves the file from its own path
 * to a temporary path and DoRollback moves it back, while skip turns both into no-ops.
 */
using System.Collections.Generic;

internal sealed class TempFileSwap : OperationBase
{
    private readonly bool skip;
    private readonly string tempPath;
    private readonly string originalPath;
    public TempFileSwap(bool skip, string tempPath, string originalPath) { this.skip = skip; this.tempPath = tempPath; this.originalPath = originalPath; }
    public static TempFileSwap Create(GalnoRas.Search.Dictionaries.DictionaryBase dictionary, bool skip, System.Collections.Generic.List<string> tempFiles)
    {
        string filePath = dictionary.GetFilePath();
        // For a dictionary at words.dic this yields words.dic.temp, which is also recorded in
        // tempFiles for the caller.
        string tempFilePath = filePath + ".temp";
        tempFiles.Add(tempFilePath);
        return new TempFileSwap(skip, tempFilePath, filePath);
    }
    public static TempFileSwap Create(GalnoRas.Search.Dictionaries.DictionaryBase dictionary, bool skip, string path)
    {
        string filePath = dictionary.GetFilePath();
        // Here the temporary path comes from the dictionary's TransformPath and is not recorded.
        string tempFilePath = dictionary.TransformPath(path);
        return new TempFileSwap(skip, tempFilePath, filePath);
    }
    protected override void DoExecute() { if (!this.skip) System.IO.File.Move(this.originalPath, this.tempPath); }
    protected override void DoRollback() { if (!this.skip) System.IO.File.Move(this.tempPath, this.originalPath); }
}
