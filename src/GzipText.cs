/*
 * Turns a string into Base64 text of its gzip-compressed UTF-8 bytes, and back again; Decompress
 * expects exactly the form that Compress produces.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

internal static class GzipText
{
    /* gzip/base64 string encoding and decoding */

    public static String Compress(String s)
    {
        byte[] inBuf;

        inBuf = Encoding.UTF8.GetBytes(s);

        using (var mem = new MemoryStream())
        {
            using (var g = new GZipStream(mem, CompressionMode.Compress))
            {
                g.Write(inBuf, 0, inBuf.Length);
            }

            // The bytes are read only after the GZipStream is disposed, so the gzip trailer is
            // already written; MemoryStream.ToArray still works although that disposal closes mem.
            return Convert.ToBase64String(mem.ToArray());
        }
    }
    public static String Decompress(String s)
    {
        byte[] inBuf;

        // Input that is not valid Base64 throws FormatException here, before any decompression.
        inBuf = Convert.FromBase64String(s);

        using (var inMem = new MemoryStream(inBuf))
            using (var g = new GZipStream(inMem, CompressionMode.Decompress))
            using (var r = new StreamReader(g, Encoding.UTF8))
                return r.ReadToEnd();
    }
}
