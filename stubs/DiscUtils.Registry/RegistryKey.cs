// Plain stand-in for DiscUtils.Registry's RegistryKey: the package is not served in any version.
// Only the members RegKey.cs and Clone.cs call. Name is the full path from the hive root (the root
// itself is ""), which ImgReg.OpenKey relies on; names compare without regard to case. Every change
// is written back through the owning RegistryHive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DiscUtils.Registry
{
    public sealed class RegistryKey
    {
        internal sealed class Value
        {
            public Value(string name, object data, RegistryValueType type)
            {
                Name = name; Data = data; Type = type;
            }
            public readonly string Name;
            public readonly object Data;
            public readonly RegistryValueType Type;
        }

        internal readonly RegistryHive Hive;
        readonly RegistryKey _parent;
        internal readonly string KeyName;
        internal readonly Dictionary<string, Value> Values = new Dictionary<string, Value>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, RegistryKey> Children = new Dictionary<string, RegistryKey>(StringComparer.OrdinalIgnoreCase);

        internal RegistryKey(RegistryHive hive, RegistryKey parent, string name)
        {
            Hive = hive;
            _parent = parent;
            KeyName = name;
        }

        public string Name
        {
            get { return _parent == null || _parent.Name == "" ? KeyName : _parent.Name + "\\" + KeyName; }
        }

        public RegistryKey[] SubKeys
        {
            get { return Children.Values.ToArray(); }
        }

        public string[] GetValueNames()
        {
            return Values.Keys.ToArray();
        }

        public object GetValue(string name)
        {
            Value v;
            return Values.TryGetValue(name ?? "", out v) ? v.Data : null;
        }

        public void SetValue(string name, object value)
        {
            SetValue(name, value, TypeOf(value));
        }

        public void SetValue(string name, object value, RegistryValueType valueType)
        {
            name = name ?? "";
            Values[name] = new Value(name, value, valueType);
            Hive.Save();
        }

        public void DeleteValue(string name)
        {
            if (Values.Remove(name ?? ""))
                Hive.Save();
        }

        public RegistryKey OpenSubKey(string path)
        {
            RegistryKey key = this;
            foreach (string part in Split(path))
            {
                if (!key.Children.TryGetValue(part, out key))
                    return null;
            }
            return key;
        }

        public RegistryKey CreateSubKey(string subkey)
        {
            RegistryKey key = this;
            bool created = false;
            foreach (string part in Split(subkey))
            {
                RegistryKey next;
                if (!key.Children.TryGetValue(part, out next))
                {
                    next = new RegistryKey(Hive, key, part);
                    key.Children[part] = next;
                    created = true;
                }
                key = next;
            }
            if (created)
                Hive.Save();
            return key;
        }

        public void DeleteSubKeyTree(string subkey)
        {
            RegistryKey key = OpenSubKey(subkey);
            if (key == null || key._parent == null)
                throw new ArgumentException("No such key: " + subkey);
            key._parent.Children.Remove(key.KeyName);
            Hive.Save();
        }

        static string[] Split(string path)
        {
            return path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static RegistryValueType TypeOf(object value)
        {
            if (value is int) return RegistryValueType.Dword;
            if (value is long) return RegistryValueType.QWord;
            if (value is byte[]) return RegistryValueType.Binary;
            if (value is string[]) return RegistryValueType.MultiString;
            return RegistryValueType.String;
        }
    }
}
