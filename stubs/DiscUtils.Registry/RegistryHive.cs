// Plain stand-in for DiscUtils.Registry's RegistryHive: the package is not served in any version.
// It is no regf reader; it keeps the keys and values in its own small binary form on the stream it
// is opened over and writes the whole tree back to that stream after every change, so reopening
// the stream shows what was changed. An empty or unknown stream opens as an empty hive.
using System;
using System.IO;
using System.Text;

namespace DiscUtils.Registry
{
    public sealed class RegistryHive : IDisposable
    {
        const string Magic = "BRHIVE1";
        readonly Stream _stream;

        public RegistryHive(Stream hive)
        {
            _stream = hive;
            Root = new RegistryKey(this, null, "");
            if (_stream.Length <= Magic.Length)
                return;
            _stream.Position = 0;
            var r = new BinaryReader(_stream, Encoding.UTF8);
            if (r.ReadString() == Magic)
                ReadKey(r, Root);
        }

        public RegistryKey Root { get; }

        public void Dispose()
        {
            _stream.Flush();
        }

        internal void Save()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.UTF8);
            w.Write(Magic);
            WriteKey(w, Root);
            w.Flush();
            _stream.Position = 0;
            _stream.Write(ms.GetBuffer(), 0, (int)ms.Length);
            _stream.SetLength(ms.Length);
            _stream.Flush();
        }

        static void WriteKey(BinaryWriter w, RegistryKey key)
        {
            w.Write(key.Values.Count);
            foreach (var v in key.Values.Values)
            {
                w.Write(v.Name);
                w.Write((int)v.Type);
                WriteData(w, v.Data);
            }
            w.Write(key.Children.Count);
            foreach (var sub in key.Children.Values)
            {
                w.Write(sub.KeyName);
                WriteKey(w, sub);
            }
        }

        static void ReadKey(BinaryReader r, RegistryKey key)
        {
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string name = r.ReadString();
                var type = (RegistryValueType)r.ReadInt32();
                key.Values[name] = new RegistryKey.Value(name, ReadData(r), type);
            }
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string name = r.ReadString();
                var sub = new RegistryKey(key.Hive, key, name);
                key.Children[name] = sub;
                ReadKey(r, sub);
            }
        }

        // Data is kept as the .NET object it was set with: tag byte, then the object.
        static void WriteData(BinaryWriter w, object data)
        {
            switch (data)
            {
                case null: w.Write((byte)0); break;
                case string s: w.Write((byte)1); w.Write(s); break;
                case int i: w.Write((byte)2); w.Write(i); break;
                case long l: w.Write((byte)3); w.Write(l); break;
                case byte[] b: w.Write((byte)4); w.Write(b.Length); w.Write(b); break;
                case string[] a:
                    w.Write((byte)5); w.Write(a.Length);
                    foreach (string s in a) w.Write(s);
                    break;
                default: throw new ArgumentException("Unsupported registry data: " + data.GetType());
            }
        }

        static object ReadData(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 1: return r.ReadString();
                case 2: return r.ReadInt32();
                case 3: return r.ReadInt64();
                case 4: return r.ReadBytes(r.ReadInt32());
                case 5:
                    var a = new string[r.ReadInt32()];
                    for (int i = 0; i < a.Length; i++) a[i] = r.ReadString();
                    return a;
                default: return null;
            }
        }
    }
}
