/*
 * Chooses a fallback font for text that a given font cannot fully draw. Fallback rules are read
 * from XML files that map hex code point ranges to font family names. The families for every
 * missing code point are collected in configuration order. Each one is resolved through
 * FontRegistry2.Default, and the candidate leaving the fewest code points undrawable wins. The
 * rules are loaded once per instance, on the first call that finds something missing, and reused
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
internal sealed class FontFallbackResolver2 : IEntryFactory {
private List<FontFallbackResolver2.FallbackEntry> entries;
/// <summary>
/// A null path means the default locations from GetConfigFiles are searched.
/// </summary>
private string configPath;
public FontFallbackResolver2() {
}
public FontFallbackResolver2(string configPath) {
this.configPath=configPath;
}
public CachedItem CreateEntry(string text,CachedItem font,FontStyleKind2 style) {
// With no font, every code point counts as missing, whitespace included.
List<int> codePoints=(font!=null)?FindMissingCodePoints(text,font):new List<int>(GetCodePoints(text));
// Nothing missing returns null before any configuration is loaded.
if(codePoints.Count==0){
return null;
}
if(entries==null){
entries=LoadEntries(configPath);
}
CachedItem best;
int bestMissing;
CachedItem candidate;
int missing;
List<string> families=new List<string>();
foreach(int codePoint in codePoints){
AddDistinct(families,this.GetFamilies(codePoint));
}
best=null;
bestMissing=0;
foreach(string family in families){
candidate=FontRegistry2.Default.Resolve(family,FontContextHelper.CreateContext(style));
if(candidate!=null){
missing=FindMissingCodePoints(text,candidate).Count;
// A candidate must leave fewer code points missing than were missing at the start. On a tie the
// earlier family is kept. Zero missing stops the search. Example: 3 missing at the start, family A
// leaves 1 and B leaves 2, so A is returned.
if(missing<codePoints.Count&&(best==null||missing<bestMissing)){
best=candidate;
bestMissing=missing;
if(bestMissing==0){
break;
}
}
}
}
return best;
}
private static List<FontFallbackResolver2.FallbackEntry> LoadEntries(string path) {
List<FontFallbackResolver2.FallbackEntry> result=new List<FontFallbackResolver2.FallbackEntry>();
IEnumerable<string> files=(path==null)?GetConfigFiles():new string[]{path};
foreach(string file in files){
XmlDocument document=new XmlDocument();
// With no resolver, external DTDs and entities referenced by the file are not fetched.
document.XmlResolver=null;
try{
document.Load(file);
}catch(Exception){
// Files that cannot be loaded or parsed are skipped silently.
continue;
}
// Only range elements with both codepoints and fonts attributes become entries. The codepoints
// attribute is a comma list of hex start-end pairs, so "0600-06FF" gives 1536 through 1791.
foreach(XmlNode node in document.DocumentElement.GetElementsByTagName("range")){
FontFallbackResolver2.FallbackEntry entry=new FontFallbackResolver2.FallbackEntry();
string codePointsText=node.Attributes["codepoints"]?.Value;
string fontsText=node.Attributes["fonts"]?.Value;
if(codePointsText!=null&&fontsText!=null){
foreach(string rangeText in codePointsText.Split(new char[]{','})){
string[] bounds=rangeText.Split(new char[]{'-'});
// A piece that does not split into exactly two bounds, or whose bounds fail hex parsing, is
// dropped. Its entry is still added with its families.
if(bounds.Length==2){
try{
FontFallbackResolver2.CodeRange range=new FontFallbackResolver2.CodeRange();
range.Start(Convert.ToInt32(bounds[0].Trim(),16));
range.End(Convert.ToInt32(bounds[1].Trim(),16));
entry.Ranges().Add(range);
}catch(Exception){
}
}
}
foreach(string family in fontsText.Split(new char[]{','})){
entry.Families().Add(family.Trim());
}
result.Add(entry);
}
}
}
return result;
}
/// <summary>
/// Returns nothing when the windir variable is unset. Otherwise it adds System32\font.conf if
/// present, then the first font.conf found recursively under Fonts\truetype, or failing that under
/// Fonts\Windows.
/// </summary>
private static IEnumerable<string> GetConfigFiles() {
List<string> result=new List<string>();
string root=Environment.GetEnvironmentVariable("windir");
if(root==null){
return result;
}
string fileName="font.conf";
string path=Path.Combine(root,Path.Combine("System32",fileName));
if(File.Exists(path)){
result.Add(path);
}
string folder=Path.Combine(root,Path.Combine("Fonts","truetype"));
string[] found=Directory.Exists(folder)?Directory.GetFiles(folder,fileName,SearchOption.AllDirectories):new string[0];
if(found.Length!=0){
result.Add(found[0]);
return result;
}
folder=Path.Combine(root,Path.Combine("Fonts","Windows"));
found=Directory.Exists(folder)?Directory.GetFiles(folder,fileName,SearchOption.AllDirectories):new string[0];
if(found.Length!=0){
result.Add(found[0]);
return result;
}
return result;
}
private static List<int> FindMissingCodePoints(string text,CachedItem font) {
List<int> result=new List<int>();
foreach(int codePoint in GetCodePoints(text)){
// Whitespace in the Basic Multilingual Plane never counts as missing. Any other code point is
// missing when the GlyphId from font.pyiFd().XyiFd(codePoint) has d() equal to 0.
if(!(codePoint<=0xFFFF&&char.IsWhiteSpace((char)codePoint))&&((GlyphId)font.pyiFd().XyiFd(codePoint)).d()==0){
result.Add(codePoint);
}
}
return result;
}
private static List<int> GetCodePoints(string text) {
List<int> result=new List<int>();
for(int index=0;index<text.Length;index++){
if(char.IsHighSurrogate(text[index])&&index+1<text.Length&&char.IsLowSurrogate(text[index+1])){
result.Add(char.ConvertToUtf32(text[index],text[index+1]));
index++;
}else{
result.Add(text[index]);
}
}
return result;
}
/// <summary>
/// Keeps first-seen order and skips duplicates with a linear Contains check.
/// </summary>
private static void AddDistinct(List<string> target,List<string> source) {
foreach(string item in source){
if(!target.Contains(item)){
target.Add(item);
}
}
}
/// <summary>
/// Range bounds are inclusive. Families from every matching entry are merged without duplicates, in
/// configuration order, which is the order candidates are tried.
/// </summary>
private List<string> GetFamilies(int codePoint) {
List<string> result=new List<string>();
foreach(FontFallbackResolver2.FallbackEntry entry in entries){
foreach(FontFallbackResolver2.CodeRange range in entry.Ranges()){
if(codePoint>=range.Start()&&codePoint<=range.End()){
FontFallbackResolver2.AddDistinct(result,entry.Families());
}
}
}
return result;
}
private sealed class FallbackEntry {
private readonly List<FontFallbackResolver2.CodeRange> ranges=new List<FontFallbackResolver2.CodeRange>();
private readonly List<string> families=new List<string>();
public FallbackEntry() {
}
public List<FontFallbackResolver2.CodeRange> Ranges() {
return this.ranges;
}
public List<string> Families() {
return this.families;
}
}
private sealed class CodeRange {
private int start;
private int end;
public CodeRange() {
}
public int Start() {
return this.start;
}
public void Start(int value) {
this.start=value;
}
public int End() {
return this.end;
}
public void End(int value) {
this.end=value;
}
}
}
