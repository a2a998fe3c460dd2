/*
 * Enumerations for an operating system family and a Linux distribution variant.
 */
using BeltaRia.Common;
using BeltaRia;

namespace BeltaRia.Common
{
    public enum OSType
    {
        linux, windows
    }
    public enum LinuxOS
    {
        common, centos5
    }
}
