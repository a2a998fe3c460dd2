/*
 * Parses Windows .reg text into RegKey and RegValue objects and merges them into a registry hive
 * held in a stream. RegFileEnumerator opens a file path or stream on the first MoveNext and reads
 * it line by line. It skips blank and unparsed lines, joins hex data split across lines that end
 * in a backslash, and ties every value to the most recent key header. RegUtil.MergeReg enumerates
 * a RegFile built from the same source and tree. It writes each key and value into an ImgReg over
 * the destination stream and disposes the ImgReg when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using BeltaRia.Util;
using DiscUtils;
using DiscUtils.Registry;

namespace BeltaRia
{
    // 注册表枚举器，支持reg文件名和流
    class RegFileEnumerator : IEnumerator, IDisposable
    {
        // 构造函数：支持reg文件名或者Stream，目前该参数用于传递文件名
        public RegFileEnumerator(object ro, string tree = "SYSTEM")
        {
            // Only stored here; ReadObject opens the source on the first MoveNext, so a bad path
            // or a wrong source type shows up then and not in the constructor.
            this._ro = ro;
            this._tree = tree;
        }

        // foreach disposes the enumerator when it ends, so the reg file is closed then.
        public void Dispose()
        {
            if (reader != null)
                reader.Close();
        }

        // 以下是IEnumerator接口实现的函数
        public bool MoveNext()
        {
            position++;

            // At the end of input ReadObject returns null, so Current becomes null and MoveNext
            // returns false.
            object ro = ReadObject();
            this.current_obj = ro;
            return ro != null;
        }

        public void Reset()
        {
            // Clearing reader makes the next MoveNext reopen the source through ReadObject; any
            // half-read continuation text is dropped.
            position = -1;
            reader.Close();
            this.current_obj = null;
            this.reader = null;
            this.line_continue = false;
            this.last_line = "";
        }

        public object Current
        {
            get
            {
                return  this.current_obj;
            }
        }

        // 字符串转RegKey对象
        private RegKey String2RegKey(string s)
        {
            // 过滤掉不完整的key
            if (!s.EndsWith("]"))
                return null;

            // Only the outer brackets are stripped; the RegKey receives the previous key and the
            // HKEY_LOCAL_MACHINE\<tree> prefix as context.
            s = s.TrimStart('[').TrimEnd(']');

            // key is replaced here, so every value line that follows is bound to this key until
            // the next header. For example, "[ControlSet001\Services]" becomes
            // "ControlSet001\Services".
            key = new RegKey(s, key, "HKEY_LOCAL_MACHINE\\" + _tree);

            return key;
        }

        // 字符串转RegValue对象
        private RegValue String2RegValue(string s)
        {
            // The name ends at the first '"=' (or is "@"), so '=' inside the name or the data
            // stays where it is.
            int eq = s.StartsWith("@=") ? 1 : s.IndexOf("\"=") + 1;
            // With no '"=' and no leading "@=", IndexOf gives -1 and eq becomes 0, so the line is
            // not treated as a value.
            if (eq <= 0)
            {
                return null;
            }
            // Example: for "Start"=dword:00000003 the '"=' is at index 6, so eq is 7, v[0] is
            // "Start" with its quotes and v[1] is dword:00000003. For @=x, eq is 1 and v[0] is
            // "@".
            string[] v = { s.Substring(0, eq), s.Substring(eq + 1) };

            // 获取key值
            string _key = v[0].TrimStart('"').TrimEnd('"');

            // A quoted value, or one with no ':', is a string; only unquoted data has a type
            // before its ':'.
            string[] kt = v[1].Split(':');
            object _value = null;
            RegistryValueType _type;
            // Example: "C:\\Temp" in quotes loses its outer quotes and then its escape backslash,
            // giving C:\Temp; a colon inside a quoted value never makes it typed.
            if (kt.Length == 1 || v[1].StartsWith("\""))             // 字符串
            {
                // One quote is taken off each end, then each escape (\\ or \") gives the character
                // after its backslash.
                _value = Regex.Replace(Regex.Replace(v[1], "^\"|\"$", ""), @"\\(.)", "$1");
                _type = RegistryValueType.String;
            }
            else
            {
                // kt[1] holds the text between the first and second ':'. The type tag is matched
                // exactly and case-sensitively, and an unrecognised tag yields a None value with
                // null data.
                switch (kt[0])
                {
                    // 支持10进制和16进制，windows下reg文件只支持16进制
                    case "hex(4)":
                    case "dword":
                        _type = RegistryValueType.Dword;
                        // The data is parsed as hex, so 00000010 stores 16 and ffffffff wraps to
                        // -1.
                        _value = Convert.ToInt32(kt[1], 16);
                        break;

                    case "hex(0)":
                        _type = RegistryValueType.None;
                        _value = null;
                        break;

                    case "hex(1)":
                        _type = RegistryValueType.String;
                        _value = Hex2String(kt[1]);
                        break;

                    case "hex(2)":
                        _type = RegistryValueType.ExpandString;
                        _value = Hex2String(kt[1]);
                        break;

                    case "hex":
                    case "hex(3)":
                        _type = RegistryValueType.Binary;
                        _value = Hex2ByteArray(kt[1]);
                        break;

                    case "hex(5)":
                        // Example: hex(5):00,00,01,00 joins to 00000100, which gives 256.
                        _type = RegistryValueType.DwordBigEndian;
                        // The bytes are listed most significant first, so together they spell the
                        // number in hex.
                        _value = Convert.ToInt32(kt[1].Replace(",",""), 16);
                        break;

                    case "hex(6)":
                        _type = RegistryValueType.Link;
                        _value = Hex2ByteArray(kt[1]);
                        break;

                    case "hex(7)":
                        _type = RegistryValueType.MultiString;
                        _value = Hex2MultiString(kt[1]);
                        break;

                    case "hex(8)":
                        _type = RegistryValueType.ResourceList;
                        _value = Hex2ByteArray(kt[1]);
                        break;

                    case "hex(9)":
                        _type = RegistryValueType.FullResourceDescriptor;
                        _value = Hex2ByteArray(kt[1]);
                        break;

                    case "hex(a)":
                        _type = RegistryValueType.ResourceRequirementsList;
                        _value = Hex2ByteArray(kt[1]);
                        break;

                    case "hex(b)":
                        _type = RegistryValueType.QWord;
                        // BitConverter reads the first eight bytes in machine byte order; fewer
                        // than eight bytes make it throw ArgumentException.
                        _value = BitConverter.ToInt64(Hex2ByteArray(kt[1]), 0);
                        break;

                    default:
                        _type = RegistryValueType.None;
                        _value = null;
                        break;
                }
            }

            // 组成value对象
            value = new RegValue(key, _key, _value, _type);

            return value;
        }

        // reg文件的hex格式转Byte数组
        private byte[] Hex2ByteArray(string s)
        {
            // Each comma-separated field is one hex byte, so "01,ff" gives {1, 255}; an empty
            // field, for example from empty data or a trailing comma, makes Convert.ToByte throw.
            string[] chex = s.Split(',');
            byte[] b_array = new byte[chex.Length];

            int i = 0;
            for (i = 0; i < chex.Length; i++)
            {
                b_array[i] = Convert.ToByte(chex[i], 16);
            }

            return b_array;
        }

        // reg文件的hex格式转ascii
        private string Hex2String(string s)
        {
            byte[] barray = Hex2ByteArray(s);
            // The bytes are read as UTF-16LE pairs, so 41,00,42,00 gives "AB"; a closing 00,00
            // stays in the result as a NUL character.
            return Encoding.Unicode.GetString(barray, 0, barray.Length);
        }

        // reg文件的hex格式转ascii数组
        private string[] Hex2MultiString(string s)
        {
            string[] chex = s.Split(',');
            // Fewer than two fields give null rather than an empty array.
            if (chex.Length <= 1)
                return null;

            byte[] ba = new byte[chex.Length];

            // 以“00,00”分隔，
            List<string> list = new List<string>();

            byte b1, b2;
            int j = 0;
            int i = 0;
            // Each step takes two fields as one UTF-16LE character, and a 00,00 pair ends the
            // current string. Example: 41,00,00,00,42,00,00,00,00,00 yields "A", "B" and, from the
            // last pair, an empty string.
            for (i = 0; i < chex.Length - 1; )
            {
                b1 = Convert.ToByte(chex[i], 16);
                i++;
                b2 = Convert.ToByte(chex[i], 16);
                i++;
                
                if (b1 == 0 && b2 == 0)
                {
                    // 碰到00,00符号
                    list.Add(Encoding.Unicode.GetString(ba, 0, j));
                    j = 0;
                }
                else
                {
                    ba[j++] = b1;
                    ba[j++] = b2;
                }
            }

            // Characters after the last 00,00 pair are not added, because a string is only stored
            // when its terminator is met.
            return list.ToArray();
        }

        // 将字符串s转成RegKey或者RegValue对象
        private RegValue TryExtractRegValue(string s)
        {
            RegValue ro = null;

            // A line starting with a quote, or "@=" (the key's default value), begins a new value;
            // a trailing backslash means the hex data continues on the next line.
            if (s.StartsWith("\"") || s.StartsWith("@="))
            {
                // The first piece of a split value starts the buffer, with its trailing backslash
                // removed so the pieces join into one comma list.
                if (s.EndsWith("\\"))
                {
                    last_line += s.TrimEnd('\\');
                    line_continue = true;
                }
                else
                {
                    ro = String2RegValue(s);
                }
            }
            else
            {
                // hex类型字符串后面有\结尾的情况单独处理
                if (line_continue && key != null)
                {
                    if (s.EndsWith("\\"))
                    {
                        last_line += s.TrimEnd('\\');
                        line_continue = true;
                    }
                    else
                    {
                        // Example: "X"=hex:01,02,\ followed by an indented 03 (already trimmed in
                        // VerifyLine) joins into "X"=hex:01,02,03 and is parsed as one value.
                        ro = String2RegValue(last_line + s);
                        last_line = "";
                        line_continue = false;
                    }
                }
            }

            // Null here covers comment lines, the header line and unfinished parts of a split
            // value; ReadObject then moves on to the next line.
            return ro;
        }

        // 验证和转换
        private object VerifyLine(string line)
        {
            // Trimming both ends lets indented continuation lines and lines with trailing spaces
            // after the backslash pass the StartsWith and EndsWith checks.
            line = line.Trim();
            if (line == "")
                return null;

            // Any line starting with '[' is a key header; String2RegKey returns null if it has no
            // closing ']'.
            if (line.StartsWith("["))
            {
                return String2RegKey(line);
            }
            else
            {
                return TryExtractRegValue(line);
            }
        }

        // 读取obj对象，取得RegKey或者RegValue对象，结尾处返回null
        private object ReadObject()
        {
            if (reader == null)
            {
                if (this._ro is string)
                {
                    // Encoding.Default is the system ANSI code page on .NET Framework; this
                    // StreamReader constructor still detects byte-order marks, so a UTF-16 .reg
                    // file with a BOM is read as UTF-16.
                    reader = new StreamReader((string)this._ro, Encoding.Default);
                }
                else if (this._ro is Stream)
                {
                    reader = new StreamReader((this._ro as Stream), Encoding.Default);
                }
                else
                {
                    LogHelper.Error2("ReadObject: unknown reg file object: {0}", this._ro);
                    return null;
                }
            }

            string line;
            // The loop passes over lines that yield nothing, so each call returns the next key or
            // value, or null once the reader is exhausted.
            while ((line = reader.ReadLine()) != null)
            {
                object ro = VerifyLine(line);
                if (ro != null)
                {
                    return ro;
                }
            }

            return null;
        }

        private object _ro;
        private string _tree;
        StreamReader reader = null;

        int position = -1;
        /// <summary>
        /// key holds the last header read and is handed to each new RegKey and RegValue;
        /// line_continue and last_line carry a split value from one line to the next across calls.
        /// </summary>
        RegKey key = null;
        RegValue value = null;
        object current_obj = null;
        bool line_continue = false;
        string last_line = "";
    }

    // 以下目前以reg文件为介质作为转换
    class RegUtil
    {
        object _ro;
        Stream _destfs;

        // 构造函数：支持reg文件名或者流
        public RegUtil(object ro, Stream destfs)
        {
            this._ro = ro;
            this._destfs = destfs;
        }

        // 合并reg到destfs
        /**
         * reg: reg文件或字符串，解压缩形式给出
         * 
         * DWORD: "某值"=dword:XXXX   32bit
         * binary: "某值"=hex:0,1,2，....
         * string: "The String Value"="Test of âêîôû written in UTF-8"
         * string: "Path to executable"="\"C:\\Program Files\\MyApp\" string escape char
         */
        public bool MergeReg(string tree = "SYSTEM")
        {
            // 创建CImgReg对象
            ImgReg oreg = new ImgReg(_destfs);
            RegFile regscr = new RegFile(_ro, tree);

            LogHelper.Info("MergeReg:");
            // The finally disposes the ImgReg even when reading or writing throws; the exception
            // still propagates to the caller.
            try
            {
                foreach (object o in regscr)
                {
                    if (o is RegKey)
                    {
                        oreg.WriteKey((RegKey)o);
                    }
                    else if (o is RegValue)
                    {
                        oreg.WriteValue((RegValue)o);
                    }
                    else
                    {
                        LogHelper.Error2("RegUtil MergeReg error: wrong object type: {0}", o);
                    }
                }
            }
            finally
            {
                // 关闭
                oreg.Dispose();
            }

            // Items of an unexpected type are only logged, so true is returned whenever the loop
            // finishes without an exception.
            return true;
        }
    }
}
