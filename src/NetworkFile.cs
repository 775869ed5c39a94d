using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DBMapper;
using System.Diagnostics;

namespace Utils
{
    
    public class NetworkFile : Record
    {
        public static Dictionary<string, string> Folders = new Dictionary<string, string>();
        /// <summary>
        /// Base directory for all sections; SectionPath throws while it is null.
        /// </summary>
        public static string Path = null;
        
        private const string Key16 = "KEY16_PLACEHOLDR";
        private const string Key32 = "KEY32_PLACEHOLDER_00000000000000";

        public NetworkFile() { }

        /// <summary>
        /// Fills the fields as the static Save(byte[], ...) does, but writes nothing to disk. A
        /// null UID becomes a new GUID, and a null title falls back to that UID.
        /// </summary>
        public NetworkFile(byte[] data, NetworkFileParams p)
        {
            UID = (p.UID == null) ? Guid.NewGuid().ToString() : p.UID;
            Section = p.Section;
            Ext = p.Ext;
            Title = (p.Title == null) ? UID : p.Title;
            FileName = "";
            Data = data;
            GZip = p.GZip;
            Crypt = p.Crypt;
            EffectiveDate = p.EffectiveDate;
        }

        public string FullTitle
        {
            // Prefers Title plus extension, then the bare FileName, then UID plus extension. Title
            // "report" with Ext "pdf" gives "report.pdf"; an empty Title with FileName "scan"
            // gives "scan".
            get { return (Title != "") ? (Title + "." + Ext) : (FileName != "") ? FileName : (UID + "." + Ext); }
        }

        /// <summary>
        /// Writes the data to a temporary file and passes its path to Process.Start only if that
        /// file exists.
        /// </summary>
        public void View()
        {
            string path = SaveTemporary();
            if (File.Exists(path))
            {
                Process.Start(path);
            }
        }

        /// <summary>
        /// Each property maps to a named Record field ("effdate", "section", ...) through the
        /// Record getters and set.
        /// </summary>
        public DTime EffectiveDate
        {
            get { return getDate("effdate"); }
            set { set("effdate", value); }
        }
        public string Section
        {
            get { return getString("section"); }
            set { set("section", value); }
        }
        public string UID
        {
            get { return getString("uid"); }
            set { set("uid", value); }
        }
        public string Title
        {
            get { return getString("title"); }
            set { set("title", value); }
        }
        public string Ext
        {
            get { return getString("ext"); }
            set { set("ext", value); }
        }
        public byte[] Data
        {
            get { return getBlob("data"); }
            set { set("data", value); }
        }
        public string FileName
        {
            get { return getString("filename"); }
            set { set("filename", value); }
        }
        public string Headers
        {
            get { return getString("headers"); }
            set { set("headers", value); }
        }
        
        public bool GZip 
        {
            get { return getBool("gzip"); }
            set { set("gzip", value); }
        }
        
        public bool Crypt
        {
            get { return getBool("crypt"); }
            set { set("crypt", value); }
        }
        
        public string FilePath()
        {
            return FilePath(Section, UID);
        }

        public Image AsImage
        {
            get
            {
                byte[] imgdata = Data;
                if (imgdata == null) return null;
                // The stream stays open: the image reads from it for as long as it lives.
                return Image.FromStream(new MemoryStream(imgdata));
            }
        }

        /// <summary>
        /// Path "D:\store" with section "docs" gives "D:\store\docs", and FilePath appends the uid
        /// to that. Neither method creates a directory.
        /// </summary>
        public static string SectionPath(string section)
        {
            if (Path == null) throw new Exception("Base Directory for stored network files not exists");
            return Path + "\\" + section;
        }

        public static string FilePath(string section, string uid)
        {
            string path = SectionPath(section);
            return path + "\\" + uid;
        }

        public DTime Modified()
        {
            return Modified(Section, UID);
        }
        /// <summary>
        /// Returns the last write time of the stored file, or null when no file exists at that
        /// path.
        /// </summary>
        public static DTime Modified(string section, string uid)
        {
            FileInfo fi = new FileInfo(FilePath(section, uid));
            return (fi.Exists) ? new DTime(fi.LastWriteTime) : null;
        }
        /// <summary>
        /// Writes the data to a new file named by a GUID, with the record's extension, under the
        /// common application data folder. The folder is created if needed, and the path is
        /// returned.
        /// </summary>
        public string SaveTemporary()
        {
            
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\kdctmp";
            Directory.CreateDirectory(path);
            path = path + @"\" + Guid.NewGuid().ToString() + '.' + Ext;
            string s = Encoding.UTF8.GetString(Data);
            if (s.Contains(@"/javascript src=""http"))
            {
                s = s.Replace(@"/javascript src=""http", @"javascript tmp=""http");
                File.WriteAllText(path, s);
            }
            else
            {
                File.WriteAllBytes(path, Data);
            }
            return path;
        }
        /// <summary>
        /// Undoes Save in reverse order: first the caller's key pair, then the built-in pair when
        /// Crypt is set, then gzip. A custom pair must be exactly two strings of 16 and 32
        /// characters. Any failure, wrong keys included, is logged and gives null, as does a record
        /// that does not unpack.
        /// </summary>
        static NetworkFile Read(byte[] bytes, string[] customCrypt)
        {
            try
            {
                NetworkFile file = null;
                if (Pack.UnpackRecord(out file, bytes))
                {

                    if (customCrypt != null)
                    {
                        if ((customCrypt.Length != 2) || (customCrypt[0].Length != 16) || (customCrypt[1].Length != 32))
                            throw new Exception("Wrong keys for custom cryptography");

                        file.Data = Pack.Decrypt(file.Data, customCrypt[0], customCrypt[1]);
                    }
                    if (file.Crypt)
                    {
                        file.Data = Pack.Decrypt(file.Data, Key16, Key32);
                    }
                    if (file.GZip)
                    {
                        file.Data = Pack.GZipDecompress(file.Data);
                    }


                    return file;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the file is absent or unreadable, or when its stored uid and section
        /// differ from the ones requested; the record must carry the same uid and section it is
        /// stored under.
        /// </summary>
        public static NetworkFile Get(string section, string uid, string[] customCrypt)
        {
            try
            {
                
                string path = FilePath(section, uid);
                if (!File.Exists(path)) return null;
                byte[] bytes = File.ReadAllBytes(path);
                NetworkFile f = Read(bytes, customCrypt);
                if ((f == null) || (f.UID != uid) || (f.Section != section)) return null;
                return f;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Для записи файла, в котором нет путей, просто данные
        /// </summary>
        public static NetworkFile Save(byte[] data, NetworkFileParams p)
        {
            // A null UID becomes a new GUID and a null title becomes the UID; null is returned
            // when storing fails.
            NetworkFile f = new NetworkFile();
            f.UID = (p.UID == null) ? Guid.NewGuid().ToString() : p.UID;
            f.Section = p.Section;
            f.Ext = p.Ext;
            f.Title = (p.Title == null) ? f.UID : p.Title;
            f.FileName = "";
            f.Data = data;
            f.GZip = p.GZip;
            f.Crypt = p.Crypt;
            f.EffectiveDate = p.EffectiveDate;

            if (Save(f, p.CustomCrypt)) return f;
            else return null;

        }
        /// <summary>
        /// Записываем файл со всеми параметрами
        /// </summary>
        public static NetworkFile Save(string path, NetworkFileParams p)
        {
            // Only an existing file is stored. Its extension without the dot becomes Ext, and its
            // name without extension becomes FileName and the default Title: "C:\in\scan.pdf"
            // gives Ext "pdf" and Title "scan". Null is returned when the file is missing or
            // storing fails.
            if (File.Exists(path))
            {
                NetworkFile f = new NetworkFile();

                FileInfo fi = new FileInfo(path);

                f.UID = (p.UID == null) ? Guid.NewGuid().ToString() : p.UID;
                f.Section = p.Section;
                f.Ext = fi.Extension.Replace(@".", "");
                f.Title = (p.Title == null) ? System.IO.Path.GetFileNameWithoutExtension(fi.Name) : p.Title;
                f.FileName = System.IO.Path.GetFileNameWithoutExtension(fi.Name);
                f.Data = File.ReadAllBytes(path);
                f.GZip = p.GZip;
                f.Crypt = p.Crypt;
                f.EffectiveDate = p.EffectiveDate;
                if (Save(f, p.CustomCrypt)) return f;

            }
            return null;
        }
        /// <summary>
        /// записывает текущее состояние
        /// </summary>
        public virtual bool Save(string[] customCrypt = null)
        {
            // NetworkFilePackage overrides this to set Info before calling it.
            return Save(this, customCrypt);
        }
        /// <summary>
        /// Записывает в файл по секции и uid
        /// </summary>
        static bool Save(NetworkFile file, string[] customCrypt = null)
        {
            
            // The transformed data is assigned to the separate record f; file.Data itself is not
            // reassigned. The order is gzip, built-in encryption, then the custom pair, which Read
            // undoes backwards. Any exception, such as a null Path, wrong custom keys or a missing
            // section folder, is logged and gives false.
            try
            {
                string path = file.FilePath();
                NetworkFile f = new NetworkFile();
                copy(file, f);

                if (f.GZip)
                {
                    f.Data = Pack.GZipCompress(f.Data);
                }
                if (f.Crypt)
                {
                    f.Data = Pack.Encrypt(f.Data, Key16, Key32);
                }

                if (customCrypt != null)
                {
                    if ((customCrypt.Length != 2) || (customCrypt[0].Length != 16) || (customCrypt[1].Length != 32))
                        throw new Exception("Wrong keys for custom cryptography");

                    f.Data = Pack.Encrypt(f.Data, customCrypt[0], customCrypt[1]);
                }

                byte[] bytes = Pack.PackRecord(f);
                File.WriteAllBytes(path, bytes);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            return false;
        }

    }
}
