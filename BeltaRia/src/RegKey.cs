/*
 * Edits offline registry hives through DiscUtils so settings land in both ControlSet001 and
 * ControlSet002. RegKey maps a live-style CurrentControlSet path to one real path per control set,
 * classifies it as a hardware, class, service or dependent key, and gives class keys a freshly
 * numbered instance. Building RegKey and RegValue objects fills two static tables: basekeys for
 * parent lookup, and drvdict, which ties hardware keys to class keys through their Driver value;
 * nothing in these classes clears them. FixReg consumes drvdict once those objects exist, then
 * sets filters and group order through ImgReg, the wrapper that reads and writes a hive stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using DiscUtils;
using DiscUtils.Partitions;
using DiscUtils.Ntfs;
using DiscUtils.Registry;
using DiscUtils.Fat;
using DiscUtils.BootConfig;
using BeltaRia.Util;
using System.Collections;

namespace BeltaRia
{
    // We use this one when need to load multiple drivers
    // for one device or class
    class DriverKeyObj
    {
        /// <summary>
        /// Keys that RegisterKeyObject files under one old class instance, split by kind; there is
        /// one DriverKeyObj per instance in RegKey.drvdict.
        /// </summary>
        List<RegKey> _hw;
        List<RegKey> _cls;
        List<RegKey> _svc;
	    string _newclsinst = "";
	    public DriverKeyObj()
	    {
            _hw = new List<RegKey>();
            _cls = new List<RegKey>();
            _svc = new List<RegKey>();
	    }
        public void AddHwKey(RegKey key)
        {
            _hw.Add(key);
        }
        public void AddClassKey(RegKey key)
        {
            _cls.Add(key);
            // Each added class key overwrites the instance, so the last class key registered for
            // this old instance decides the value FixReg writes.
            _newclsinst = key.NewClsInst;
        }
        public void AddServiceKey(RegKey key)
        {
            _svc.Add(key);
        }

        public List<RegKey> HwKey
        {
            get
            {
                return this._hw;
            }
        }
        public List<RegKey> ClassKey
        {
            get
            {
                return this._cls;
            }
        }
        public List<RegKey> ServiceKey
        {
            get
            {
                return this._svc;
            }
        }
        public string NewClsInst
        {
            get
            {
                return this._newclsinst;
            }
        }
    }

    class RegKey
    {
        //
        // This class provides a generic key object which holds all realkey 
        // and translate the oldkey to the new one so that we can call WriteKey
        // and get all realkeys write to different controlsets

        String[] _realkey = new String[2];
        String _prefix;
        RegKey _lastkey;
        /// <summary>
        /// Key kind: 1 hardware (Enum\A\B\C), 2 class instance (Class\{X}\0001), 3 service
        /// (services\name), 4 a key below one of those whose real paths are derived from that
        /// ancestor's real paths, 0 anything else.
        /// </summary>
        int _keytype = 0;
        /// <summary>
        /// Original full path of a hardware, class or service key; dependent keys replace this text
        /// with the ancestor's real path.
        /// </summary>
        String _oldcls = null;
        String _newclsinst;
        
        /// <summary>
        /// Keyed by lowercased, trimmed old class-instance text such as {X}\0001; filled for class
        /// keys by the constructor and for hardware keys when a RegValue named Driver is created.
        /// </summary>
        public static Dictionary<String, DriverKeyObj> drvdict = 
	        new Dictionary<String, DriverKeyObj>();

        /// <summary>
        /// Lowercased original paths of typed keys, first registration kept; LookupParent scans it
        /// for an ancestor.
        /// </summary>
        static Dictionary<String, RegKey> basekeys = new Dictionary<String, RegKey>();
        /// <summary>
        /// Next class-instance number, shared by every RegKey: GetNewClassInst formats it as four
        /// hex digits, so the first class key gets 1116 and the next 1117.
        /// </summary>
        static int instidx = 4374;

        /// <summary>
        /// Returns the highest numeric subkey name under the local Startup scripts key, read
        /// through LocalReg, or -1 when there are none; names that fail Convert.ToInt32 are logged
        /// and skipped, so 0, 1 and abc give 1.
        /// </summary>
        private static int GetMaxScriptId()
        {
            int id = -1;
            int cid = 0;
            string script_reg_path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Group Policy\Scripts\Startup";
            LocalReg lr = new LocalReg(script_reg_path);
            string[] regnames = lr.GetSubKeyNames();
            if (regnames != null)
            {
                foreach (string _regname in regnames)
                {
                    try
                    {
                        cid = Convert.ToInt32(_regname);
                        if (cid > id)
                            id = cid;
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error2("GetMaxScriptId: fail to get script id: {0}", e);
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Writes a startup-script entry into the hive in destfs under four roots, the Scripts and
        /// State\Machine\Scripts branches each with and without Wow6432Node, all using the id one
        /// above the local maximum. Each root gets Startup\&lt;id&gt; with GPO values, a Shutdown
        /// key and a Startup\&lt;id&gt;\0 subkey holding the script, its parameters and flags. A
        /// root whose key cannot be created is logged and skipped, and the returned value stays
        /// true either way.
        /// </summary>
        public static bool InstallGroupPolicyScript(Stream destfs, string sysdrv, string script, string parameter)
        {
            ImgReg ir = new ImgReg(destfs);
            string[] pres = { "", "\\Wow6432Node" };
            string[] scriptkeys = { "\\Scripts\\", "\\State\\Machine\\Scripts\\" };
            string prefix = "\\Microsoft\\Windows\\CurrentVersion\\Group Policy";
            bool ret = true;

            RegKey gp_parent = null;
            RegKey gp_script = null;

            long exec_time = 0;
            // With local ids 0 and 1 the new entries use 2; with none they use 0.
            int scriptid = GetMaxScriptId() + 1;
            string path = "";
            string path2 = "";

            // C: becomes C:\ so FileSysPath reads C:\Windows\System32\GroupPolicy\Machine.
            if (!sysdrv.EndsWith(@"\")) sysdrv += @"\";
            
            foreach (string k in scriptkeys)
            {
                foreach (string pre in pres)
                {
                    path = pre + prefix + k + @"Startup\" + scriptid;
                    if (ir.CreateKey(path) != null)
                    {
                        path2 = pre + prefix + k + @"Shutdown";
                        ir.CreateKey(path2);
                        // create Startup/Shutdwon => repeat 0, 1 
                        RegKey startKey = new RegKey(path, null, "HKEY_LOCAL_MACHINE\\SYSTEM");
                        ir.WriteValue(startKey, "GPO-ID", "LocalGPO", DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(startKey, "SOM-ID", "Local", DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(startKey, "FileSysPath", sysdrv + @"Windows\System32\GroupPolicy\Machine", DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(startKey, "DisplayName", "本地组策略", DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(startKey, "GPOName", "本地组策略", DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(startKey, "PSScriptOrder", 1, DiscUtils.Registry.RegistryValueType.Dword);
                        // sub-key
                        ir.CreateKey(path + "\\0");
                        gp_script = new RegKey(path + "\\0", null, "HKEY_LOCAL_MACHINE\\SYSTEM");
                        ir.WriteValue(gp_script, "Script", script, DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(gp_script, "Parameters", parameter, DiscUtils.Registry.RegistryValueType.String);
                        ir.WriteValue(gp_script, "IsPowershell", 0, DiscUtils.Registry.RegistryValueType.Dword);
                        // ExecTime is stored as a zero QWord.
                        ir.WriteValue(gp_script, "ExecTime", exec_time, DiscUtils.Registry.RegistryValueType.QWord);
                    }
                    else
                    {
                        LogHelper.Error2("fail to write create key {0} when install group policy script!", path);
                    }
                }
            }
            ir.Dispose();
            return ret;
        }

        /// <summary>
        /// Applies the collected fixes to the hive in destfs in a fixed order: Driver values from
        /// drvdict, UpperFilters on three class keys, the Wdf01000 service group,
        /// ServiceGroupOrder, then GroupOrderList. The hive is disposed even when a step throws;
        /// the exception still propagates, and true is returned only when none does.
        /// </summary>
        public static bool FixReg(Stream destfs, bool fix_net)
        {
            ImgReg ir = new ImgReg(destfs);
            DriverKeyObj driver = null;

            LogHelper.Info("FixReg: ", null);

            try
            {
                // For each old instance, every hardware key's Driver value in both control sets
                // now names the new class instance, e.g. {X}\0001 becomes {X}\1116.
                foreach (string ci in drvdict.Keys)
                {
                    driver = drvdict[ci];
                    foreach (RegKey key in driver.HwKey)
                    {
                        ir.WriteValue(key, "Driver",
                            driver.NewClsInst, DiscUtils.Registry.RegistryValueType.String);
                    }
                }
                // fix Class UpperFilger:
                string[] basekeys = 
                {
                    @"{4D36E96A-E325-11CE-BFC1-08002BE10318}",
                    @"{4D36E972-E325-11CE-BFC1-08002BE10318}",
                    @"{4D36E97B-E325-11CE-BFC1-08002BE10318}"
                };

                RegKey key2 = null;
                string[] filters = {"XenPci"};

                foreach (string bk in basekeys)
                {
                    // Without the prefix the key takes the plain mapping to ControlSet001 and
                    // ControlSet002; the whole UpperFilters value is replaced by the one-entry
                    // list, and a missing key just makes WriteValue return false, which is
                    // ignored.
                    key2 = new RegKey(@"\CurrentControlSet\Control\Class\" + bk, null);
                    ir.WriteValue(key2, "UpperFilters", filters,
                            DiscUtils.Registry.RegistryValueType.MultiString);
                }

                key2 = new RegKey(@"\CurrentControlSet\Services\Wdf01000", null);
                ir.WriteValue(key2, "Group", "WdfLoadGroup",
                        DiscUtils.Registry.RegistryValueType.String);
                // loadorder
                FixGroupOrder(ir);
                // fixgrouporderlist
                FixGroupOrderList(ir, fix_net);
            }
            finally
            {
                ir.Dispose();
            }

            return true;
        }
        
        /// <summary>
        /// Reads the service's Tag from ControlSet001 only, because ReadValue uses Key[0]; the cast
        /// needs the value to exist.
        /// </summary>
        public static int GetServiceGroupTag(ImgReg ir, string svc)
        {
            RegKey tmpkey = new RegKey(@"\CurrentControlSet\Services\" + svc, null);
            int id = (int)ir.ReadValue(tmpkey, "Tag");
            return id;
        }

	    /// <summary>
	    /// As read here, a GroupOrderList value is a 4-byte count followed by that many 4-byte
	    /// tags. services[i] pairs with groups[i], and XenNet is handled only when fix_net is set.
	    /// A service's tag is appended to its group's list when absent; the list is read from
	    /// ControlSet001 and written to both sets.
	    /// </summary>
	    public static void FixGroupOrderList(ImgReg ir, bool fix_net)
        {
            string[] services = { "XenNet", "XenVbd" }; 
            string[] groups ={"Ndis","System Bus Extender"};
            RegKey svck = null;
		    int i, tag, cnt, id;
		    bool has_tag;
		    byte [] tmparr;
		    byte [] newarr;

		    // write defaults:
            byte []buf = { 1, 0, 0, 0, 1, 0, 0, 0 };
            svck = new RegKey(@"\CurrentControlSet\Control\GroupOrderList", null);
            // buf is written as given to both control sets, replacing any earlier value.
            ir.WriteValue(svck, "XenPci Group", buf, DiscUtils.Registry.RegistryValueType.Binary);

            for (i = 0; i < services.Length; i++)
            {
                if (!fix_net && services[i] == "XenNet")
                    continue;
			    tag = GetServiceGroupTag(ir, services[i]);
                tmparr = (byte[])ir.ReadValue(svck, groups[i]);
			    if (tmparr != null)
			    {
                    has_tag = false;
				    cnt = BitConverter.ToInt32(tmparr, 0);
                    // The loop needs tmparr to hold at least (cnt + 1) * 4 bytes, else
                    // BitConverter throws.
                    for (int j = 1; j <= cnt; j++)
                    {
                        id = BitConverter.ToInt32(tmparr, j * 4);
                        if (tag == id)
                        {
                            has_tag = true;
                            break;
                        }
                    }
                    if (!has_tag)
                    {
                        // Example: count 2 with tags 5 and 9 (12 bytes) plus tag 7 gives 16 bytes
                        // holding count 3, then 5, 9, 7.
                        newarr = new byte[tmparr.Length + 4];
				        // update count first
                        Array.Copy(BitConverter.GetBytes(cnt + 1), 0, newarr, 0, 4);
                        Array.Copy(tmparr, 4, newarr, 4, cnt * 4);
                        Array.Copy(BitConverter.GetBytes(tag), 0, newarr, (cnt + 1) * 4, 4);
                        ir.WriteValue(svck, groups[i], newarr, DiscUtils.Registry.RegistryValueType.Binary);
                    }
			    }
		    }
        }

	    /// <summary>
	    /// For each control set, adds XenPCI Group to ServiceGroupOrder\List when no entry matches
	    /// it ignoring case. These paths name the control sets directly, so the string overloads
	    /// skip RegKey mapping; a set without the value is left alone.
	    /// </summary>
	    public static void FixGroupOrder(ImgReg ir)
        {
            string [] ctlsets = {"\\ControlSet001", "\\ControlSet002"};
            bool found = false;
		    bool found_wdf = false; // WdfLoadGroup
		    string name = "System Reserved";
            string cskey = null;
            foreach (string cs in ctlsets)
            {
                cskey = cs + "\\Control\\ServiceGroupOrder";
                string[] grps = (string[])ir.ReadValue(cskey, "List");
                if (grps != null)
                {
                    found = false;
                    found_wdf = false;
                    foreach (string _grp in grps)
                    {
                        if (_grp.Equals("XenPCI Group", StringComparison.OrdinalIgnoreCase))
                        {
                            found = true;
                        }
                        if (_grp.Equals("WdfLoadGroup", StringComparison.OrdinalIgnoreCase))
                        {
                            found_wdf = true;
                        }
                        if (found && found_wdf)
                            break;
                    }
                    if (!found)
                    {
                        // The anchor is chosen again for each control set.
                        name = found_wdf ? "WdfLoadGroup" : "System Reserved";
                        List<string> grps2 = new List<string>();
                        // The new group goes right after the anchor, matched with exact case: Boot
                        // Bus Extender, System Reserved, Base becomes Boot Bus Extender, System
                        // Reserved, XenPCI Group, Base. If the anchor is absent the list is
                        // written back unchanged.
                        foreach (string _grp2 in grps)
                        {
                            grps2.Add(_grp2);
                            if (_grp2 == name)
                            {
                                grps2.Add("XenPCI Group");
                            }
                        }
                        ir.WriteValue(cskey, "List", grps2.ToArray(), DiscUtils.Registry.RegistryValueType.MultiString);
                    }
                }
            }

        }

	    /// <summary>
	    /// Classifies key, then builds its real path in ControlSet001 and ControlSet002. Class keys
	    /// get a new instance number, keys under a typed ancestor are rewritten against that
	    /// ancestor's real paths, and other keys just swap \CurrentControlSet\ for the numbered
	    /// set. last is the previously built key, used to treat children of a class key as
	    /// dependents.
	    /// </summary>
	    public RegKey(string key, RegKey last, string prefix = @"HKEY_LOCAL_MACHINE\SYSTEM")
	    {
		    int i = 0, id;
            string realkey;
            string clsinst = "", eclsinst = "", cls = "";

            _prefix = prefix;
            _lastkey = last;

            // Must come first: it sets _keytype, which every branch below tests, and records typed
            // keys in basekeys.
            SetKeyType(key);

            // We want shared the parent key between XenVbd, if old class instance
            // is the same, use the same new instance
            if (IsClassKey)
            {
                // For ...\Control\Class\{X}\0001, clsinst is {X}\0001 and cls is {X}; each class
                // key built takes the next instance number.
                clsinst = key.Replace(prefix + @"\CurrentControlSet\Control\Class\", "");
                eclsinst = GetNewClassInst();
                cls = clsinst.Split(new char[] { '\\' })[0];
                _oldcls = key;
            }
            else if (IsHwKey || IsServiceKey)
            {
                _oldcls = key;
            }
            else if (last != null && (last.IsClassKey || last.IsSubClassKey) && last.ParentOf(key))
            {
                _keytype = 4;
            }
            else
            {
                // Otherwise the first registered typed key whose path prefixes this one becomes
                // the ancestor; the lookup lowercases the path.
                RegKey pnode = LookupParent(key);
                if (pnode != null && pnode != this)
                {
                    last = pnode;
                    _keytype = 4;
                }
            }

            // Slot 0 maps to ControlSet001, slot 1 to ControlSet002.
            for (; i < _realkey.Length; i++)
            {
                id = i + 1;
                if (IsClassKey)
                {
                    _newclsinst = cls + "\\" + eclsinst;
                    realkey = @"\ControlSet00" + id + @"\Control\Class\" + _newclsinst;
                }
                else if (_keytype == 4)
                {
                    // E.g. with ancestor {X}\0001 mapped to {X}\1116, ...\Class\{X}\0001\Settings
                    // becomes \ControlSet001\Control\Class\{X}\1116\Settings.
                    realkey = key.Replace(last.OldCls, last.Key[i]);
                }
                else // Hw|Class|Service start with CurrentControlSet
                {
                    // E.g. HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\foo becomes
                    // \ControlSet002\Services\foo in slot 1.
                    realkey = key.Replace(prefix, "").Replace(@"\CurrentControlSet\",
                        @"\ControlSet00" + id + @"\");
                }
                _realkey[i] = realkey;
            }
            // Registered last so the stored key already carries its new instance and real paths.
            if (IsClassKey) RegisterKeyObject(clsinst, this);
        }

	    public string NewClsInst {
		    get {
			    return _newclsinst;
		    }
	    }

        public string OldCls {
            get
            {
                return _oldcls;
            }
        }

	    public bool IsHwKey {
		    get {
			    return _keytype == 1;
		    }
	    }

	    public bool IsClassKey {
		    get {
			    return _keytype == 2;
		    }
	    }

	    public bool IsServiceKey {
		    get {
			    return _keytype == 3;
		    }
	    }

	    public bool IsSubClassKey {
		    get {
			    return _keytype == 4;
		    }
	    }

	    public string [] Key {
		    get {
			    return _realkey;
		    }
	    }

	    /// <summary>
	    /// Returns the first basekeys entry that is a prefix of the lowercased path, in dictionary
	    /// enumeration order, or null.
	    /// </summary>
	    public RegKey LookupParent(string ks)
	    {
		    ks = ks.ToLower();
            foreach (String tmp in basekeys.Keys)
            {
                if (ks.StartsWith(tmp))
                {
                    return basekeys[tmp];
                }
            }
		    return null;
	    }

	    /// <summary>
	    /// Counts path segments after each prefix: three under Enum, two under Class, one under
	    /// services; other depths keep type 0 and are not registered. Matching is case-sensitive,
	    /// so a service path must spell services in lowercase.
	    /// </summary>
	    void SetKeyType(string ks)
	    {
		    string hwprefix = _prefix + @"\CurrentControlSet\Enum\";
		    string clsprefix = _prefix + @"\CurrentControlSet\Control\Class\";
		    string serviceprefix = _prefix + @"\CurrentControlSet\services\";
            string[] keyvals = null;
            string oldks = ks;

            if (ks.StartsWith(hwprefix))
            {
                ks = ks.Replace(hwprefix, "");
                keyvals = ks.Split(new char[] { '\\' });
                if (keyvals.Length == 3)
                {
                    _keytype = 1;
                    RegisterDriverKey(oldks, this);
                }
            }
            else if (ks.StartsWith(clsprefix))
            {
                ks = ks.Replace(clsprefix, "");
                keyvals = ks.Split(new char[] { '\\' });
                if (keyvals.Length == 2)
                {
                    _keytype = 2;
                    RegisterDriverKey(oldks, this);
                }
            }
            else if (ks.StartsWith(serviceprefix))
            {
                ks = ks.Replace(serviceprefix, "");
                keyvals = ks.Split(new char[] { '\\' });
                if (keyvals.Length == 1)
                {
                    _keytype = 3;
                    RegisterDriverKey(oldks, this);
                }
            }
	    }

        /// <summary>
        /// True when child starts with this key's original path; keys that were never hardware,
        /// class or service keys have no original path and match nothing.
        /// </summary>
        public bool ParentOf(string child)
        {
            if (_oldcls == null)
                return false;
            else if (child.StartsWith(_oldcls))
            {
                return true;
            }
            return false;
        }
 
	    public static string GetNewClassInst()
	    {
            return string.Format("{0:X4}", instidx++);
        }
	    public static void RegisterDriverKey(string ks, RegKey key)
	    {
            // The store is lowercase, so the check is too; the first key registered stays.
            if (!basekeys.ContainsKey(ks.ToLower()))
            {
                basekeys[ks.ToLower()] = key;
            }

	    }
        /// <summary>
        /// Adds key to the DriverKeyObj for clsinst, creating it on first use; the instance text is
        /// lowercased and trimmed so {X}\0001 from a class path and from a Driver value meet. Other
        /// key kinds create the entry but add nothing to it.
        /// </summary>
        public static void RegisterKeyObject(string clsinst, RegKey key)
        {
            DriverKeyObj drvobj = null;
            List<RegKey> oldkeys = null;

            clsinst = clsinst.ToLower().Trim();
            
            if (drvdict.ContainsKey(clsinst))
            {
                drvobj = drvdict[clsinst];
            }
            else
            {
                drvobj = new DriverKeyObj();
                drvdict[clsinst] = drvobj;
            }

            if (key.IsHwKey)
                drvobj.AddHwKey(key);
            else if (key.IsClassKey)
                drvobj.AddClassKey(key);
            else if (key.IsServiceKey)
                drvobj.AddServiceKey(key);

            if (oldkeys != null)
            {
                oldkeys.Add(key);
            }
        }

    }
    /// <summary>
    /// One registry value bound to a RegKey, ready for ImgReg.WriteValue or DeleteValue.
    /// </summary>
    class RegValue
    {
        string reg_value_name;
        DiscUtils.Registry.RegistryValueType reg_type;
        object reg_value = null;
        RegKey reg_key = null;

	    public RegValue(RegKey key, string name,
		    object val, DiscUtils.Registry.RegistryValueType vt)
	    {
		    reg_key = key;
		    // @ is the .reg spelling for a key's default value, stored as the empty name.
		    if (name == "@")
		    {
			    reg_value_name = String.Empty;
		    }
		    else
		    {
			    reg_value_name = name;
		    }
		    reg_value = val;
		    reg_type = vt;
            // A hardware key's Driver value names its class instance, so the key is filed in
            // drvdict next to the class key and later rewritten by FixReg.
            if (key.IsHwKey && name == "Driver")
            {
                string ci = (string)val;
                RegKey.RegisterKeyObject(ci, key);
            }
	    }

	    public RegKey Key {
		    get {
			    return reg_key;
		    }
	    }

	    public String Name {
		    get {
			    return reg_value_name;
		    }
	    }

	    public object Value {
		    get {
			    return reg_value;
		    }
	    }

	    public DiscUtils.Registry.RegistryValueType Type {
		    get {
			    return reg_type;
		    }
	    }
    }

    /// <summary>
    /// Opens a DiscUtils RegistryHive over the given stream and routes reads and writes through
    /// RegKey's real paths.
    /// </summary>
    class ImgReg : IDisposable
    {
        Stream _regfs = null;
        RegistryHive _hive = null;

        public ImgReg(Stream regfs)
        {
            _regfs = regfs;
            _hive = new RegistryHive(_regfs);
        }

	    /// <summary>
	    /// Disposes the hive; _regfs is not disposed here.
	    /// </summary>
	    public void Dispose()
	    {
		    if (_hive != null)
		    {
			    _hive.Dispose();
		    }
	    }

	    /// <summary>
	    /// Opens a second hive on the same stream as a BCD store and logs each object with its
	    /// elements.
	    /// </summary>
	    public void do_bcd_test()
        {
            using (RegistryHive bcd = new RegistryHive(_regfs))
            {
                DiscUtils.BootConfig.Store bs;
                bs = new DiscUtils.BootConfig.Store(bcd.Root);

                foreach (BcdObject _bs in bs.Objects)
                {
                    LogHelper.Info2("obj: {0}, type: {1}", _bs.ToString(), _bs.GetType());
                    foreach (Element el in _bs.Elements)
                    {
                        LogHelper.Info2("    elem: {0}, Format: {1}, type:{2}, value: {3}",
                            el.ToString(), el.Format, el.GetType(), el.Value);
                        if (el.Format == ElementFormat.Device)
                        {
                        }
                    }
                }
            }

        }

	    /// <summary>
	    /// Logs the key name indented two spaces per level, then each value with its type.
	    /// </summary>
	    public void print_reg_key(RegistryKey key, int level)
	    {
            String repeatedString = "";
            int i = 0;

            for (i = 0; i < level; i++)
            {
                repeatedString += "  ";
            }

            LogHelper.Info2("{0}[{1}]", repeatedString, key.Name);
            foreach (string _val in key.GetValueNames())
            {
                object rval = key.GetValue(_val);
                LogHelper.Info2("{0}   value: {1} => {2}, type: {3}",
                    repeatedString, _val, rval.ToString(), rval.GetType());
            }
	    }

        /// <summary>
        /// Depth-first walk that logs every key below root, children one level deeper; root itself
        /// is not logged.
        /// </summary>
        public void dump_reg(RegistryKey root, int level)
        {
            foreach (RegistryKey subkey in root.SubKeys)
            {
                print_reg_key(subkey, level);
                dump_reg(subkey, level + 1);
            }
        }

	    public void dump()
	    {
		    if (_hive != null)
			    dump_reg(_hive.Root, 0);
	    }

	    /// <summary>
	    /// Walks ks segment by segment, skipping empty ones from leading backslashes, and returns
	    /// null at the first missing segment. Each child's Name is compared, ignoring case, with
	    /// the accumulated path, so for \ControlSet001\Control the second step seeks a child named
	    /// ControlSet001\Control.
	    /// </summary>
	    RegistryKey OpenKey(RegistryKey root, string ks)
	    {
		    string [] ksa = ks.Split(new char[]{'\\'});
		    RegistryKey tmp = root;
            string pathbuf = "";
            bool found = false;

		    foreach (string ksk in ksa)
		    {
			    if (ksk == "")
			    {
				    continue;
			    }
			    pathbuf = pathbuf == "" ? ksk : pathbuf + "\\" + ksk;
			    found = false;
			    foreach (RegistryKey subkey in tmp.SubKeys)
			    {
				    if (subkey.Name.Equals(pathbuf, StringComparison.OrdinalIgnoreCase))
				    {
					    tmp = subkey;
					    found = true;
					    break;
				    }
			    }
			    if (!found)
				    return null;
		    }
		    return tmp;
	    }

	    /// <summary>
	    /// Calls CreateSubKey for each non-empty segment of ks from the hive root and returns the
	    /// last key.
	    /// </summary>
	    public RegistryKey CreateKey(string ks)
	    {
		    string [] ksa = ks.Split(new char[]{'\\'});
		    RegistryKey tmp = _hive.Root;
            int i;

            for (i = 0; i < ksa.Length; i++)
            {
                if (ksa[i] == "")
                {
                    continue;
                }
                tmp = tmp.CreateSubKey(ksa[i]);
            }

            return tmp;
	    }

	    /// <summary>
	    /// Creates each of the key's real paths that is missing; false if any creation returned
	    /// null.
	    /// </summary>
	    public bool WriteKey(RegKey k)
	    {
		    RegistryKey hr;
            bool ret = true;
		    
		    foreach (string _key in k.Key)
		    {
			    hr = OpenKey(_hive.Root, _key);
			    if (hr == null)
			    {
				    ret &= (CreateKey(_key) != null);
			    }
		    }

		    return ret;
	    }

	    public RegistryKey OpenKey(string ks)
	    {
		    return OpenKey(_hive.Root, ks);
	    }

	    public bool WriteValue(RegValue v)
	    {
		    return WriteValue(v.Key, v.Name, v.Value, v.Type);
	    }

	    /// <summary>
	    /// Writes to every real path; putting the call before &amp;&amp; ret keeps later paths
	    /// written after an earlier failure.
	    /// </summary>
	    public bool WriteValue(RegKey rk, string name, object val, DiscUtils.Registry.RegistryValueType vt)
	    {
            bool ret = true;
		    foreach (string _key in rk.Key)
		    {
			    ret = WriteValue(_key, name, val, vt) && ret;
		    }
		    return ret;
	    }

	    /// <summary>
	    /// An existing value of that name is deleted before SetValue stores val with type vt; if
	    /// the key is missing nothing is created and false is returned.
	    /// </summary>
	    public bool WriteValue(string ks, string name, object val, DiscUtils.Registry.RegistryValueType vt)
	    {
		    RegistryKey key = null;
		    bool ret = true;

		    key = OpenKey(_hive.Root, ks);
		    if (key != null)
		    {
			    if (key.GetValue(name) != null)
			    {
				    key.DeleteValue(name);
			    }
			    key.SetValue(name, val, vt);
		    }
		    else
		    {
			    ret = false;
		    }

		    return ret;
	    }

	    /// <summary>
	    /// Only slot 0, the ControlSet001 path, is read.
	    /// </summary>
	    public object ReadValue(RegKey rk, string name)
	    {
		    return ReadValue(rk.Key[0], name);
	    }
	    /// <summary>
	    /// Null when the key or the value is missing.
	    /// </summary>
	    public object ReadValue(string ks, string name)
	    {
		    RegistryKey key = null;

		    key = OpenKey(_hive.Root, ks);

            object val = null;
		    if (key != null)
		    {
			    val = key.GetValue(name);
		    }

		    return val;
	    }

	    /// <summary>
	    /// Deletes the value from each real path; false if any path is missing, though the others
	    /// are still processed.
	    /// </summary>
	    public bool DeleteValue(RegValue v)
	    {
		    RegistryKey key = null;
		    bool ret = true;

		    foreach (string _key in v.Key.Key)
		    {
			    key = OpenKey(_hive.Root, _key);
			    if (key != null)
			    {
				    key.DeleteValue(v.Name);
			    }
			    else
			    {
				    ret = false;
			    }
		    }

		    return ret;
	    }
    }

    /// <summary>
    /// Enumerable over _ro and _tree; each GetEnumerator call returns a new RegFileEnumerator, and
    /// tree defaults to SYSTEM.
    /// </summary>
    class RegFile : IEnumerable
    {
	    private object _ro;
	    private string _tree;
	    public RegFile(object ro, string tree = "SYSTEM")
	    {
	        _ro = ro;
	        _tree = tree;
        }
	    public IEnumerator GetEnumerator()
	    {
		    return new RegFileEnumerator(_ro, _tree);
	    }
    }
}
