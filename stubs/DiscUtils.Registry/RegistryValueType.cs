// Plain stand-in for DiscUtils.Registry's RegistryValueType: the package is not served in any
// version, so the value types the callers name (RegKey.cs, RegUtil.cs) are listed here with the
// Windows registry type numbers.
namespace DiscUtils.Registry
{
    public enum RegistryValueType
    {
        None = 0,
        String = 1,
        ExpandString = 2,
        Binary = 3,
        Dword = 4,
        DwordBigEndian = 5,
        Link = 6,
        MultiString = 7,
        ResourceList = 8,
        FullResourceDescriptor = 9,
        ResourceRequirementsList = 10,
        QWord = 11
    }
}
