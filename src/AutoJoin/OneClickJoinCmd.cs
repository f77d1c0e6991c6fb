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
	/// <summary>
	/// Joins or unjoins one picked element with every element that meets it, as one undo entry.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	public class OneClickJoinCmd : BaseCommand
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
				using (TransactionGroup transactionGroup = new TransactionGroup(document, "One Click Join"))
				{
					transactionGroup.Start();
					new OneClickToJoin(uiapp);
					transactionGroup.Assimilate();
				}
			}
			catch (Exception e)
			{
				ExceptionCollector.ShowError(e, "One Click Join");
				return Result.Failed;
			}

			return Result.Succeeded;
		}
	}
}
