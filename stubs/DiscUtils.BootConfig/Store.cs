// Plain stand-in for DiscUtils.BootConfig's Store: the package is not served in any version. It
// reads the boot objects kept under a registry key (the root of the BCD hive, as Clone.Fix_BCD_File
// and ImgReg.do_bcd_test pass it) in the BCD layout: Objects\{guid}\Description\Type and
// Objects\{guid}\Elements\<type in hex>\Element.
using System.Collections.Generic;
using DiscUtils.Registry;

namespace DiscUtils.BootConfig
{
    public class Store
    {
        readonly RegistryKey _root;

        public Store(RegistryKey key)
        {
            _root = key;
        }

        public IEnumerable<BcdObject> Objects
        {
            get
            {
                RegistryKey objects = _root.OpenSubKey("Objects");
                if (objects == null)
                    yield break;
                foreach (RegistryKey obj in objects.SubKeys)
                    yield return new BcdObject(obj);
            }
        }
    }
}
