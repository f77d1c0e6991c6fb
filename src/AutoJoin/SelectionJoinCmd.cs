/*
 * Runs a join on the user's selection in a Revit project document: it rejects family documents,
 * then constructs GetSelectionToJoin inside one transaction group. Any exception is reported and
 * returned as a failed result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanvoRo.LanvoRoMessageBox;
using LanvoRo.QuickJoin;
using LanvoRo.SendError;
using System;
using System.Windows;

namespace LanvoRo.AutoJoin
{
	[Transaction(TransactionMode.Manual)]
	public class SelectionJoinCmd : BaseCommand
	{
		protected override bool CheckUpdate => false;
		protected override Result ExecuteCommand(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			UIApplication uiApplication = commandData.Application;
			UIDocument uidoc = uiApplication.ActiveUIDocument;
			Document document = uidoc.Document;
			// The check runs before any transaction group is opened, so a family document is left
			// unchanged.
			if (document.IsFamilyDocument)
			{
				MyMsgBox.Show("Document is not a project document.", "LanvoRo", MessageBoxButton.OK, MessageBoxImage.Hand);
				return Result.Failed;
			}
			try
			{
				using (TransactionGroup transactionGroup = new TransactionGroup(document, "Selection Join"))
				{
					transactionGroup.Start();
					new GetSelectionToJoin(uiApplication);
					// Assimilate merges every transaction committed inside the group into a single
					// undo entry named "Selection Join".
					transactionGroup.Assimilate();
				}
			}
			catch (Exception e)
			{
				ExceptionCollector.ShowError(e, "Selection Join");
				return Result.Failed;
			}

			return Result.Succeeded;
		}
	}
}
