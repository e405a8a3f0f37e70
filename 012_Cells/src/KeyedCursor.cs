/*
 * Steps through a collection of dictionary rows and reads the current row's values by key, or by
 * position in a key list copied from a template dictionary. HasValue advances the enumerator and
 * has to come before any read. Clear restarts from the first row.
 */
using System.Collections;
internal sealed class KeyedCursor : IArgumentSource {
 internal string[] keys;
 internal ICollection Source;
 IEnumerator enumerator;
 /// <summary>
 /// Positions follow the template's key order. A row missing one of these keys makes the indexer
 /// throw KeyNotFoundException.
 /// </summary>
 internal KeyedCursor(ICollection rows,object template) {
  Source=rows;
  var keyCollection=((System.Collections.Generic.IDictionary<string,object>)template).Keys;
  keys=new string[keyCollection.Count];
  var index=0;
  foreach(string key in keyCollection) {
   keys[index]=key;
   index++;
  }
  enumerator=Source.GetEnumerator();
 }
 [System.Runtime.CompilerServices.SpecialName]
 public string[] GetNames() {
  var cursor=this;
  return cursor.keys;
 }
 [System.Runtime.CompilerServices.SpecialName]
 public int GetCount() {
 var cursor=this;
  return cursor.Source.Count;
 }
 public void Clear() {
  enumerator=Source.GetEnumerator();
 }
 public object this[int index] {
  get {var cursor=this;
   var row=(System.Collections.Generic.IDictionary<string,object>)cursor.enumerator.Current;
   var value=row[cursor.keys[index]];
   return value;
  }
 }
 [System.Runtime.CompilerServices.SpecialName]
 public object GetValue(string key) {
  var cursor=this;
  var row=(System.Collections.Generic.IDictionary<string,object>)cursor.enumerator.Current;
  var value=row[key];
  return value;
 }
 public bool HasValue() {
  var cursor=this;
  if(cursor.enumerator!=null) {
   return cursor.enumerator.MoveNext();
  }
  return false;
 }
}
