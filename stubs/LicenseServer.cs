// Stand-in for the maker's licence server, which can't be had here: it refuses every request, and
// closing its session does nothing. It is compiled into the add-in (see src/CreateBeamTag.csproj).
namespace CALVADOR.Revit.Plugin.Author
{
    /// <summary>
    /// 授权服务器（替身）：始终拒绝
    /// </summary>
    public static class LicenseServer
    {
        public static bool Open(string pluginIDEncryption, string lastTaskTime, int taskInterval, bool isNewVersionExistedStopUse, out string refusal)
        {
            refusal = "未获得插件授权，无法使用该功能。";
            return false;
        }

        public static void Close()
        {
        }
    }
}
