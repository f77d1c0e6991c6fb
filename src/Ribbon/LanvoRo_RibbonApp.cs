/*
 * Revit add-in entry point. On startup it sets up telemetry, hooks an assembly resolver, loads the
 * saved language, starts a background licence check, and builds a ribbon tab with an AutoJoin
 * panel and an About panel. The About panel shows a licence-manager button when the local licence
 * check passes and the About window button otherwise, plus a language button in both cases. User
 * name and Revit version go to telemetry once Revit raises ApplicationInitialized. Shutdown
 * removes the handlers and sends telemetry.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace LanvoRo.Ribbon
{
    public class RibbonApp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication app)
        {
            // Telemetry setup has its own empty catch, so a failure there never stops the ribbon
            // from being built.
            try
            {
                LanvoRoTelemetry.Configure(AppConfig.Instance.AppName, "others");
                LanvoRoTelemetry.InitializeCache();
            }
            catch { }
            // Register assembly resolver
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Call helper startup method
            RibbonHelpers.OnStartupHelper(app);

            // Create the ribbon panel and buttons
            RibbonHelpers.CreateRibbonPanel(app);

            // Subscribe to ApplicationInitialized event for Revit user info
            app.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;

            return Result.Succeeded;
        }

        /// <summary>
        /// The sender is cast to the Revit Application so its user name and version can be read;
        /// any other sender is ignored, as is any telemetry error.
        /// </summary>
        private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            var application = sender as Autodesk.Revit.ApplicationServices.Application;
            if (application != null)
            {
                try
                {
                    LanvoRoTelemetry.SetRevitUserInfo(application.Username, application.VersionNumber);
                }
                catch { }
            }
        }

        /// <summary>
        /// Resolves an assembly the runtime could not find by looking for a DLL of the same simple
        /// name beside this add-in. For example, a request for "Newtonsoft.Json, Culture=neutral,
        /// PublicKeyToken=..." becomes Newtonsoft.Json.dll in the add-in folder. Version and key
        /// are ignored, so whatever file has that name gets loaded. Returning null, which also
        /// happens on any exception, tells the runtime this handler did not supply the assembly.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                var asmName = new AssemblyName(args.Name).Name + ".dll";
                var assemblyLocation = Assembly.GetExecutingAssembly().Location;
                var folder = Path.GetDirectoryName(assemblyLocation);
                var candidate = Path.Combine(folder, asmName);
                if (File.Exists(candidate)) return Assembly.LoadFrom(candidate);
            }
            catch (Exception) { }
            return null;
        }

        public Result OnShutdown(UIControlledApplication app)
        {
            // Cleanup assembly resolver
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;

            // Wrapped on its own so that a failure here still lets shutdown telemetry be sent.
            try { app.ControlledApplication.ApplicationInitialized -= OnApplicationInitialized; } catch { }

            // Send telemetry on shutdown
            try { LanvoRoTelemetry.SendTelemetryOnShutdown(); } catch { }

            return Result.Succeeded;
        }
    }
    public static class RibbonHelpers
    {
        /// <summary>
        /// Relies on OnStartupHelper having loaded the language first, because the About panel
        /// title and a tooltip are translated while they are built.
        /// </summary>
        public static void CreateRibbonPanel(UIControlledApplication app)
        {
            var ribbonUtils = new RibbonUtils();
            string tabName = AppConfig.Instance.RibbonName;
            // Every button on both panels points at this DLL name, which is built from AppName.
            string dllName = AppConfig.Instance.AppName + ".dll";

            // Ensure the ribbon tab exists
            EnsureRibbonTab(app, tabName);

            // Build individual panels/sections
            BuildAutoJoinPanel(app, ribbonUtils, tabName, dllName);
            // The tab must already exist here, since both panels are looked up or created inside
            // it.
            BuildAboutPanel(app, ribbonUtils, tabName, dllName);
        }

        /// <summary>
        /// The saved language is loaded before the ribbon translates its first text, and the licence
        /// file is checked online in the background, so startup does not wait for the server.
        /// </summary>
        public static void OnStartupHelper(UIControlledApplication app)
        {
            LanvoRo.Localization.TranslationManager.LoadLanguage(LanvoRo.Localization.LanguageConfigHelper.LoadLanguage());
            // The returned task is discarded rather than awaited, so startup goes on while the
            // check runs, and any exception the task ends with is not observed here.
            _ = LanvoRo.LemonSqueezy.CheckLicenseBg.BackgroundLicenseCheckAsync();
        }

        public static void OnShutdownHelper(UIControlledApplication app)
        {
            
        }

        /// <summary>
        /// Puts a single Auto-Join button on the panel, and a Quick Join split button that holds
        /// the By Selection and One Click commands in one ribbon slot.
        /// </summary>
        private static void BuildAutoJoinPanel(UIControlledApplication app, RibbonUtils ribbonUtils, string tabName, string dllName)
        {
            var panel = GetOrCreatePanel(app, tabName, "AutoJoin");

            // Create AutoJoin button (singleton, regular PushButton)
            var autoJoinData = CreateButton(ribbonUtils, "AutoJoin", "Auto-Join",
                dllName, "LanvoRo.AutoJoin.AutoJoinCmd", "AutoJoin32x32.png", "Auto join element in the active view");
            ribbonUtils.AddPushButton(panel, autoJoinData);

            // Create Quick Join SplitButton with two options: By Selection and One Click
            var bySelectionData = CreateButton(ribbonUtils, "SelectionJoin", "By Selection",
                dllName, "LanvoRo.AutoJoin.SelectionJoinCmd", "selectionJoin 32x32.png", "Get selected elements to join/unjoin with all intersected elements");

            var oneClickData = CreateButton(ribbonUtils, "OneClickJoin", "One Click",
                dllName, "LanvoRo.AutoJoin.OneClickJoinCmd", "OneClick 32x32.png", "Click to 1 element to join/unjoin with all intersected elements");

            var splitData = new SplitButtonData("QuickJoin", "Quick Join");
            ribbonUtils.AddSplitButton(panel, splitData, new[] { bySelectionData, oneClickData });
        }

        private static void BuildAboutPanel(UIControlledApplication app, RibbonUtils ribbonUtils, string tabName, string dllName)
        {
            // The panel is found or created by its translated title, so each language leads to a
            // panel with a different name.
            string panelTitle = LanvoRo.Localization.TranslationManager.Translate("Panel_About", "About");
            var panel = GetOrCreatePanel(app, tabName, panelTitle);
            try
            {
                // An exception from the licence check skips every remaining button, including the
                // language button, and leaves the panel empty.
                if (LanvoRo.LemonSqueezy.CheckLocalLicense.CheckLicenseAndLogin() == true) // Check valid license key
                {
                    // Show manage license button
                    var button = CreateButton(ribbonUtils, "LanvoroLicense", "LanvoRo Pass",
                        dllName, tabName + ".LemonSqueezy.LicManagerLsCmd", "LanvoRo_Logo_32.png", "Manage your LANVORO access pass.");
                    ribbonUtils.AddPushButton(panel, button);
                }
                else // If license key is not valid
                {
                    var button = CreateButton(ribbonUtils, "InformationLanvoRo5", "LanvoRo",
                        dllName, "LanvoRo.About.AboutWindowCmd", "AboutMe32x32.png", LanvoRo.Localization.TranslationManager.Translate("Panel_About", "About"));
                    ribbonUtils.AddPushButton(panel, button);
                }

                var languageButton = CreateButton(ribbonUtils, "LanguageLanvoRo", "Language",
                    dllName, "LanvoRo.Localization.SelectLanguageCmd", "Language32x32.png", "Choose the language of the LanvoRo windows.");
                ribbonUtils.AddPushButton(panel, languageButton);
            }
            catch
            {
                // keep Ribbon working even if file access or reflection fails
            }
        }

        /// <summary>
        /// Wraps RibbonUtils.CreatePushButtonData so that every button gets the same AppConfig
        /// HelperPath as its last argument.
        /// </summary>
        private static PushButtonData CreateButton(RibbonUtils ribbonUtils, string name, string displayName,
            string dllName, string fullClassName, string imageName, string tooltip)
        {
            return ribbonUtils.CreatePushButtonData(
                name,
                displayName,
                dllName,
                fullClassName,
                imageName,
                tooltip,
                AppConfig.Instance.HelperPath
            );
        }

        private static void EnsureRibbonTab(UIControlledApplication app, string tabName)
        {
            // Revit's CreateRibbonTab throws when a tab with that name already exists; swallowing
            // the error lets the existing tab be reused.
            try { app.CreateRibbonTab(tabName); } catch { }
        }

        /// <summary>
        /// Creates a panel only when no panel on the tab has the same name, so calling this twice
        /// with the same names returns one panel rather than attempting a duplicate.
        /// </summary>
        private static RibbonPanel GetOrCreatePanel(UIControlledApplication app, string tabName, string panelName)
        {
            // Try to get existing panel first
            var panel = app.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panelName);
            return panel ?? app.CreateRibbonPanel(tabName, panelName);
        }
    }
}
