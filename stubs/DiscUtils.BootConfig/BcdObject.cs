// Plain stand-in for DiscUtils.BootConfig's BcdObject: the package is not served in any version.
// One Objects\{guid} key of the store; its application type is the low 20 bits of the
// Description\Type value, its elements the subkeys of Elements.
using System;
using System.Collections.Generic;
using DiscUtils.Registry;

namespace DiscUtils.BootConfig
{
    public class BcdObject
    {
        readonly RegistryKey _key;

        internal BcdObject(RegistryKey key)
        {
            _key = key;
        }

        public ApplicationType ApplicationType
        {
            get
            {
                object type = _key.OpenSubKey("Description")?.GetValue("Type");
                return type == null ? ApplicationType.None : (ApplicationType)(Convert.ToInt32(type) & 0xFFFFF);
            }
        }

        public IEnumerable<Element> Elements
        {
            get
            {
                RegistryKey elements = _key.OpenSubKey("Elements");
                if (elements == null)
                    yield break;
                foreach (RegistryKey el in elements.SubKeys)
                    yield return new Element(el);
            }
        }

        public override string ToString()
        {
            return _key.Name.Substring(_key.Name.LastIndexOf('\\') + 1);
        }
    }

    public enum ApplicationType
    {
        None = 0,
        BootManager = 2,
        MemoryDiagnostics = 5
    }
}
