namespace LanvoRo.Localization;

/// <summary>
/// Quản lý việc dịch thuật static thoải mái, ko cần khởi tạo
/// Đọc từ Dictionary được lưu trong file LanguageData
/// 
/// CACH XAI
/// _loc("Setting_Language")
/// _loc("Setting_Language", "Nếu mà ko tìm đc key nó ra cái gì")
/// _loc("Setting_Language", _loc("Setting_Language"))
/// </summary>
public static class TranslationManager
{
    // Từ điển giữ các từ 1 lúc -> để liên tục xài đỡ cần gọi LanguageData
    private static readonly Dictionary<string, string> _currentDictionary = new();

    /// <summary>
    /// Lấy chữ dịch ra
    /// </summary>
    /// <param name="key">Từ khóa</param>
    /// <returns></returns>
    public static string Translate(string key, string defaultValue = "")
    {
        // A null or empty key returns the default unchanged. A key that is not loaded returns the
        // default, or "[key]" when the default is empty, e.g. "[Setting_Language]".
        if (string.IsNullOrEmpty(key)) return defaultValue;

        // 1) Dung Dictionary khai báo -> cho nhanh
        if (_currentDictionary.TryGetValue(key, out string? value))
        {
            return value;
        }

        // 2) Nếu không tìm thấy, trả về mặc định hoặc chính key để dễ debug
        return string.IsNullOrEmpty(defaultValue) ? $"[{key}]" : defaultValue;
    }

    /// <summary>
    /// Tải ngôn ngữ vào Từ điển
    /// Load Language Dynamic -> load theo động phục vụ các dialog/tăng nhanh resp
    /// Hỗ trợ đổi ngôn ngữ giữa chừng chẳng hạn
    /// </summary>
    /// <param name="languageCode">Mã ngôn ngữ để liên kết với Json</param>
    public static void LoadLanguage(string languageCode)
    {
        // Cleared first so no entry from the previous language survives a switch. An unknown code
        // leaves the dictionary empty, so every lookup falls back.
        _currentDictionary.Clear();

        if (string.IsNullOrEmpty(languageCode))
        {
            languageCode = "en-US"; // Fallback mặc định trỏ về tiếng Anh
        }

        if (LanguageData.Translations.TryGetValue(languageCode, out var dict))
        {
            foreach (var kvp in dict)
            {
                // Entries are copied into this dictionary, so lookups never go back to
                // LanguageData.
                _currentDictionary[kvp.Key] = kvp.Value;
            }
        }
    }
}
