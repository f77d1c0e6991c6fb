using Newtonsoft.Json;
using Autodesk.Revit.DB;
using LanvoRo;

namespace LanvoRo.LemonSqueezy
{
    /// <summary>
    /// Offline check only. It reads the file kept by the background check and never contacts the
    /// server.
    /// </summary>
    public class CheckLocalLicense
    {
        /// <summary>
        /// Chỉ kiểm tra tính hợp lệ dưới Local mà thoi
        /// </summary>
        public static bool CheckLicenseAndLogin()
        {
            // Kiểm tra xem máy tính này có chứa file Key Local hợp không
            if (IsLanvoRoLicenseValid())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Đọc Json Local thì kiểm tra Khóa còn hạn sử dụng trên Disk (máy tinh) hay k
        /// </summary>
        private static bool IsLanvoRoLicenseValid()
        {
            // Chú ý: Đã xử lý logic Ghi thì phía bên LemonSqueezy.cs là .JSON
            // Sửa hàm để đọc ĐÚNG định dạng JSON
            bool isCheck = ReadLanvoRoLic(AppConfig.Instance.Paths.AccessLicenseLsFilePath);
            return isCheck;
        }


        // Hàm helper bên ngoài for check online get License Data not direct
        private static bool ReadLanvoRoLic(string licenseFilePath)
        {
            try
            {
                // A missing file means unlicensed.
                if (!System.IO.File.Exists(licenseFilePath))
                {
                    return false;
                }

                string json = System.IO.File.ReadAllText(licenseFilePath);

                // Thay vì dùng Regex, dùng JsonConvert.DeserializeObject
                var lsResult = JsonConvert.DeserializeObject<LsActivateResponse>(json);

                // bắt trường hợp licensekey trong File Json tồn tại
                if (lsResult != null && lsResult.LicenseKey.Key != null)
                {
                    // Optional: Bổ sung bắt luôn cả thời hạn hết hạn License (Kiểm tra nếu có hạn dùng)
                    if (lsResult.LicenseKey != null && lsResult.LicenseKey.ExpiresAt.HasValue)
                    {
                        // A key with no expiry date counts as valid. Only an expiry already past
                        // in UTC rejects it.
                        if (lsResult.LicenseKey.ExpiresAt.Value < System.DateTime.UtcNow)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Lỗi đọc file LanvoRo offline: " + ex.Message);
            }

            // Reached when the file has no key or cannot be read or parsed.
            return false;
        }
    }
}
