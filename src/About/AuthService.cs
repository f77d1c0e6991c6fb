/*
 * Copies the signed-in user id, user name, Revit version and active document path from a
 * UIApplication into static properties.
 */
using System.Net.NetworkInformation;
using Autodesk.Revit.UI;

namespace LanvoRo.About
{
    public class AuthService
    {
        public static string DocPath { get;  private set; } = string.Empty;
        public static string RvtVersion { get; private set; } = string.Empty;
        public static string UserName { get; private set; } = string.Empty;
        public static string LoginUserId { get; private set; } = string.Empty;

        /// <summary>
        /// Each construction overwrites the static values shared by all callers; until the first
        /// construction they are empty strings.
        /// </summary>
        public AuthService(UIApplication uiapp)
        {
            var app = uiapp.Application;
            LoginUserId = app.LoginUserId;
            UserName = app.Username;
            RvtVersion = app.VersionNumber;

            // With no active document, DocPath gets a fixed placeholder text instead of a path.
            if (uiapp.ActiveUIDocument?.Document != null)
                DocPath = uiapp.ActiveUIDocument.Document.PathName;
            else
                DocPath = "No Document Open";
        }
    }
}
