using System;
using System.IO;
using MFilesAPI;
using MFilesDocUtilsExample;

namespace EnterpriseApplications.Tests.DocUtils
{
    /// <summary>
    /// A stand-in vault in a temp folder, with the property definitions the tests' documents use; input files are made
    /// with the example's SampleFiles.
    /// </summary>
    public abstract class DocUtilsTestBase : IDisposable
    {
        protected const int Name = 0, Customer = 1020, DueDate = 1021, Approved = 1022, Reminder = 1023, Signatures = 1050;

        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "docutils-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly Vault Vault;

        protected DocUtilsTestBase()
        {
            Directory.CreateDirectory(Folder);
            Vault = new Vault(Path.Combine(Folder, "vault"));
            Vault.PropertyDefOperations.AddPropertyDef(Name, 0);
            Vault.PropertyDefOperations.AddPropertyDef(Customer, 101);
            Vault.PropertyDefOperations.AddPropertyDef(DueDate, 0);
            Vault.PropertyDefOperations.AddPropertyDef(Approved, 0);
            Vault.PropertyDefOperations.AddPropertyDef(Reminder, 0);
            Vault.PropertyDefOperations.AddPropertyDef(Signatures, 102);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        protected string In(string name)
        {
            return Path.Combine(Folder, name);
        }

        protected ObjVer Add(int type, PropertyValues props, params string[] files)
        {
            return Vault.ObjectOperations.CreateObject(type, props ?? Props(), files).ObjVer;
        }

        protected ObjVer Add(params string[] files)
        {
            return Add(0, null, files);
        }

        protected ObjVer CheckOut(ObjVer objVer)
        {
            return Vault.ObjectOperations.CheckOut(objVer.ObjID).ObjVer;
        }

        protected ObjectFile File1(ObjVer objVer)
        {
            return Vault.ObjectFileOperations.GetFiles(objVer)[1];
        }

        protected string Path1(ObjVer objVer)
        {
            return Vault.GetFilePath(File1(objVer).FileVer);
        }

        protected static PropertyValue Prop(int def, MFDataType type, object value)
        {
            PropertyValue p = new PropertyValue { PropertyDef = def };
            p.Value.SetValue(type, value);
            return p;
        }

        protected static PropertyValues Props(params PropertyValue[] values)
        {
            PropertyValues props = new PropertyValues();
            foreach (PropertyValue p in values)
                props.Add(-1, p);
            return props;
        }

        protected static TypedValue Value(MFDataType type, object value)
        {
            return Prop(0, type, value).Value;
        }
    }
}
