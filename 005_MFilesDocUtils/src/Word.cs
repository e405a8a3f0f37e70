/*
 * Wraps the files of an M-Files object version as WordDocument instances. The object-typed
 * overloads serve late-bound COM callers: they cast their arguments and forward to the typed
 * overloads, which are hidden from COM. The single-document method insists on exactly one file,
 * while the list method wraps every file. Version reports the product version of this assembly's
 * file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;

namespace MFiles.DocUtils
{
    [Guid("1447205D-EA2A-44B6-A916-DA893A502104")]
    public class Word
    {
        public string Version
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
                return fileVersionInfo.ProductVersion;
            }
        }

        public Word()
        {
        }

        public WordDocument GetDocForEditing(object vault, object objVer)
        {
            // The casts throw InvalidCastException if a caller passes anything other than an
            // M-Files Vault and ObjVer.
            return GetDocForEditing((MFilesAPI.Vault)vault, (MFilesAPI.ObjVer)objVer);
        }

        public List<WordDocument> GetDocsForEditing(object vault, object objVer)
        {
            return GetDocsForEditing((MFilesAPI.Vault)vault, (MFilesAPI.ObjVer)objVer);
        }

        [ComVisible(false)]
        public WordDocument GetDocForEditing(MFilesAPI.Vault vault, MFilesAPI.ObjVer objVer)
        {
            MFilesAPI.ObjectFiles files =
                vault.ObjectFileOperations.GetFiles(objVer);
            // Zero files and two or more files both fail here, so multi-file objects must go
            // through GetDocsForEditing.
            if (files.Count != 1)
                throw new ArgumentException(
                    "File Count Mismatch. The ObjVer in GetDocForEditing must have one, and only one ObjectFile.");

            WordDocument doc = new WordDocument();
            // Index 1 is the first and only file, because the collection is indexed from 1.
            doc.Initialize(vault, objVer, files[1]);

            return doc;
        }

        [ComVisible(false)]
        public List<WordDocument> GetDocsForEditing(MFilesAPI.Vault vault, MFilesAPI.ObjVer objVer)
        {
            List<WordDocument> docList = new List<WordDocument>();

            MFilesAPI.ObjectFiles files =
                vault.ObjectFileOperations.GetFiles(objVer);

            // An object with no files yields an empty list; each file gets its own separately
            // initialized wrapper.
            foreach (MFilesAPI.ObjectFile objectFile in files)
            {
                WordDocument doc = new WordDocument();
                doc.Initialize(vault, objVer, objectFile);
                docList.Add(doc);
            }

            return docList;
        }
    }
}
