/*
 * Builds Revit ribbon item data and adds the items to panels, resolving command assemblies and
 * icon files against two folders read once from AppConfig at construction. The Create methods
 * produce data objects with tooltips, images and optional help. They share ApplyCommonMetadata,
 * which handles the long description, tooltip image and contextual help. The Add methods then
 * place that data on a RibbonPanel and cast each returned item to its concrete type, and some of
 * them attach child buttons or members. Image loading never throws. A missing or unreadable file
 * yields a null image, so the item is created without an icon.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace LanvoRo.Ribbon
{
    public class RibbonUtils
    {
        /// <summary>
        /// Folder joined with each dllName to form the assembly path a button command loads from.
        /// </summary>
        private readonly string _dllFolder;
        /// <summary>
        /// Folder joined with each image or tooltip image name before loading.
        /// </summary>
        private readonly string _imageFolder;

        public RibbonUtils()
        {
            _imageFolder = AppConfig.Instance.ImageFolder;
            _dllFolder = AppConfig.Instance.DllFolder;
        }

        public PushButtonData CreatePushButtonData(
            string name,
            string displayName,
            string dllName,
            string fullClassName,
            string imageName,
            string tooltip,
            string helperPath = null,
            string longDescription = null,
            string tooltipImageName = null,
            string linkYoutube = null)
        {
            // Combining folder and file name lets callers pass only the dll file name, and Revit
            // gets a full path.
            var assemblyPath = Path.Combine(_dllFolder, dllName);
            var btn = new PushButtonData(name, displayName, assemblyPath, fullClassName)
            {
                ToolTip = tooltip,
                LargeImage = CreateBitmapImage(imageName),
                Image = CreateBitmapImage(imageName)
            };
            // Optional values left null or empty are ignored, so only the tooltip is required.
            ApplyCommonMetadata(btn, helperPath, longDescription, tooltipImageName, linkYoutube);
            return btn;
        }

        public ToggleButtonData CreateToggleButtonData(
            string name,
            string displayName,
            string dllName,
            string fullClassName,
            string imageName,
            string tooltip,
            string helperPath = null,
            string longDescription = null,
            string tooltipImageName = null,
            string linkYoutube = null)
        {
            var assemblyPath = Path.Combine(_dllFolder, dllName);
            var btn = new ToggleButtonData(name, displayName, assemblyPath, fullClassName)
            {
                ToolTip = tooltip,
                LargeImage = CreateBitmapImage(imageName),
                Image = CreateBitmapImage(imageName)
            };
            ApplyCommonMetadata(btn, helperPath, longDescription, tooltipImageName, linkYoutube);
            return btn;
        }

        public PulldownButtonData CreatePulldownButtonData(
            string name,
            string displayName,
            string tooltip,
            string imageName,
            string helperPath = null,
            string linkYoutube = null,
            string tooltipImageName = null)
        {
            var data = new PulldownButtonData(name, displayName)
            {
                ToolTip = tooltip
            };

            // Unlike push buttons, images are set only when a name is given, leaving them unset
            // otherwise.
            ApplyButtonImages(data, imageName);
            // Pulldown data takes no long description parameter, so null is passed and none is
            // set.
            ApplyCommonMetadata(data, helperPath, null, tooltipImageName, linkYoutube);
            return data;
        }

        public SplitButtonData CreateSplitButtonData(
            string name,
            string displayName,
            string tooltip,
            string imageName,
            string helperPath = null,
            string linkYoutube = null,
            string tooltipImageName = null)
        {
            var data = new SplitButtonData(name, displayName)
            {
                ToolTip = tooltip
            };

            ApplyButtonImages(data, imageName);
            // Same handling as the pulldown: images only when named, and no long description.
            ApplyCommonMetadata(data, helperPath, null, tooltipImageName, linkYoutube);
            return data;
        }

        public RadioButtonGroupData CreateRadioButtonGroupData(string name)
        {
            return new RadioButtonGroupData(name);
        }

        public ComboBoxData CreateComboBoxData(
            string name,
            string tooltip = null,
            string imageName = null,
            string helperPath = null,
            string linkYoutube = null,
            string tooltipImageName = null)
        {
            var data = new ComboBoxData(name)
            {
                ToolTip = tooltip
            };

            // Combo boxes get only a small image; an empty name leaves it unset.
            if (!string.IsNullOrEmpty(imageName))
            {
                data.Image = CreateBitmapImage(imageName);
            }

            ApplyCommonMetadata(data, helperPath, null, tooltipImageName, linkYoutube);
            return data;
        }

        public ComboBoxMemberData CreateComboBoxMemberData(string name, string text, string groupName = null, string imageName = null)
        {
            var data = new ComboBoxMemberData(name, text);

            // Group name is applied only when non-empty, so members without one stay ungrouped.
            if (!string.IsNullOrEmpty(groupName))
            {
                data.GroupName = groupName;
            }

            if (!string.IsNullOrEmpty(imageName))
            {
                data.Image = CreateBitmapImage(imageName);
            }

            return data;
        }

        public TextBoxData CreateTextBoxData(
            string name,
            string tooltip = null,
            string imageName = null,
            string helperPath = null,
            string linkYoutube = null,
            string tooltipImageName = null)
        {
            var data = new TextBoxData(name)
            {
                ToolTip = tooltip
            };

            if (!string.IsNullOrEmpty(imageName))
            {
                data.Image = CreateBitmapImage(imageName);
            }

            ApplyCommonMetadata(data, helperPath, null, tooltipImageName, linkYoutube);
            return data;
        }

        public PushButton AddPushButton(RibbonPanel panel, PushButtonData buttonData)
        {
            // The cast matches the data type passed; AddItem returns the created item as a general
            // RibbonItem.
            return (PushButton)panel.AddItem(buttonData);
        }

        public PulldownButton AddPulldownButton(RibbonPanel panel, PulldownButtonData pulldownData, params PushButtonData[] pushButtons)
        {
            // The pulldown must be on the panel before child buttons can be added, so they appear
            // in the order given.
            var pulldownButton = (PulldownButton)panel.AddItem(pulldownData);
            foreach (var data in pushButtons)
            {
                pulldownButton.AddPushButton(data);
            }
            return pulldownButton;
        }

        public SplitButton AddSplitButton(RibbonPanel panel, SplitButtonData splitButtonData, params PushButtonData[] pushButtons)
        {
            // Child buttons are added after the split button is placed, in array order.
            var splitButton = (SplitButton)panel.AddItem(splitButtonData);
            foreach (var data in pushButtons)
            {
                splitButton.AddPushButton(data);
            }
            return splitButton;
        }

        public IList<RibbonItem> AddStackedItems(RibbonPanel panel, params RibbonItemData[] itemData)
        {
            // A params array can still be null when the caller passes null explicitly, and that
            // case is rejected before counting.
            if (itemData == null)
            {
                throw new ArgumentNullException(nameof(itemData));
            }

            // RibbonPanel.AddStackedItems has overloads for exactly two or three items, so any
            // other count throws with an argument exception.
            switch (itemData.Length)
            {
                case 2:
                    return panel.AddStackedItems(itemData[0], itemData[1]);
                case 3:
                    return panel.AddStackedItems(itemData[0], itemData[1], itemData[2]);
                default:
                    throw new ArgumentException("Revit chi ho tro stack 2 hoac 3 ribbon items.", nameof(itemData));
            }
        }

        public RadioButtonGroup AddRadioButtonGroup(RibbonPanel panel, RadioButtonGroupData groupData, params ToggleButtonData[] toggleButtons)
        {
            var radioButtonGroup = (RadioButtonGroup)panel.AddItem(groupData);
            // An explicit null array returns the empty group instead of failing in the loop.
            if (toggleButtons == null)
            {
                return radioButtonGroup;
            }

            foreach (var data in toggleButtons)
            {
                radioButtonGroup.AddItem(data);
            }
            return radioButtonGroup;
        }

        public ComboBox AddComboBox(RibbonPanel panel, ComboBoxData comboBoxData, params ComboBoxMemberData[] memberData)
        {
            var comboBox = (ComboBox)panel.AddItem(comboBoxData);
            // Same explicit-null guard as the radio group; members are added in array order.
            if (memberData == null)
            {
                return comboBox;
            }

            foreach (var data in memberData)
            {
                comboBox.AddItem(data);
            }
            return comboBox;
        }

        public TextBox AddTextBox(RibbonPanel panel, TextBoxData textBoxData, double width = 150, string promptText = null, bool selectTextOnFocus = true, bool showImageAsButton = false)
        {
            var textBox = (TextBox)panel.AddItem(textBoxData);
            // Width defaults to 150, and the prompt is set only when non-empty, so an empty string
            // keeps the text box's existing prompt.
            textBox.Width = width;
            textBox.SelectTextOnFocus = selectTextOnFocus;
            textBox.ShowImageAsButton = showImageAsButton;
            if (!string.IsNullOrEmpty(promptText))
            {
                textBox.PromptText = promptText;
            }
            return textBox;
        }

        public void AddSeparator(RibbonPanel panel)
        {
            panel.AddSeparator();
        }

        public void AddSlideOut(RibbonPanel panel)
        {
            panel.AddSlideOut();
        }

        private void ApplyButtonImages(ButtonData data, string imageName)
        {
            // An empty name leaves both images untouched, not set to null.
            if (string.IsNullOrEmpty(imageName))
            {
                return;
            }

            data.Image = CreateBitmapImage(imageName);
            data.LargeImage = CreateBitmapImage(imageName);
        }

        private void ApplyCommonMetadata(RibbonItemData itemData, string helperPath, string longDescription, string tooltipImageName, string linkYoutube)
        {
            // Long description and tooltip image are optional and applied only when provided.
            if (!string.IsNullOrEmpty(longDescription))
            {
                itemData.LongDescription = longDescription;
            }

            if (!string.IsNullOrEmpty(tooltipImageName))
            {
                itemData.ToolTipImage = CreateBitmapImage(tooltipImageName);
            }

            SetContextualHelp(itemData, helperPath, linkYoutube);
        }

        private void SetContextualHelp(RibbonItemData itemData, string helperPath, string linkYoutube)
        {
            // A web link takes priority: when both a link and a help file path are given, only the
            // URL becomes the contextual help.
            if (!string.IsNullOrEmpty(linkYoutube))
            {
                itemData.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, linkYoutube));
            }
            else if (!string.IsNullOrEmpty(helperPath))
            {
                // The help path is used as a compiled help file reference, not a URL.
                itemData.SetContextualHelp(new ContextualHelp(ContextualHelpType.ChmFile, helperPath));
            }
        }

        private BitmapImage CreateBitmapImage(string imageName)
        {
            // Null or empty names give no image without touching the file system.
            if (string.IsNullOrEmpty(imageName)) return null;

            try
            {
                var path = Path.Combine(_imageFolder, imageName);
                // A missing file returns null, so a wrong name or folder leaves the item without
                // an icon.
                if (!File.Exists(path)) return null;
                // An absolute Uri needs a rooted path; if the combined path is not rooted, the
                // constructor throws and the catch returns null.
                var uri = new Uri(path, UriKind.Absolute);
                return new BitmapImage(uri);
            }
            catch
            {
                // Any load failure is swallowed, so building the ribbon continues without that
                // image.
                return null;
            }
        }
    }
}
