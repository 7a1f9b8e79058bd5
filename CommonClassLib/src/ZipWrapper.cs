/*
 * Gzip-compresses and decompresses byte arrays in memory. The string overloads wrap that by
 * encoding text with Encoding.Default and carrying the compressed bytes as Base64.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;


namespace CommonClassLib
{
    public class ZipWrapper
    {
        public static string Compress(string str)
        {
            // The Base64 encode and decode in the middle give back the same bytes, so the gzip
            // input is the text's Encoding.Default bytes. Decompress has to run with the same
            // default encoding to get the text back.
            return Convert.ToBase64String(Compress(Convert.FromBase64String(Convert.ToBase64String(Encoding.Default.GetBytes(str)))));
        }
        public static string Decompress(string str)
        {
            return Encoding.Default.GetString(Decompress(Convert.FromBase64String(str)));
        }
        public static byte[] Compress(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes)) {
                using (var mso = new MemoryStream()) {
                    using (GZipStream gs = new GZipStream(mso, CompressionMode.Compress)) {
                        msi.CopyTo(gs);
                    }
                    // ToArray runs after the GZipStream is disposed, and disposing it writes the
                    // gzip trailer. MemoryStream.ToArray still works once the stream is closed.
                    return mso.ToArray();
                }
            }
        }
        public static byte[] Decompress(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes)) {
                using (var mso = new MemoryStream()) {
                    // Input that is not valid gzip data throws InvalidDataException while copying.
                    using (GZipStream gs = new GZipStream(msi, CompressionMode.Decompress)) {
                        gs.CopyTo(mso);
                    }
                    return mso.ToArray();
                }
            }
        }

    }
}
