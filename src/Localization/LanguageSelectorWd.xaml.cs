using System.Windows;
using System.Windows.Controls;
using LanvoRo.LanvoRoMessageBox;

namespace LanvoRo.Localization;
// Class dùng lại được, não bộ dùng chung, giống custom control
public partial class LanguageSelectorWd : Window
{
    // Giữ lại lựa chọn khi mới vào Hộp thoại (để bôi xanh)
    private string _selectedLangCode = null;

    // Tên biến lưu trữ
    private readonly string _originalLangCode = null; // Lưu ngôn ngữ gốc lúc BAN ĐẦU

    /// <summary>
    /// Preselects the saved language so the dialog opens with it checked.
    /// </summary>
    public LanguageSelectorWd()
    {
        InitializeComponent();
        // Icon cho Dialog
        Icon = AppConfig.Instance.IconWindow;

        // Load ngôn ngữ gốc từ file Json
        _originalLangCode = LanguageConfigHelper.LoadLanguage();

        // Bôi xanh ngôn ngữ cũ
        SetCurrentLanguage(_originalLangCode);

    }

    private void SetCurrentLanguage(string langCode)
    {
        if (string.IsNullOrEmpty(langCode)) return;

        // Duyệt qua tất cả các RadioButton trong StackPanel
        foreach (var child in LanguageStackPanel.Children)
        {
            // Biến nó thành RadioButton
            if (child is RadioButton rb && rb.Tag != null)
            {
                // Tags hold culture codes such as "vi-VN". The first matching button wins.
                if (rb.Tag.ToString() == langCode)
                {
                    rb.IsChecked = true;
                    // Also set here so the current choice is known even if the user never clicks.
                    _selectedLangCode = langCode;  // kiểu nếu chọn xác định, nhưng ko lưu thì ở đây xài được ngay
                    break;
                }
            }
        }
    }

    // Sự kiện khi người dùng tick chọn một ngôn ngữ khác
    private void Language_Checked(object sender, RoutedEventArgs e)
    {
        if (sender is RadioButton rb)
        {
            // Lưu tạm lại tùy chọn khi mới bắt đầu m
            _selectedLangCode = rb.Tag.ToString();

        }
    }

    // Bấm nút OK
    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        // Nếu người dùng KHÔNG chọn gì, HOẶC chọn bằng đúng ngôn ngữ gốc -> Đóng luôn
        // _selectedLangCode chỉ thay đổi khi nhảy hàm Rdbt thì có giá trị khác
        // _originalLangCode thì ko thay đổi, giữ nguyên lúc đầu wd wd
        if (string.IsNullOrEmpty(_selectedLangCode)
            || _selectedLangCode == _originalLangCode)
        {
            // Nothing changed, so there is no save and no restart prompt.
            Close();
            return;
        }

        // 2. Nếu có sự thay đổi thực sự: Lư lại ô JSON
        LanguageConfigHelper.SaveLanguage(_selectedLangCode);

        // 3. Lấy thông điệp yêu cầu restart tương ứng
        string restartMessage = GetRestartMessage(_selectedLangCode);

        // 4. Hiển thị thông báo và đóng dialog
        Hide();

        // The selector stays hidden while the message shows and is closed once the message is
        // dismissed.
        MyMsgBox.Show(restartMessage,
            "LanvoRo Revit Plugin",
            MessageBoxButton.OK,
            MessageBoxImage.Information);

        Close();
    }

    // Trả về thông điệp yêu cầu restart dựa trên ngôn ngữ
    private string GetRestartMessage(string language)
    {
        // The message is in the newly chosen language. Any code not listed, including en-US, gets
        // English.
        switch (language)
        {
            case "es-ES":
                return "Por favor, reinicie el programa para que el cambio de idioma surta efecto.";
            case "fr-FR":
                return "Veuillez redémarrer le programme pour que le changement de langue prenne effet.";
            case "zh-CN":
                return "请重启程序以使语言更改生效。";
            case "zh-TW":
                return "請重新啟動程式以使語言變更生效。";
            case "pt-BR":
                return "Por favor, reinicie o programa para que a alteração de idioma tenha efeito.";
            case "ar-SA":
                return "يرجى إعادة تشغيل البرنامج حتى يسري تغيير اللغة.";
            case "vi-VN":
                return "Vui lòng khởi động lại chương trình để thay đổi ngôn ngữ có hiệu lực.";
            default:
                return "Please restart the program for the language change to take effect.";
        }
    }


}
