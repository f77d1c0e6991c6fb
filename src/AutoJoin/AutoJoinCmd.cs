using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanvoRo.LanvoRoMessageBox;
using LanvoRo.SendError;
using LanvoRo.ThisApp;
using System;
using System.Windows;
using System.Windows.Interop;

namespace LanvoRo.AutoJoin
{
	/// <summary>
	/// Shows the category order and scope, saves them, then joins by that order as one undo entry.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	public class AutoJoinCmd : BaseCommand
	{
		protected override bool CheckUpdate => false;
		protected override Result ExecuteCommand(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			Document document = uiapp.ActiveUIDocument.Document;
			if (document.IsFamilyDocument)
			{
				MyMsgBox.Show("Document is not a project document.", "LanvoRo", MessageBoxButton.OK, MessageBoxImage.Hand);
				return Result.Failed;
			}
			try
			{
				var viewModel = new ViewModelApp(uiapp);
				var window = new AutoJoinWd(viewModel);
				new WindowInteropHelper(window).Owner = uiapp.MainWindowHandle;
				if (window.ShowDialog() != true) return Result.Cancelled;

				viewModel.WriteJson();
				using (TransactionGroup transactionGroup = new TransactionGroup(document, "Auto Join"))
				{
					transactionGroup.Start();
					AutoJoinByCategory.Run(viewModel);
					transactionGroup.Assimilate();
				}
			}
			catch (Exception e)
			{
				ExceptionCollector.ShowError(e, "Auto Join");
				return Result.Failed;
			}

			return Result.Succeeded;
		}
	}
}
