using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;

namespace Utils
{
    // Класс для упаковки нескольких файлов вместе
    public class NetworkFilePackage : NetworkFile
    {
        public override bool Save(string[] customCrypt = null)
        {
            // Info is rebuilt from the dates of the member files on every save, which means each
            // member is read.
            Info = TimesInfo;
            return base.Save(customCrypt);
        }

        /// <summary>
        /// Информация о датах, при добавлении в пакет, храним для ускорения поиска в списке файлов
        /// </summary>
        public string Info
        {
            get { return getString("info"); }
            set { set("info", value); }
        }

        public NetworkFilePackage(byte[] data, NetworkFileParams p) : base(data, p) {}
        public NetworkFilePackage() { }

        public bool ClearAll()
        {
            // Member files that are missing are skipped. The ones that exist are renamed to
            // ".del", not deleted; an older ".del" copy gives way to the newer one.
            foreach (string uid in UIDS)
            {
                if (File.Exists(FilePath(Section, uid)))
                {
                    File.Delete(FilePath(Section, uid) + ".del");
                    File.Move(FilePath(Section, uid), FilePath(Section, uid) + ".del");
                }
            }

            // Null Data makes UIDS empty, so the package is saved with no members.
            Data = null;

            return Save();
        }
        /// <summary>
        /// Удаляет файл по uid из пакета, и перзаписывает файл пакета, переименывает файл по uid в ".del"
        /// </summary>
        public bool RemoveFromPackage(string uid)
        {
            List<string> uids = new List<string>();

            foreach (string u in UIDS)
            {
                if (u != uid) uids.Add(u);
            }

            // The package data is the list of member uids joined by "\n".
            Data = Encoding.UTF8.GetBytes(string.Join("\n", uids.ToArray()));

            // A member file is renamed only after the reduced list has been saved. A missing one is
            // skipped, and an older ".del" copy gives way to the newer one.
            if (Save())
            {
                if (File.Exists(FilePath(Section, uid)))
                {
                    File.Delete(FilePath(Section, uid) + ".del");
                    File.Move(FilePath(Section, uid), FilePath(Section, uid) + ".del");
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Возвращает список "упакованных" файлов, все ошибки игнорируются (повреждённый файл просто отсутствует в данных)
        /// </summary>
        public NetworkFile[] Files(string[] customCrypt = null)
        {
            List<NetworkFile> files = new List<NetworkFile>();
            
            // The same custom keys are applied to every member.
            foreach (string uid in UIDS)
            {
                NetworkFile f = Get(Section, uid, customCrypt);
                if (f == null)
                {
                    continue;
                }
                files.Add(f);
            }
            return files.ToArray();
        }

        /// <summary>
        /// Все даты, разделенные разделителем (" | ")
        /// </summary>
        public string TimesInfo
        {

            get
            {
                List<string> dates = new List<string>();

                foreach (DTime t in Times)
                {
                    // A member without a date appears as "NONE". The entries keep member order and
                    // are joined with " | ".
                    dates.Add(t == null ? "NONE" : DTime.ToMMddyy(t,@"/"));
                }

                return string.Join(" | ", dates.ToArray());
            }
        }
        /// <summary>
        /// Массив дат файлов пакета, для информации о пакетах
        /// </summary>
        public DTime[] Times
        {
            get
            {
                List<DTime> times = new List<DTime>();
                
                // Members are read without custom keys.
                foreach (NetworkFile f in Files())
                {
                    times.Add(f.EffectiveDate);
                }

                

                return times.ToArray();
            }

        }

        // все, приведенные к строке, uid пакета
        public string[] UIDS
        {
            get
            {
                // Trimming drops leading and trailing newlines and spaces. Non-null data that
                // holds no uids yields one empty string, not an empty array.
                return (Data == null) ? new string[] { } : Encoding.UTF8.GetString(Data).Trim(new char[] { '\n', ' ' }).Split(new char[] { '\n' });
            }
        }

        // Создание пакета
        static public NetworkFilePackage Make(string[] uids, string section, string package = null, string title = null)
        {
            if (uids == null) uids = new string[] { };
            byte[] data = Encoding.UTF8.GetBytes(string.Join("\n", uids));
            // The package file sits in the same section under UID = package. A null package name
            // gives a new GUID. Save fails when the params constructor's default gzip and crypt
            // fail, and then the result is null.
            var p = new NetworkFileParams(section, package, null, title);
            p.UID = package;
            NetworkFilePackage pack = new NetworkFilePackage(data, p);
            // Make overwrites any file that already has this uid. pack.Save is the override, so
            // Info is recomputed.
            if (pack.Save()) return pack; else return null;
        }
        /// <summary>
        /// Добавить файлы в пакет с выбором даты выкладки
        /// </summary>
        static public bool AddWithDate(NetworkFileParams p, string[] paths = null, bool multiselect = false)
        {
            if (paths == null)
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.RestoreDirectory = true;
                fd.Multiselect = multiselect;
                // If the dialog is cancelled, nothing is stored and the result is false.
                if (fd.ShowDialog() != DialogResult.OK) return false;
                paths = fd.FileNames;
            }

            Dialog.AskDate ad = new Dialog.AskDate();
            ad.Date = DTime.Today;

            if (ad.ShowDialog() == DialogResult.OK)
            {
                // This changes the caller's params object, so every file in this batch gets the
                // same date.
                p.EffectiveDate = ad.Date;
                return Add(p, paths);
            }
            else return false;
        }
        /// <summary>
        /// Добавляем Файлы в пакет
        /// </summary>
        static public bool Add(NetworkFileParams p, string[] paths = null, bool multiselect = false)
        {
            if (paths == null)
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.RestoreDirectory = true;
                fd.Multiselect = multiselect;
                if (fd.ShowDialog() != DialogResult.OK) return false;
                paths = fd.FileNames;
            }
            
            NetworkFilePackage pack = Get(p.Section,p.Package,null);
            if (pack == null)
            {
                // A missing package is created empty first; if that fails, nothing is stored.
                pack = Make(null, p.Section, p.Package);
            }
            return pack != null && Add(pack, paths,p);
        }
        /// <summary>
        /// Добавляем, для пересохранения файлов с другими параметрами
        /// </summary>
        public static bool Add(NetworkFilePackage pack, string[] paths, NetworkFileParams p)
        {
            List<string> uids = new List<string>();

            // The existing uids are kept first and new ones are appended in path order.
            foreach (string u in pack.UIDS) uids.Add(u);

            foreach (string path in paths)
            {
                var f = NetworkFile.Save(path, p);
                // A path that does not exist, or that fails to save, is left out without an error.
                if (f == null)
                {
                    continue;
                }
                // When p.UID is set, every path is written to that one uid and the uid is listed
                // once per path.
                uids.Add(f.UID);
            }

            return Make(uids.ToArray(), pack.Section, pack.UID, pack.Title) != null;
        }
        /// <summary>
        /// Читает пакет из файла по uid и секции
        /// </summary>
        static public NetworkFilePackage Get(string section, string uid, string[] customCrypt)
        {
            NetworkFile f = NetworkFile.Get(section, uid, customCrypt);
            // The result is null when the file is missing or unreadable, or when its stored uid or
            // section differs.
            if (f == null) return null;
            else
            {
                NetworkFilePackage pack = new NetworkFilePackage();
                Record.copy(f, pack);
                return pack;
            }
        }
    }
}
