/*
 * Reads signature files from a folder of an archive and builds certificate entries from them, then
 * checks listed parts of the archive against stored digests. Each constructor stores the archive
 * and then calls HasRequiredAttributes, which fills GetEntries and sets the archive field to null.
 * ValidateEntry reads each listed part through ReadPartBytes, which walks the archive's folders
 * from the root that zvl returns. HasEntries is a static test on an archive that needs no
 * instance.
 */
using System;

sealed internal class BundleLoader : SignedDocumentVerifier
{
    Archive archive;

    public BundleLoader(System.IO.Stream stream)
    {
        this.archive = new Archive(stream);
        HasRequiredAttributes();
    }

    public BundleLoader(Archive source)
    {
        archive = source;
        HasRequiredAttributes();
    }

    protected override bool ValidateEntry(Node2 node)
    {
        // Every element must match, so the first mismatch or exception returns false at once; a
        // node with no elements returns true.
        foreach (ElementNode5 element in node.bwuu())
        {
            byte[] array;
            try
            {
                // Any failure here, such as a path with no '?' making Substring throw, or a bad
                // Base64 value, lands in the catch and fails the whole node.
                array = ReadPartBytes(element.bibm(StringPool.Lookup(-187696759)));
                Digest digest = GetHashAlgorithm(element);
                // The bytes computed from the part and its digest are compared with the Base64
                // value decoded from the element's attribute.
                byte[] array2 = CertificateSigner.HashAndSign(array, digest);
                byte[] value = Convert.FromBase64String(element[StringPool.Lookup(-187696749)].kjf());
                if (!BytesEqual(array2, value))
                    return false;
                continue;
            }
            catch
            {
                return false;
            }
        }
        return true;
    }

    protected override bool HasRequiredAttributes()
    {
        // Each file in the folder gives one entry, and a file whose text is null is skipped.
        string key = null;
        ResourceFolder sigFilesDict = archive.zvl().GetFolder(StringPool.Lookup(-187697043));
        if (sigFilesDict != null)
        {
            foreach (string _Obj in sigFilesDict.Keys)
            {
                key = _Obj;
                CertificateSigner signer = null;
                bool flag = true;
                string _Str;
                string axStr;
                DateTime date;
                Metadata metadata;

                var stream = sigFilesDict.GetStream(key);
                _Str = ReadText(stream);
                if (_Str == null)
                    continue;

                // A failed key unwrap or a failed verify does not skip the file; it still makes an
                // entry, with its validity flag set to false.
                if (!TryUnwrapKey(_Str, out signer))
                    flag = false;
                if (!VerifyDocument(_Str, out axStr, out date, out metadata))
                    flag = false;
                CertificateEntry entry = new CertificateEntry(signer, axStr, date, flag);
                entry.WritePolicy(metadata);
                this.GetEntries().oul(entry);
            }
        }
        // The archive reference is dropped once every signature file has been read.
        this.archive = null;
        return true;
    }
    private byte[] ReadPartBytes(string path)
    {
        // Only the part before the first '?' is used; for example "/a/b/c?x" gives the segments a,
        // b and c.
        var array = path.Substring(0, path.IndexOf('?')).Split('/');
        var arrayList = new System.Collections.ArrayList();
        foreach (var text in array)
        {
            // Empty segments, from leading or doubled slashes, are skipped, and each other segment
            // passes through akat and then akas.
            if (text.Length != 0)
            {
                string str = text;
                str = Encoding2.akat(str);
                arrayList.Add(Encoding2.akas(str));
            }
        }
        int value = arrayList.Count;
        ResourceFolder sigFilesDict = this.archive.zvl();
        // Every segment but the last names a folder to descend into; the last names the stream in
        // the final folder, so "/a/b/c" reads stream c in folder b inside folder a.
        for (int i = 0; i < value - 1; i++)
        {
            sigFilesDict = sigFilesDict.GetFolder((string)arrayList[i]);
        }
        var key = (string)arrayList[value - 1];
        var value2 = sigFilesDict.GetStream(key);
        // The stream is rewound so that an earlier read does not leave the position at the end.
        value2.Position = 0L;

        System.IO.MemoryStream memoryStream;
        byte[] array2;
        // When akar accepts the key, the stream must be a MemoryStream, and the bytes returned are
        // those of the stream that akar produces from it, not the raw ones.
        if (Encoding2.akar(key))
        {
            memoryStream = Encoding2.akar((System.IO.MemoryStream)value2);
            array2 = new byte[memoryStream.Length];
            memoryStream.Read(array2, 0, array2.Length);
            memoryStream.Close();
        }
        else
        {
            array2 = new byte[value2.Length];
            value2.Read(array2, 0, array2.Length);
        }
        return array2;
    }
    private string ReadText(System.IO.Stream stream)
    {
        var streamReader = new System.IO.StreamReader(stream);
        var result = streamReader.ReadToEnd();
        return result;
    }
    internal static bool HasEntries(Archive bytesOfBook)
    {
        var sigFilesDict = bytesOfBook.zvl();
        // The archive counts as having entries if its root holds one fixed key, or if the
        // signature folder exists and is not empty.
        if (sigFilesDict.ContainsKey(StringPool.Lookup(-187697032)))
            return true;
        sigFilesDict = sigFilesDict.GetFolder(StringPool.Lookup(-187697043));
        if (sigFilesDict != null && sigFilesDict.Count > 0)
            return true;
        return false;
    }
}
