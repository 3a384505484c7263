/*
 * Checks the 32-bit registry view for the .NET Framework 4 Full install key.
 */
using Microsoft.Win32;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// .NET Framework版本检测（4.5及以上看注册表NDP\v4\Full的Release值）
    /// </summary>
    public static class DotNetHelp
    {
        public static bool CheckDotNetVersion(string version)
        {
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                var release = key == null ? null : key.GetValue("Release");
                // A missing key or Release value gives false; for "4.5" Release must be at least
                // 378389, and any other version string needs only a Release value.
                return release != null && (version != "4.5" || (int)release >= 378389);
            }
        }
    }
}
