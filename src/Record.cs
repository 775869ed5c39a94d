using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// A set of named values: strings, dates, byte arrays and flags. A value never set reads as null, or false for a flag.
    /// </summary>
    public class Record
    {
        internal Dictionary<string, object> Values = new Dictionary<string, object>();

        object get(string name)
        {
            object value;
            return Values.TryGetValue(name, out value) ? value : null;
        }

        public string getString(string name) { return (string)get(name); }
        public DTime getDate(string name) { return (DTime)get(name); }
        public byte[] getBlob(string name) { return (byte[])get(name); }
        public bool getBool(string name) { return (bool)(get(name) ?? false); }

        public void set(string name, string value) { Values[name] = value; }
        public void set(string name, DTime value) { Values[name] = value; }
        public void set(string name, byte[] value) { Values[name] = value; }
        public void set(string name, bool value) { Values[name] = value; }

        public static void copy(Record from, Record to)
        {
            foreach (var v in from.Values) to.Values[v.Key] = v.Value;
        }
    }
}
