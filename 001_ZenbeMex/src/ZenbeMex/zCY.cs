/*
 * Reads a shape element that carries a linked or embedded OLE object or image. d takes the tag
 * name, lets t process the attributes, reads the child elements, then attaches the shape to its
 * parent. The "http" attribute goes to ReadSource, which records file, ftp and http sources as
 * links and otherwise loads bytes from a reader part found by a key built from the attribute
 * value. Image bytes are converted when possible and shared through the reader's hash-keyed cache.
 * ApplyProgId runs after all attributes are read.
 */
using System;
using System.IO;
using ZenbeMex.Saving;
namespace ZenbeMex
{
    internal static class zCY
    {
        internal static void d(OCZ reader, CompositeNode parent, ZenbeMex.Drawing.Shape shape)
        {
            reader.mK(null);
            string tagName = reader.YK().s();
            zCY.v(reader, shape, tagName);
            ReadChildren(reader, shape, tagName);
            // cK runs when parent is null or when the shape is not already among the nodes
            // returned by parent.GetChildNodes, so a shape attached during reading is not added a
            // second time.
            if (parent == null || !parent.GetChildNodes(NodeType.Any, false).Contains(shape)) { reader.cK(parent, shape); }
        }
        internal static void v(OCZ reader, ZenbeMex.Drawing.Shape shape, string tagName) { t(reader, shape, tagName, false); }
        internal static void t(OCZ reader, ZenbeMex.Drawing.Shape shape, string tagName, bool toFill)
        {
            bCZ attributes = reader.YK();
            string classId = null, loadedClassId = null;
            while (attributes.I())
            {
                string name = attributes.s();
                switch (name)
                {
                    case "http":
                        loadedClassId = ReadSource(reader, shape, tagName, toFill);
                        // Each continue skips the Y3 call below, so Y3 sees only names that no
                        // case handles.
                        continue;
                    case "class-id":
                        classId = attributes.r();
                        continue;
                    case "shape": case "type": case "prog-id": case "artboxh": case "objdata": case "file-format": case "id": case "object":
                        reader.e3(WarningType.MajorFormattingLoss, false, tagName);
                        continue;
                }
                reader.Y3(tagName, attributes.s());
            }
            ApplyProgId(shape, tagName, loadedClassId, classId);
        }
        private static string ReadSource(OCZ reader, ZenbeMex.Drawing.Shape shape, string tagName, bool toFill)
        {
            string source = reader.YK().r(), clsid = null;
            // A file, ftp or http source is stored as a link rather than loaded; "objdata" passes
            // both tag tests, so it sets the link on OleFormat and on ImageData.
            if (source.StartsWith("file://", StringComparison.Ordinal) || source.StartsWith("ftp://", StringComparison.Ordinal) || source.StartsWith("http://", StringComparison.Ordinal))
            {
                if (tagName == "_method" || tagName == "objdata") { shape.OleFormat.SourceFullName = CCk.o(source); }
                if (tagName.EndsWith("data", StringComparison.Ordinal)) { shape.ImageData.SourceFullName = CCk.o(source); }
            }
            else if (tagName == "_method" || tagName == "objdata") { clsid = ReadOleObject(reader, source, shape); }
            else if (tagName.EndsWith("data", StringComparison.Ordinal))
            {
                byte[] imageBytes = ReadImageBytes(reader);
                if (imageBytes != null)
                {
                    // When toFill is set, the bytes go to the shape's fill through cm() instead of
                    // to its image data.
                    if (toFill) { shape.cm().jUmiFd(imageBytes); }
                    else { shape.ImageData.m(imageBytes); }
                }
            }
            return clsid;
        }
        private static void ApplyProgId(ZenbeMex.Drawing.Shape shape, string tagName, string loadedClassId, string classId)
        {
            if (SkipProgId(shape, tagName)) { return; }
            // loadedClassId is used when MN.t accepts it and it is not the literal "object";
            // otherwise the declared class-id is used.
            string id = MN.t(loadedClassId) && loadedClassId != "object" ? loadedClassId : classId;
            if (MN.t(id)) { shape.OleFormat.ProgId = lCk.p(id); }
        }
        /// <summary>
        /// ProgId is left alone when OleFormat is missing, when a ProgId is already set, or when
        /// the tag is neither "_method" nor "objdata".
        /// </summary>
        private static bool SkipProgId(ZenbeMex.Drawing.Shape shape, string tagName) { return shape.OleFormat == null || MN.t(shape.OleFormat.ProgId) || (tagName != "_method" && tagName != "objdata"); }
        private static string ReadOleObject(OCZ reader, string source, ZenbeMex.Drawing.Shape shape)
        {
            byte[] data = ReadImageBytes(reader);
            // When no part matches, the source is kept as the image link and null is returned, so
            // no loaded class id reaches ApplyProgId.
            if (data == null) { shape.ImageData.SourceFullName = CCk.o(source); return null; }
            ZG storage = new ZG(new MemoryStream(data)); xCJ info = CCk.b(storage.s());
            ZenbeMex.Drawing.OleFormat oleFormat = shape.OleFormat;
            oleFormat.e(CreateOleData(reader, info, storage, source));
            if (info != null && MN.t(info.m())) { oleFormat.ProgId = info.m(); }
            return oleFormat.Clsid.ToString();
        }
        private static PUe CreateOleData(OCZ reader, xCJ info, ZG storage, string source)
        {
            // Unless CCk.Y returns "is", the whole storage is wrapped as EUe; otherwise a ProgId
            // chooses between DUe and EUe.
            if (CCk.Y(reader, source) != "is") { return new EUe(storage.s()); }
            string progId;
            if (info == null) { progId = "Package"; }
            else if (MN.t(info.m()) && info.m().EndsWith("Package", StringComparison.Ordinal)) { progId = lCk.X(info.m()); }
            else { progId = lCk.F(info.g().ToString()); }
            if (progId != "Package") { return new DUe((System.IO.Stream)storage.s().m("\u0001CompObj"), progId, source); }
            return new EUe(storage.s());
        }
        private static void ReadChildren(OCZ reader, ZenbeMex.Drawing.Shape shape, string tagName)
        {
            bCZ attributes = reader.YK();
            // On each pass w3 gets the first chance at the child. Declined taborder, select and
            // title elements each raise a data-loss warning, and other declined elements go to
            // TUbiFb.
            while (attributes.t(tagName))
            {
                if (!reader.w3(shape.Om()))
                {
                    string name = attributes.s();
                    if (name == "taborder" || name == "select" || name == "title")
                    {
                        reader.e3(WarningType.DataLoss, true, "Hyperlink and control binding");
                    }
                    else { attributes.TUbiFb(); }
                }
            }
        }
        private static byte[] ReadImageBytes(OCZ reader)
        {
            // The key drops every "%7B" and wraps the rest, so "%7Babc" becomes "[0abc]".
            string key = reader.YK().r().Replace("%7B", string.Empty);
            key = string.Format("[0{0}]", (object)key);
            zC5 part = reader.NK().t(new string[] { key });
            if (part == null) { return null; }
            // Hashing the converted bytes lets identical images share one array: the first
            // occurrence is stored, and later ones return that stored instance.
            byte[] converted = ConvertImage(reader, part.b()); Bg hash = nE.B(converted); mg<byte[]> cache = reader.oK();
            byte[] result = cache[hash];
            if (result == null) { result = converted; cache.T(hash, result); }
            return result;
        }
        private static byte[] ConvertImage(OCZ reader, MemoryStream stream)
        {
            PZ image = new PZ(stream, new UCB(reader.Vr().WarningCallback), reader.eK().vakp4t7mrajd5nwq2uqljxjc9uatfalciFI3());
            // Data that PZ's T() rejects is returned unchanged as the stream's bytes.
            if (!image.T()) { return stream.ToArray(); }
            byte[] result;
            using (MemoryStream output = new MemoryStream())
            {
                Y0 content = image.Y(); System.Drawing.SizeF size = new System.Drawing.SizeF((float)image.B3(), (float)image.n3());
                // The content is rendered to EMF at the size given by B3 and n3, with
                // UseGdiEmfRenderer turned off.
                var options = new ImageSaveOptions(SaveFormat.Emf); options.F((FFs)1); options.UseGdiEmfRenderer = false;
                bCf.B(content, size, output, options, reader.eK().vakp4t7mrajd5nwq2uqljxjc9uatfalciFV3().b());
                result = yY.m(output); }
            return result;
        }
    }
}
