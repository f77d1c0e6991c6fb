using Newtonsoft.Json;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using LanvoRo;

namespace LanvoRo.LemonSqueezy
{
    /// <summary>
    /// Keeps the local license file in step with the server. A successful check overwrites the file
    /// with the server reply, and a failed check deletes it.
    /// </summary>
    public class CheckLicenseBg
    {
        /// <summary>
        /// Kiểm tra online ngầm - Cập nhật tóc/thêm hạng ngày sáng chủ nhật
        /// </summary>
        public static async Task BackgroundLicenseCheckAsync()
        {
            // Every failure is swallowed, so an unreadable or malformed file never reaches the
            // user at startup.
            try
            {
                // Đọc file JSON gốc trong AppConfig
                string licensePath = AppConfig.Instance.Paths.AccessLicenseLsFilePath;
                if (File.Exists(licensePath))
                {
                    // 1. Đọc dữ liệu local lên trước mặc định, hiện giờ, tần mai thì ko cho online vì phí giao dịch
                    string savedJson = File.ReadAllText(licensePath);
                    var savedResult = JsonConvert.DeserializeObject<LsActivateResponse>(savedJson);
                    // A file without an expiry date is left untouched and is never sent for online
                    // validation.
                    if (savedResult?.LicenseKey != null && savedResult.LicenseKey.ExpiresAt.HasValue)
                    {
                        // Compared in UTC. An expired key removes the file without contacting the
                        // server.
                        if (savedResult.LicenseKey.ExpiresAt.Value < System.DateTime.UtcNow)
                        {
                            // Hết hạn local thì xóa luôn
                            File.Delete(licensePath);
                        }
                        else
                        {
                            // 2. Nếu có khóa, đẩy sang tiến trình Online để hỏi
                            string licenseKey = savedResult.LicenseKey?.Key;
                            string instanceId = savedResult.Instance?.Id;

                            // The validate call needs both the key and the instance id, so with
                            // either missing nothing is sent. The call is not awaited, so this
                            // method returns before the server answers.
                            if (!string.IsNullOrEmpty(licenseKey) && !string.IsNullOrEmpty(instanceId))
                            {
                                // fire and forget (chả cần await chạy ngầm)
                                _ = SilentValidateLemonSqueezyAsync(licenseKey, instanceId, licensePath);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Mute loo vì không nên báo lỗi rầm trời khi revit vừa khởi động
            }
        }

        /// <summary>
        /// Hàm gọi API ngầm ko làm gián đoạn user
        /// </summary>
        private static async Task SilentValidateLemonSqueezyAsync(string licenseKey, string instanceId, string licensePath)
        {
            try
            {
                // The POST body is form-encoded with license_key and instance_id.
                using (var client = new HttpClient())
                {
                    var values = new Dictionary<string, string>
                    {
                        { "license_key", licenseKey },
                        { "instance_id", instanceId }
                    };

                    var content = new FormUrlEncodedContent(values);
                    // URL chuẩn here
                    var response = await client.PostAsync("https://api.lemonsqueezy.com/v1/licenses/validate", content);

                    string jsonResponse = await response.Content.ReadAsStringAsync();
                    // ko cần tạo file quá tiểu tiết của class riêng chi
                    var lsResult = JsonConvert.DeserializeObject<LsActivateResponse>(jsonResponse);

                    // Any reply that parses but is not Valid, including an error body, deletes the
                    // file. A network failure or a non-JSON reply throws into the catch and leaves
                    // the file in place.
                    if (lsResult != null && lsResult.Valid)
                    {
                        // Nếu server vẫn bảo key sống mạnh giỏi -> Ghi đè lại toàn bộ data từ Server vào file Local để update Status mới nhất (ví dụ trạng thái vẫn là active nhưng ngày hết hạn đc gia hạn lại (Store 1 năm))
                        File.WriteAllText(licensePath, jsonResponse);
                    }
                    else
                    {
                        // Nếu server trả về Valid = false (Key bị revoke (SStore cấm ngang)/Hết hạn thật tre)  -> Xóa luôn file lic ở local đi là hết Local Bypass
                        File.Delete(licensePath);
                    }
                }
            }
            catch
            {
                // Im lặng bỏ qua nếu mất Internet update, cứ thả User xài offline bình thường
            }
        }
    }
}
