/*
 * Tests the local licence check, the removal of an expired licence at startup and the banner grace
 * period, all against files in the per-run LocalApplicationData folder.
 */
using Autodesk.Revit.UI;
using LanvoRo;
using LanvoRo.Banner;
using LanvoRo.LemonSqueezy;
using LanvoRo.Ribbon;
using Newtonsoft.Json;

namespace AutoJoin.Tests;

public class LicenseTests
{
    private static string LicensePath => AppConfig.Instance.Paths.AccessLicenseLsFilePath;

    /// <summary>
    /// Writes an activated licence response with the given key and expiry as JSON to the path that
    /// the licence check reads.
    /// </summary>
    private static void WriteLicense(string key, DateTime? expiresAt) =>
        File.WriteAllText(LicensePath, JsonConvert.SerializeObject(new LsActivateResponse
        {
            Activated = true,
            LicenseKey = new LsLicenseKey { Key = key, ExpiresAt = expiresAt }
        }));

    [Fact]
    public void NoFileExpiredOrKeylessLicenceIsNotValid()
    {
        File.Delete(LicensePath);
        Assert.False(CheckLocalLicense.CheckLicenseAndLogin());

        WriteLicense("EXPIRED-KEY", DateTime.UtcNow.AddDays(-1));
        Assert.False(CheckLocalLicense.CheckLicenseAndLogin());

        WriteLicense(null, DateTime.UtcNow.AddDays(30));
        Assert.False(CheckLocalLicense.CheckLicenseAndLogin());
        // Removing the file keeps the keyless licence out of the later tests.
        File.Delete(LicensePath);
    }

    [Fact]
    public void StartupBackgroundCheckDeletesAnExpiredLicenceFile()
    {
        WriteLicense("EXPIRED-KEY", DateTime.UtcNow.AddDays(-1));

        RibbonHelpers.OnStartupHelper(new UIControlledApplication());

        Assert.False(File.Exists(LicensePath));
    }

    [Fact]
    public void GracePeriodStartsOnFirstUseAndEndsAfterFifteenDays()
    {
        var graceFile = Path.Combine(AppConfig.Instance.Paths.AppFolderPath, "banner_grace.json");
        File.Delete(graceFile);

        // With no grace file, the first call reports the period as still running and creates the
        // file that holds the first-use date.
        Assert.False(BannerGracePeriod.IsGracePeriodExpired());
        Assert.True(File.Exists(graceFile));

        // A first-use date 16 days back is one day past the fifteen-day period.
        File.WriteAllText(graceFile, JsonConvert.SerializeObject(new { FirstUseDate = DateTime.UtcNow.AddDays(-16) }));
        Assert.True(BannerGracePeriod.IsGracePeriodExpired());
    }
}
