/*
 * Turns a Record's values into a binary form and back, and wraps byte arrays in gzip and AES
 * layers. A record is written as its value count followed by, for each value, the name, a one-byte
 * kind tag and that kind's payload; UnpackRecord reads the same layout in the same order, so the
 * two must change together. The gzip and AES helpers return null for null input, so they can be
 * chained without checks.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Utils;

namespace DBMapper
{
    /// <summary>
    /// The stored form of a record, and the gzip and AES layers of its data. Null data passes through as null.
    /// </summary>
    public static class Pack
    {
        /// <summary>
        /// The tag numbers 0 to 4 are part of the stored format; reordering or inserting members
        /// changes how existing bytes are read.
        /// </summary>
        enum Kind : byte { Null, String, Date, Blob, Bool }

        public static byte[] PackRecord(Record record)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.UTF8);
            // The count comes first so the reader knows how many name and value pairs follow.
            w.Write(record.Values.Count);
            foreach (var v in record.Values)
            {
                w.Write(v.Key);
                if (v.Value == null) w.Write((byte)Kind.Null);
                else if (v.Value is string) { w.Write((byte)Kind.String); w.Write((string)v.Value); }
                else if (v.Value is DTime) { w.Write((byte)Kind.Date); w.Write(((DTime)v.Value).Value.ToBinary()); }
                else if (v.Value is byte[]) { w.Write((byte)Kind.Blob); w.Write(((byte[])v.Value).Length); w.Write((byte[])v.Value); }
                else { w.Write((byte)Kind.Bool); w.Write((bool)v.Value); }
            }
            return ms.ToArray();
        }

        public static bool UnpackRecord<T>(out T e, byte[] bytes) where T : Record, new()
        {
            e = new T();
            try
            {
                var r = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8);
                // A count of zero or below gives an empty record.
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    string name = r.ReadString();
                    switch ((Kind)r.ReadByte())
                    {
                        case Kind.Null: e.Values[name] = null; break;
                        case Kind.String: e.Values[name] = r.ReadString(); break;
                        case Kind.Date: e.Values[name] = new DTime(DateTime.FromBinary(r.ReadInt64())); break;
                        case Kind.Blob: e.Values[name] = r.ReadBytes(r.ReadInt32()); break;
                        case Kind.Bool: e.Values[name] = r.ReadBoolean(); break;
                        // An unknown tag stops reading; e keeps the values read so far.
                        default: return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Truncated or malformed bytes make the reader throw, which is reported as false
                // with e partly filled.
                return false;
            }
        }

        public static byte[] GZipCompress(byte[] data)
        {
            if (data == null) return null;
            var ms = new MemoryStream();
            // Disposing the GZipStream flushes its last block into ms, so ToArray must come after
            // the using.
            using (var gz = new GZipStream(ms, CompressionMode.Compress)) gz.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        public static byte[] GZipDecompress(byte[] data)
        {
            if (data == null) return null;
            var ms = new MemoryStream();
            using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) gz.CopyTo(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// AES with the 32-character key and the 16-character IV.
        /// </summary>
        public static byte[] Encrypt(byte[] data, string key16, string key32)
        {
            return Transform(data, key16, key32, true);
        }

        /// <summary>
        /// Throws when the keys are not the ones the data was encrypted with.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string key16, string key32)
        {
            return Transform(data, key16, key32, false);
        }

        static byte[] Transform(byte[] data, string key16, string key32, bool encrypt)
        {
            if (data == null) return null;
            using (var aes = Aes.Create())
            {
                // key32 and key16 become the key and IV by their UTF-8 bytes, so 32 and 16 ASCII
                // characters give a 256-bit key and a 128-bit IV; other byte lengths are rejected
                // by the AES provider.
                byte[] key = Encoding.UTF8.GetBytes(key32), iv = Encoding.UTF8.GetBytes(key16);
                using (var t = encrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv))
                    return t.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
