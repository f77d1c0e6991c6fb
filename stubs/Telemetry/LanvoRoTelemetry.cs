// Stand-in for the maker's telemetry library, whose server can't be had. It keeps what it is given and,
// on shutdown, appends one line with it to a file in the LanvoRo folder of LocalApplicationData. It sends
// nothing anywhere.
namespace LanvoRo;

public static class LanvoRoTelemetry
{
    private static string _appName;
    private static string _category;
    private static string _userName;
    private static string _version;
    private static DateTime _startedAt;

    public static void Configure(string appName, string category)
    {
        _appName = appName;
        _category = category;
    }

    public static void InitializeCache() => _startedAt = DateTime.UtcNow;

    public static void SetRevitUserInfo(string userName, string version)
    {
        _userName = userName;
        _version = version;
    }

    public static void SendTelemetryOnShutdown()
    {
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanvoRo");
        Directory.CreateDirectory(folder);
        File.AppendAllText(Path.Combine(folder, "telemetry.log"),
            $"{_startedAt:o}\t{DateTime.UtcNow:o}\t{_appName}\t{_category}\t{_userName}\t{_version}{Environment.NewLine}");
    }
}
