/*
 * Presents a WPF window inside Revit for activating and checking a Lemon Squeezy license, keeping
 * the last server response as JSON in the license file path from AppConfig. On load the window
 * reads that file, shows its fields in a grid and, when it is marked activated or valid, starts a
 * background validation call whose response overwrites the file and updates the status line. The
 * Activate button posts the typed key with the machine name, and only a successful activation
 * response is written to the file. The status text, log box and grid are shared by every path, so
 * whichever call finishes last decides what the user sees. The remaining buttons open web pages in
 * the default browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Autodesk.Revit.Attributes;
using LanvoRo.Localization;
using LanvoRo.LanvoRoMessageBox;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TextBox = System.Windows.Controls.TextBox;


namespace LanvoRo.LemonSqueezy
{
    public partial class LicenseManagerLs : Window
    {
        /// <summary>
        /// One client instance serves both the activate and validate POSTs for the life of the
        /// process instead of being created per request.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        public LicenseManagerLs()
        {
            InitializeComponent();
            Icon = AppConfig.Instance.IconWindow;
            // Tải cấu hình ngôn ngữ khi khởi tạo Window
            SetupLanguage();
            // Validation is deferred to the Loaded event so the named controls it writes to
            // (txtLog, txtStatus, dgLicense) are ready, and the window can appear before any file
            // or network work finishes.
            Loaded += async (s, e) => await LoadAndValidateLicenseAsync();
        }
        
        /// <summary>
        /// Sets every visible caption through TranslationManager, each with an English fallback for
        /// keys that have no translation.
        /// </summary>
        private void SetupLanguage()
        {
            // Cập nhật tiêu đề Window
            Title = TranslationManager.Translate("Title_LicenseManagerLs", "License Manager");
            
            // Cập nhật các thành phần giao diện
            gbActivation.Header = TranslationManager.Translate("Gb_Activation", "Activation");
            // The placeholder text goes into Tag rather than Text, so the box itself starts empty
            // and an unchanged box makes the Activate handler return early.
            txtLicenseKey.Tag = TranslationManager.Translate("Tag_PutLicenseKey", "Put your license key here...");
            
            btnActivate.Content = TranslationManager.Translate("Btn_ActivateLicense", "Activate");
            
            // txtStatus là TextBlock thường, cần cập nhật .Text chứ không phải .Content
            txtStatus.Text = TranslationManager.Translate("Status_NoLicense", "No license available!");
            
            // Các nút chức năng
            btnManage.Content = TranslationManager.Translate("Btn_ManageLicenses", "🔧 Management");
            btnContact.Content = TranslationManager.Translate("Btn_ContactSupport", "📧 Contact Support");
            btnTrial.Content = TranslationManager.Translate("Btn_HelpFaq", "❔ Help & FAQ");
            btnBuy.Content = TranslationManager.Translate("Btn_BuyLicense", "🛒 Get a Key");
            
            // Nhóm Log Server
            gbLog.Header = TranslationManager.Translate("Gb_ServerLog", "Server Response Log (JSON)");
        }

        /// <summary>
        /// Only the real license path is checked, always with isTrial false; a missing file leaves
        /// the window showing the default "no license" status set in SetupLanguage.
        /// </summary>
        private async Task LoadAndValidateLicenseAsync()
        {
            string licensePath = AppConfig.Instance.Paths.AccessLicenseLsFilePath;
            
            if (File.Exists(licensePath))
            {
                bool isValidLicense = await ProcessLicenseFileAsync(licensePath, isTrial: false);
                if (isValidLicense) return; 
            }
        }
        
        /// <summary>
        /// Returns true only when the stored response has activated or valid set and has not passed
        /// its expiry date; every other outcome, including read or parse errors, returns false and
        /// leaves the window open with a status message.
        /// </summary>
        private async Task<bool> ProcessLicenseFileAsync(string filePath, bool isTrial)
        {
            try
            {
                string jsonContent = File.ReadAllText(filePath);
                // The raw file content is shown in the log box before parsing, so even a file that
                // fails to deserialize remains visible to the user.
                txtLog.Text = FormatJson(jsonContent);

                var result = JsonConvert.DeserializeObject<LsActivateResponse>(jsonContent);

                // KIỂM TRA HẠN SỬ DỤNG
                if (result?.LicenseKey != null && result.LicenseKey.ExpiresAt.HasValue)
                {
                    // LUÔN LUÔN CẬP NHẬT GIAO DIỆN dgLicense bất kể là Trial hay Review
                    UpdateDataGrid(result); 
                    
                    // Expiry is only tested when the key has an expires_at value; a null expiry
                    // means the license never runs out here and goes straight on to the activation
                    // check.
                    if (result.LicenseKey.ExpiresAt.Value < DateTime.UtcNow)
                    {
                        string expiredMsg = TranslationManager.Translate("Msg_LicenseExpired", "Your license has expired.");
                        
                        if (isTrial)
                        {
                            var jObj = JObject.Parse(jsonContent);
                            var allNull = jObj.Properties().All(p => p.Value.Type == JTokenType.Null);

                            if (allNull) return false; // allNull = Skip (Fake File) -> Vẫn đóng popup

                            expiredMsg = TranslationManager.Translate("Msg_TrialEnded", "Your trial has ended.");
                            // For a trial, the expired file is overwritten with an empty response
                            // object, so the next load finds no key and no activated flag and
                            // fails at once.
                            File.WriteAllText(filePath, JsonConvert.SerializeObject(new LsActivateResponse())); 
                            result = null;
                        }
                        
                        UpdateStatus(expiredMsg, Colors.Red);
                        return false; // Chặn Revit nhưng KHÔNG đóng Window
                    }
                }

                // KIỂM TRA NGÀY CÒN LẠI CHO THỜI GIAN DÙNG THỬ (TRIAL ONLY)
                if (isTrial)
                {
                    // A trial file with no key or no expiry date is reset to an empty response and
                    // rejected.
                    if (result?.LicenseKey == null || !result.LicenseKey.ExpiresAt.HasValue)
                    {
                        File.WriteAllText(filePath, JsonConvert.SerializeObject(new LsActivateResponse()));
                        return false; 
                    }

                    var timeSinceActive = result.LicenseKey.ExpiresAt.Value - DateTime.UtcNow;
                    // A trial whose expiry is more than 7 days away is also reset; for example, an
                    // expiry 10 days ahead gives 10 > 7 and the file is wiped, while one 3 days
                    // ahead passes on to the activation check.
                    if (timeSinceActive.TotalDays > 7) 
                    {
                        File.WriteAllText(filePath, JsonConvert.SerializeObject(new LsActivateResponse())); 
                        return false; 
                    }
                }


                // KIỂM TRA ĐÃ KÍCH HOẠT CHƯA (REVIEW OR SKIP)
                UpdateDataGrid(result);
                // Either flag is enough: a file written by the Activate button carries activated,
                // while one written after a successful validation carries valid.
                if (result?.Activated == true || result?.Valid == true)
                {
                    string key = result.LicenseKey?.Key;
                    string instId = result.Instance?.Id;

                    if (isTrial)
                    {
                        UpdateStatus(TranslationManager.Translate("Status_TrialActive", "Your trial is active."), Colors.Green);
                        return true; // Trial OK
                    }
                    else
                    {
                        // This message is only an interim status; the background validation below
                        // replaces it when it completes.
                        UpdateStatus($"Loaded: {result.Meta?.CustomerName} (Validating background...)", Colors.Gray);
                        
                        // Fire & Forget background validation
                        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(instId))
                        {
                            // The task is discarded rather than awaited, so this method returns
                            // true at once, and the server result later rewrites the file, grid
                            // and status on its own.
                            _ = CheckLemonSqueezyAsync(licenseKey: key, instanceId: instId);
                        }
                        return true; // TRẢ VỀ TRUE ĐỂ KHÔNG BỊ ĐÁ RA LICENSEMANAGER (Skip, trial mode)
                    }
                }
                
                // Nếu Activated/Valid là false:
                jsonContent = null;
                result = null;
            }
            catch (Exception ex)
            {
                // Any read, JSON or parse failure lands here; the status names which kind of file
                // failed and the log shows the exception text instead of the file contents.
                UpdateStatus($"Error: {(isTrial ? "Trial" : "License")}.", Colors.Red);
                txtLog.Text = ex.Message;
            }
            return false; 
        }

        /// <summary>
        /// Checks the stored key and instance id against the Lemon Squeezy validate endpoint and
        /// saves whatever the server returns, whether valid or not.
        /// </summary>
        private async Task<bool> CheckLemonSqueezyAsync(string licenseKey, string instanceId)
        {
            UpdateStatus(TranslationManager.Translate("Status_ValidatingServer", "Validating license with server..."), Colors.DarkOrange);

            try
            {
                var values = new Dictionary<string, string>
                {
                    { "license_key", licenseKey },
                    { "instance_id", instanceId }
                };

                // The API takes form-encoded fields, so the two values are sent as license_key and
                // instance_id rather than as JSON.
                var content = new FormUrlEncodedContent(values);
                
                // Validate Endpoint
                var response = await HttpClient.PostAsync("https://api.lemonsqueezy.com/v1/licenses/validate", content);
                var jsonResponse = await response.Content.ReadAsStringAsync();
                
                
                txtLog.Text = FormatJson(jsonResponse);
                var lsResult = JsonConvert.DeserializeObject<LsActivateResponse>(jsonResponse);

                // Any response that does not set valid to true, including error responses or
                // non-JSON bodies that deserialize to null, is handled as a failure.
                if (lsResult != null && lsResult.Valid)
                {
                    // Server xác nhận license đang hợp lệ và active
                    SaveLicenseToFile(jsonResponse);
                    UpdateDataGrid(lsResult);
                    UpdateStatus($"Validated: {lsResult.Meta?.CustomerEmail} ({lsResult.Meta?.VariantName})", Colors.ForestGreen);
                    
                    return true;
                }
                else
                {
                    string errorMessage = !string.IsNullOrEmpty(lsResult?.Error) 
                                          ? lsResult.Error 
                                          : TranslationManager.Translate("Msg_ValidationFailed", "Validation failed. Your license might be expired, suspended, or deactivated.");
                    
                    // A failed validation is still saved, so on the next load the file holds valid
                    // false and is accepted only if it also carries activated true.
                    SaveLicenseToFile(jsonResponse);
                    UpdateStatus(errorMessage, Colors.Red);
                  
                    // This result is not read by the fire-and-forget caller; only the status, log,
                    // grid and saved file carry the outcome.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // QUAN TRỌNG: Nếu đang bật tool mà rớt mạng, KHÔNG ĐƯỢC ĐÁ NGƯỜI DÙNG RA NGOÀI
                // License trong file vẫn hợp lệ, cho phép người dùng tiếp tục dùng avoid network disconnects.
                UpdateStatus(TranslationManager.Translate("Status_OfflineVerified", "Offline Mode - Local license verified."), Colors.ForestGreen);
                
                // The log is appended to rather than replaced, so the formatted license file shown
                // at load stays above the network error; the file itself is not touched in this
                // case.
                txtLog.Text += $"\n\n[Network Error - Offline mode active]:\n{ex.Message}";
                return false;
            }
        }

        /// <summary>
        /// An async void event handler, so every failure must be caught inside it; the catch and
        /// finally below keep exceptions from escaping to the dispatcher.
        /// </summary>
        private async void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            var licenseKey = txtLicenseKey.Text.Trim();
            // The machine name is sent as the instance name, and the returned instance name then
            // fills the Machine row of the grid.
            var instanceName = Environment.MachineName;

            // An empty or whitespace-only key returns silently, with no status change and no
            // request.
            if (string.IsNullOrEmpty(licenseKey)) return;
            
            UpdateStatus(TranslationManager.Translate("Status_ConnectingServer", "Connecting to server..."), Colors.DarkOrange);
            // The button stays disabled for the whole request so repeated clicks cannot send
            // several activations; the finally block always turns it back on.
            btnActivate.IsEnabled = false;

            try
            {
                var values = new Dictionary<string, string>
                {
                    { "license_key", licenseKey },
                    { "instance_name", instanceName }
                };

                var content = new FormUrlEncodedContent(values);
                var response = await HttpClient.PostAsync("https://api.lemonsqueezy.com/v1/licenses/activate", content);
                var jsonResponse = await response.Content.ReadAsStringAsync();
                
                txtLog.Text = FormatJson(jsonResponse);

                var lsResult = JsonConvert.DeserializeObject<LsActivateResponse>(jsonResponse);

                // Only a response with activated set is saved, so a rejected key never replaces an
                // existing license file.
                if (lsResult != null && lsResult.Activated)
                {
                    // The full response is stored, including the instance id that later
                    // validations send back to the server.
                    SaveLicenseToFile(jsonResponse);
                    var limitText = lsResult.LicenseKey.ActivationLimit.HasValue
                        ? lsResult.LicenseKey.ActivationLimit.Value.ToString()
                        : "Unlimited";
                    
                    UpdateDataGrid(lsResult);
                    
                    UpdateStatus($"Activated: {lsResult.Meta?.CustomerEmail} ({lsResult.Meta?.VariantName})", Colors.ForestGreen);

                }
                else
                {
                    // The server's own error text is preferred; the translated generic message is
                    // used only when the response carries no error.
                    string errorMessage = !string.IsNullOrEmpty(lsResult?.Error) 
                                          ? lsResult.Error 
                                          : TranslationManager.Translate("Msg_ActivationFailed", "Activation failed. Please check your license key.");
                    
                    UpdateStatus(errorMessage, Colors.Red);
                }
            }
            catch (Exception ex)
            {
                // Network and parsing exceptions end up here, and the log box shows the exception
                // message in place of a server response.
                UpdateStatus(TranslationManager.Translate("Status_ConnectionFailed", "Connection failed."), Colors.Red);
                txtLog.Text = ex.Message;
            }
            finally
            {
                btnActivate.IsEnabled = true;
            }
        }

        /// <summary>
        /// Overwrites the license file with the given JSON; a write failure is reported in a
        /// message box and does not throw to the caller.
        /// </summary>
        private void SaveLicenseToFile(string json)
        {
            try
            {
                var tempPath = AppConfig.Instance.Paths.AccessLicenseLsFilePath;
                File.WriteAllText(tempPath, json);
            }
            catch (Exception ex)
            {
                MyMsgBox.Show(ex.Message, "LanvoRo Notification!", MessageBoxButton.OK, MessageBoxImage.None);
            }
        }
        
        /// <summary>
        /// Pretty-prints JSON for the log box; input that is not valid JSON, such as an HTML error
        /// page, comes back unchanged.
        /// </summary>
        private string FormatJson(string unformattedJson)
        {
            try
            {
                var parsedJson = JToken.Parse(unformattedJson);
                return parsedJson.ToString(Formatting.Indented);
            }
            catch { return unformattedJson; }
        }

        /// <summary>
        /// Each call replaces both the text and the brush, so the last status written wins
        /// regardless of which path wrote it.
        /// </summary>
        private void UpdateStatus(string message, Color color)
        {
            txtStatus.Text = message;
            txtStatus.Foreground = new SolidColorBrush(color);
        }
        
        // Event Handlers & Properties
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            // The window closes before the help page is launched, and there is no catch here if
            // the launch throws.
            Close();
            // Open Help Doc in default browser
            Process.Start(new ProcessStartInfo
            {
                FileName = AppConfig.Instance.LsHelp,
                UseShellExecute = true
            });
        }
        /// <summary>
        /// Unlike the help handler, the window closes only after the browser launch succeeds; on
        /// failure it stays open behind the error message.
        /// </summary>
        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Open browser to purchase page
                Process.Start(new ProcessStartInfo
                {
                    FileName = "https://store.example/checkout/buy/YOUR_PRODUCT_ID?media=0",
                    UseShellExecute = true
                });
                Close();
            }
            catch (Exception ex)
            {
                // Fallback if Process.Start fails (e.g., no default browser set)
                MessageBox.Show(
                    "Unable to open the web browser. Please visit our website manually to get a key.", 
                    "Connection Error", 
                    MessageBoxButton.OK, 
                    MessageBoxImage.Error
                );
            }
        }
        
        /// <summary>
        /// Leaves the window open and has no catch, so a failed browser launch throws from this
        /// handler.
        /// </summary>
        private void BtnContact_OnClick(object sender, RoutedEventArgs e)
        {
            // Redirect to Contact Us page
            Process.Start(new ProcessStartInfo
            {
                FileName = "https://vendor.example/contact-license-issue/",
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Chooses the page by reading the current status text: any status containing "Autodesk"
        /// opens the Autodesk downloads page, otherwise the customer portal.
        /// </summary>
        private void BtnManage_Click(object sender, RoutedEventArgs e)
        {
            // The window closes before either browser launch, so the fallback message box below is
            // shown with this window already closed.
            Close();
            // Kiểm tra xem có phải license là 1-Autodesk-License hay không.
            if (txtStatus.Text.Contains("Autodesk"))
            {
                 string autodeskUrl = $"https://apps.autodesk.com/en/MyDownloads";
                // Mở trình duyệt mặc định của người dùng
                Process.Start(new ProcessStartInfo
                {
                    FileName = autodeskUrl,
                    UseShellExecute = true
                });
                return;
            }
            
            // Cho Lemon Squeezy
            try
            {
                // Mở trực tiếp trang Customer Portal bằng trình duyệt web mặc định.
                // Trang này yêu cầu nhập Email và nhận Link truy cập trong hòm thư.
                string customerPortalUrl = $"https://app.lemonsqueezy.com/my-orders/login";
                
                // Mở trình duyệt mặc định của người dùng
                Process.Start(new ProcessStartInfo
                {
                    FileName = customerPortalUrl,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                // The message box gives the portal address so the user can open it by hand.
                MyMsgBox.Show("Could not open browser. Please visit: https://app.lemonsqueezy.com/my-orders", "Error", MessageBoxButton.OK, MessageBoxImage.None);
            }
        }
        
        // --- Logic hiển thị DataGrid ---
       private void UpdateDataGrid(LsActivateResponse res)
        {
            // With no response or no key the method returns before touching the grid, so rows from
            // an earlier call stay on screen.
            if (res == null || res.LicenseKey == null) return;

            // A new list is built each time and assigned as the ItemsSource, so the grid is
            // replaced as a whole rather than edited row by row.
            var items = new List<LicenseRow>();
            var k = res.LicenseKey;
            var meta = res.Meta;
            var inst = res.Instance;

            // 1. User
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_User", "User"), 
                DisplayValue = meta?.CustomerName 
            });

            // 2. Machine (Thêm vào trước License)
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_Machine", "Machine"), 
                DisplayValue = inst?.Name
            });

            // 3. License
            var fullKey = k.Key ?? "";
            // The first four characters of the key are masked; for example "ABCD-1234" is shown as
            // "XXXX-1234 ⧉", and any key of four characters or fewer is shown as just "XXXX".
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_License", "License"), 
                FullValue = fullKey, 
                DisplayValue = fullKey.Length > 4 ? "XXXX" + fullKey.Substring(4) + " ⧉" : "XXXX",
                IsKey = true 
            });

            // 4. Activation Limit
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_ActivationLimit", "Activation Limit"), 
                DisplayValue = k.ActivationLimit?.ToString() ?? "∞"
            });

            // 5. Usage
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_Usage", "Usage"), 
                DisplayValue = k.ActivationUsage.ToString()
            });


            // 7. Created At
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_CreatedAt", "Created At"), 
                DisplayValue = k.CreatedAt.ToLocalTime().ToShortDateString()
            });

            // 8. Expires At
            items.Add(new LicenseRow { 
                PropertyName = TranslationManager.Translate("Prop_ExpiresAt", "Expires At"), 
                DisplayValue = k.ExpiresAt.HasValue ? k.ExpiresAt.Value.ToLocalTime().ToShortDateString() : meta?.VariantName
            });

            // 9. Remaining Days (Chỉ hiện nếu có Expiry Date)
            if (k.ExpiresAt.HasValue)
            {
                 // Starts from the variant name, but inside this branch an expiry date always
                 // exists, so the day count below always replaces it.
                 string daysRemaining = meta?.VariantName;
                 if (k.ExpiresAt.HasValue)
                     daysRemaining = Math.Max(0, (int)(k.ExpiresAt.Value - DateTime.UtcNow).TotalDays).ToString();

                // The count is truncated and clamped: 2.9 days left shows 2, and an expiry already
                // past gives a negative value that Math.Max turns into 0.
                items.Add(new LicenseRow
                {
                    PropertyName = TranslationManager.Translate("Prop_RemainingDays", "Remaining Days"),
                    DisplayValue = daysRemaining,
                });
            }

            // Rows are bound by their properties, and the key row's IsKey flag is what
            // Value_MouseDown checks before copying.
            dgLicense.ItemsSource = items;
        }

        // Event copy, view license key
        private async void Value_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a click on the value cell of the key row does anything; clicks on other rows or
            // on other elements are ignored.
            if (sender is TextBlock tb && tb.DataContext is LicenseRow row && row.IsKey)
            {
                Clipboard.SetText(row.FullValue);

                string originalDisplay = row.DisplayValue;
                // Since LicenseRow raises PropertyChanged, changing DisplayValue updates the cell
                // at once without rebinding the grid.
                row.DisplayValue = TranslationManager.Translate("Val_Copied", "COPIED!");
                
                await Task.Delay(500);
                // After half a second the cell shows FullValue, the whole unmasked key, rather
                // than the value saved in originalDisplay.
                row.DisplayValue = row.FullValue; 
            }
        }
    }

    /// <summary>
    /// One label and value pair in the license grid; only DisplayValue notifies the view, and the
    /// other properties are set once when the row is built.
    /// </summary>
    public class LicenseRow : INotifyPropertyChanged
    {
        private string _displayValue;

        public string PropertyName { get; set; } // Giữ tiếng Anh (Key dịch)
        public string DisplayValue 
        { 
            get => _displayValue; 
            set { _displayValue = value; OnPropertyChanged(nameof(DisplayValue)); }
        }
        public string FullValue { get; set; } 
        public bool IsKey { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    // --- Models cho Lemon Squeezy License API ---
    public class LsActivateResponse
    {
        /// <summary>
        /// Newtonsoft maps each snake_case API field to its property; a field missing from the JSON
        /// leaves the C# default, so the two flags read false.
        /// </summary>
        [JsonProperty("activated")]
        public bool Activated { get; set; }

        [JsonProperty("valid")]
        public bool Valid { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        /// <summary>
        /// The same model reads activate responses, validate responses and the saved license file,
        /// since all three use the same JSON shape.
        /// </summary>
        [JsonProperty("license_key")]
        public LsLicenseKey LicenseKey { get; set; }

        /// <summary>
        /// Instance.Id is the value later sent back as instance_id when validating.
        /// </summary>
        [JsonProperty("instance")]
        public LsInstance Instance { get; set; }

        [JsonProperty("meta")]
        public LsMeta Meta { get; set; }
    }

    public class LsLicenseKey
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; } // e.g., "active", "inactive", "expired", "disabled"

        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Null means the grid shows "∞" for the activation limit.
        /// </summary>
        [JsonProperty("activation_limit")]
        public int? ActivationLimit { get; set; }

        [JsonProperty("activation_usage")]
        public int ActivationUsage { get; set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Null skips every expiry check in ProcessLicenseFileAsync, and the Expires At row shows
        /// the variant name instead of a date.
        /// </summary>
        [JsonProperty("expires_at")]
        public DateTime? ExpiresAt { get; set; }

        [JsonProperty("test_mode")]
        public bool TestMode { get; set; }
    }

    public class LsInstance
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class LsMeta
    {
        [JsonProperty("product_name")]
        public string ProductName { get; set; }

        [JsonProperty("customer_name")]
        public string CustomerName { get; set; }

        [JsonProperty("customer_email")]
        public string CustomerEmail { get; set; }

        [JsonProperty("variant_name")]
        public string VariantName { get; set; }
    }

    /// <summary>
    /// Revit external command that opens the license window modally over the Revit main window.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class LicManagerLsCmd : BaseCommand
    {
        /// <summary>
        /// This command opts out of the update check by returning false for CheckUpdate.
        /// </summary>
        protected override bool CheckUpdate => false;

        protected override Autodesk.Revit.UI.Result ExecuteCommand(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var revitHandle = uiapp.MainWindowHandle;
            var win = new LicenseManagerLs();
            // Setting the interop Owner to Revit's main window handle keeps the dialog on top of
            // Revit and ties its lifetime to that window.
            var helper = new WindowInteropHelper(win) { Owner = revitHandle };
            // ShowDialog blocks until the window is closed, and the command reports Succeeded
            // whatever the license outcome was.
            win.ShowDialog();
            return Autodesk.Revit.UI.Result.Succeeded;   
        }
    }
}
