/*
 * Sends every resource, stream, path, signature and XML lookup through one invoker obtained from
 * Resources. Each method packs its arguments into an object array, opens a stream with
 * Resources.OpenResource(), and passes both to the invoker along with a fixed key string. Methods
 * that return a value call cxrw and cast its object result, while void methods call cxyk. The
 * static constructor makes one such call before the type is first used.
 */
using System;

internal sealed class ResourceLoader {
    internal static readonly ResourceEntry[] Entries;

    internal static ResourceLoader Current;

    /// <summary>
    /// Runs once, before the first static member access or instance creation, and passes null where
    /// the other methods pass an argument array.
    /// </summary>
    static ResourceLoader() {
        BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        System.IO.Stream stream = Resources.OpenResource();
        string key = "dPNd<1,CU2";
        invoker.cxyk(stream, key, null);
    }

    /// <summary>
    /// Key/value pair whose two readonly fields are set only in the constructor.
    /// </summary>
    internal struct ResourceEntry
    {
        internal readonly string Key;

        internal readonly string Value;

        internal ResourceEntry(string key, string value)
        {

            Key = key;

            Value = value;
        }
    }

    /// <summary>
    /// Like the static constructor, this call passes null arguments. The result is cast to
    /// EngineHandle, and a result of any other type throws InvalidCastException.
    /// </summary>
    public static EngineHandle LoadEngine()
    {
        return (EngineHandle)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "Gr.?81,CU4", null);
    }

    internal int GetResourceIndex(string name, System.Reflection.Assembly assembly) {
        // Instance methods put this ahead of the caller's arguments. Static methods have no
        // instance, so their arrays hold only the parameters, in declaration order.
        object[] args=new object[] {this, name, assembly};
        // Unboxing to int throws NullReferenceException if the invoker returns null, and
        // InvalidCastException if it returns another type. The bool and DateTime results below
        // behave the same way.
        return ((int)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "4>\\lP1,CU7", args)));
    }

    internal int GetStreamIndex(System.IO.Stream stream) {
        object[] args=new object[] {this, stream};
        return ((int)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "\\MQ-#1,CV4", args)));
    }

    internal static bool VerifySignature(string[] pathes, byte[] data, byte[] signature) {
        object[] args=new object[] {pathes, data, signature};
        return ((bool)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "HSdQ:1,CUT", args)));
    }

    internal static System.IO.Stream OpenResource(string[] pathes) {
        object[] args=new object[] {pathes};
        // Casts to reference types such as Stream, string, XmlElement and string[] let a null
        // result pass through as null, so callers of these methods must handle null themselves.
        return ((System.IO.Stream)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "bVV.61,CVl", args)));
    }

    private static string ResolvePath(string path) {
        object[] args=new object[] {path};
        return ((string)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "LGUhF1,CVm", args)));
    }

    internal static string GetResourceName(string path) {
        object[] args=new object[] {path};
        return ((string)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "7l3%[1,CVp", args)));
    }

    internal static System.IO.Stream OpenEmbeddedStream(string internalName, System.Reflection.Assembly assembly) {
        object[] args=new object[] {internalName, assembly};
        return ((System.IO.Stream)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "gb^iF1,CVp", args)));
    }

    internal static string GetEmbeddedPath(string resourceName, System.Reflection.Assembly assembly) {
        object[] args=new object[] {resourceName, assembly};
        return ((string)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "1c.$H1,DraviVio", args)));
    }

    internal static string GetAssemblyLocation(System.Reflection.Assembly assembly) {
        object[] args=new object[] {assembly};
        return ((string)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "5r:DU1,DraviVio", args)));
    }

    internal static System.IO.Stream OpenAssemblyStream(System.Reflection.Assembly assembly, string resourceName) {
        object[] args=new object[] {assembly, resourceName};
        return ((System.IO.Stream)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "oe\\K_1,DraviVio", args)));
    }

    internal static string GetAttributeValue(System.Xml.XmlElement rootElement, string item) {
        object[] args=new object[] {rootElement, item};
        return ((string)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "VDL+e1,CVs", args)));
    }

    internal static System.DateTime GetAttributeDate(System.Xml.XmlElement rootElement, string item) {
        object[] args=new object[] {rootElement, item};
        return ((System.DateTime)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "CG[k*1,CW!", args)));
    }

    internal static System.Xml.XmlElement GetChildElement(System.Xml.XmlElement rootElement, string item) {
        object[] args=new object[] {rootElement, item};
        return ((System.Xml.XmlElement)(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "Qo$WW1,CVu", args)));
    }

    internal string[] GetDocumentNames(System.Xml.XmlDocument configDocument) {
        object[] args=new object[] {this, configDocument};
        return ((string[])(Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "))O0-1,CVX", args)));
    }

    /// <summary>
    /// This is a void instance method, so it calls cxyk and receives no result.
    /// </summary>
    private void ProcessPath(string path) {
        object[] args=new object[] {this, path};
        // The doubled backslash is one backslash character in the key. This key differs from the
        // one in VerifySignature only in its tail, so each key must be kept exactly as written.
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), "HSdQ:1,CV\\", args);
    }
}
