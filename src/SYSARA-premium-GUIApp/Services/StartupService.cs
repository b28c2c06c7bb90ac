using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows;

namespace VelreNia.Services
{
    public enum StartupImpact
    {
        High,
        Medium,
        Low
    }

    public enum StartupSource
    {
        RegistryUser,
        RegistryMachine,
        RegistryWow64,
        StartupFolderUser,
        StartupFolderCommon,
        AppXPackage
    }
}
