/*
 * Opens files or scheme-prefixed resources as streams and moves bytes between streams and arrays
 * in 4096-byte chunks. The helpers share no state, and only ReadStreamBytes closes a stream it is
 * given, when asked to.
 */
using System;
using System.IO;

internal sealed class StreamHelper {
    public static System.IO.Stream OpenStream(string path) {
        // A null or empty path gives null; a known-scheme path is loaded first, then the path
        // rewritten by btsr, if it names an existing file, opens a read-only stream that replaces
        // that result.
        if (string.IsNullOrEmpty(path))return null;System.IO.Stream stream = null;if (UriPathEncoder.HasKnownScheme(path))stream = ResourceLoader.byrc(path);path = DateTimeValidator.btsr(path);if (System.IO.File.Exists(path))stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);return stream;
    }
    public static void CopyStreamTo(System.IO.Stream source, System.IO.Stream target) {
        // Chunks are written until Read returns zero; target is neither flushed nor closed.
        if (source == null)throw new System.ArgumentNullException(StringPool.Lookup(-187857486));if (target == null)throw new System.ArgumentNullException(StringPool.Lookup(-187857529));byte[] buffer = new byte [4096];while (true) {
            int count = source.Read(buffer, 0, buffer.Length);if (count <= 0)break;target.Write(buffer, 0, count);
        }
    }
    internal static byte[] ReadStreamBytes(System.IO.Stream stream, bool close) {
        // A Length of zero is read to the end through a MemoryStream and returned before the close
        // step; otherwise a short read trims the array, e.g. Length 100 with 60 bytes read gives
        // 60 bytes.
        var length = (int)stream.Length;byte[] buffer = null;if (length == 0) {
            if (stream.CanSeek)stream.Position = 0;buffer = new byte [4096];System.IO.MemoryStream memory = new System.IO.MemoryStream();while (true) {
                int count = stream.Read(buffer, 0, buffer.Length);if (count > 0)memory.Write(buffer, 0, count);else break;
            }return memory.ToArray();
        }buffer = new byte [length];if (stream.CanSeek)stream.Position = 0;int offset = StreamHelpers.ReadBlock(stream, buffer, 0, length);if (offset < length)System.Array.Resize(ref buffer, offset);if (close)stream.Close();return buffer;
    }
    internal static byte[] ReadFileBytes(string path) {
        // The file is disposed in finally even when reading throws.
        System.IO.FileStream file;file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);try {
            byte[] bytes = new byte[(int)file.Length];file.Read(bytes, 0, bytes.Length);return bytes;
        } finally {
            file.Dispose();
        }
    }
    public static System.IO.Stream BufferStream(System.IO.Stream stream) {
        System.IO.MemoryStream memory = DateConverter3.bbze().agdd(4096);byte[] buffer = new byte [4096];while (true) {
            int count = stream.Read(buffer, 0, buffer.Length);if (count <= 0)break;memory.Write(buffer, 0, count);
        }return memory;
    }
}
