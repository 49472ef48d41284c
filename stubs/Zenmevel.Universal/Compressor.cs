using System;
using System.IO;
using System.IO.Compression;
using System.Text;

// Working replacement for the maker's general library, written from its callers: turns base64
// text of gzip data back into the string it holds (UTF-8).
public static class Compressor
{
    public static string DecompressStringGZip(string CompressedText, bool IsNonSim)
    {
        byte[] compressed = Convert.FromBase64String(CompressedText);
        using (GZipStream gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
            return reader.ReadToEnd();
    }
}
