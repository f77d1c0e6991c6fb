using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanvoRo
{
    /// <summary>
    /// Base of every ribbon command: keeps Revit's UIApplication in uiapp, then runs the command.
    /// </summary>
    public abstract class BaseCommand : IExternalCommand
    {
        protected UIApplication uiapp;

        /// <summary>Whether the command looks for an update first. No update service is named, so none is looked for.</summary>
        protected virtual bool CheckUpdate => true;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            uiapp = commandData.Application;
            return ExecuteCommand(commandData, ref message, elements);
        }

        protected abstract Result ExecuteCommand(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
