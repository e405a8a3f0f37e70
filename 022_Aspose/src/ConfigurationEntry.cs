/// <summary>
/// Holds one key/value pair with a ChangeHandler and an enabled flag, each behind a plain getter
/// and setter; the constructor stores filePath as the key and relativePath as the value, and leaves
/// the handler null and the flag false.
/// </summary>
internal sealed class ConfigurationEntry
  { 
   private string key;
   private string entryValue;
   private ChangeHandler handler;
   private bool enabled;
   internal ConfigurationEntry(string filePath, string relativePath)
    {
        key = filePath;
        entryValue = relativePath;
    }
   internal string GetKey() {  return  key;}
   internal void SetKey(string value){  key = value;}
   internal string GetValue() {  return  entryValue;}
   internal void SetValue(string value){  entryValue = value;}
   internal ChangeHandler GetHandler() {  return  handler;}
   internal void SetHandler(ChangeHandler value){  handler = value;}
   internal bool IsEnabled() {  return  enabled;}
   internal void SetEnabled(bool value){  enabled = value;}
}
