using LanvoRo;
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace LanvoRo.Banner
{
    /// <summary>
    /// Quản lý thời gian ân hạn (grace period) cho BannerManager.
    /// </summary>
    public static class BannerGracePeriod
    {
        private const int GracePeriodDays = 15;
        private const string GraceFileName = "banner_grace.json";

        /// <summary>
        /// Returns true once at least 15 days have passed since the first recorded call. The first
        /// call creates the file and starts the count.
        /// </summary>
        public static bool IsGracePeriodExpired()
        {
            try
            {
                string graceFilePath = GetGraceFilePath();
                
                if (!File.Exists(graceFilePath))
                {
                    // Lần đầu sử dụng banner, lưu ngày bắt đầu hiện tại
                    SaveFirstUseDate(graceFilePath, DateTime.UtcNow);
                    return false; // Vẫn trong thời gian ân hạn
                }

                // Đọc ngày bắt đầu sử dụng
                DateTime firstUseDate = ReadFirstUseDate(graceFilePath);
                // Both stored and current dates are UTC. A first use 15.0 days ago gives exactly
                // 15, which already counts as expired.
                double daysSinceFirstUse = (DateTime.UtcNow - firstUseDate).TotalDays;

                // Kiểm tra hết hạn ân hạn
                return daysSinceFirstUse >= GracePeriodDays;
            }
            catch (Exception ex)
            {
                // Any error reading, parsing or writing the file reports "not expired", so a
                // broken file never locks the user out.
                Debug.WriteLine($"Lỗi kiểm tra grace period: {ex.Message}");
                // Nếu có lỗi, cho phép sử dụng (không khóa người dùng)
                return false;
            }
        }

        private static string GetGraceFilePath()
        {
            return Path.Combine(AppConfig.Instance.Paths.AppFolderPath, GraceFileName);
        }

        private static void SaveFirstUseDate(string filePath, DateTime date)
        {
            var data = new GraceData { FirstUseDate = date };
            string json = JsonConvert.SerializeObject(data, Formatting.Indented);
            File.WriteAllText(filePath, json);
        }

        private static DateTime ReadFirstUseDate(string filePath)
        {
            string json = File.ReadAllText(filePath);
            var data = JsonConvert.DeserializeObject<GraceData>(json);
            
            // Nếu đọc lỗi hoặc không có dữ liệu, mặc định là bây giờ
            if (data == null || data.FirstUseDate == default(DateTime))
            {
                // A null result or a default date rewrites the file with the current time, which
                // restarts the whole period.
                SaveFirstUseDate(filePath, DateTime.UtcNow);
                return DateTime.UtcNow;
            }
            
            return data.FirstUseDate;
        }

        /// <summary>
        /// The shape of this class is the on-disk format of the grace file.
        /// </summary>
        private class GraceData
        {
            public DateTime FirstUseDate { get; set; }
        }
    }
}
