// Stand-in for PlayStation Mobile's store (UnityEngine.PSM), written from what Scene_Mode_Select calls: a billing
// stand-in that answers unpaid. Its one product, the hard mode, has no valid ticket; ticket and product requests
// finish OK; Purchase finishes Canceled. Only a test's own call to StoreTestSwitches changes that.
using System.Collections.Generic;
using UnityEngine.PSM.Environment;
using UnityEngine.PSM.Internal;

namespace UnityEngine.PSM.Environment
{
	public enum CommonDialogState { None, Running, Finished }
	public enum CommonDialogResult { OK, Canceled, Aborted, Error }
}

namespace UnityEngine.PSM.Internal
{
	/// <summary>For a test's own call only: the store takes payment, or cannot be reached.</summary>
	public static class StoreTestSwitches
	{
		public static bool PurchaseGoesThrough;
		public static bool StoreUnreachable;
	}
}

namespace UnityEngine.PSM.Services
{
	public enum InAppPurchaseCommand { None, Purchase, Consume }
	public enum InAppPurchaseTicketType { Unknown, Normal, Consumable }

	public class InAppPurchaseProduct
	{
		public string Label { get; internal set; }
		public string Name { get; internal set; }
		public bool IsTicketValid { get; internal set; }
		public InAppPurchaseTicketType TicketType { get; internal set; }
		public int ConsumableTicketCount { get; internal set; }
	}

	public class InAppPurchaseProductList
	{
		readonly List<InAppPurchaseProduct> products = new List<InAppPurchaseProduct>();
		internal void Add(InAppPurchaseProduct p) { products.Add(p); }
		public int Count { get { return products.Count; } }
		public InAppPurchaseProduct this[int index] { get { return products[index]; } }
		public InAppPurchaseProduct this[string label] { get { return products.Find(p => p.Label == label); } }
	}

	public class InAppPurchaseDialog
	{
		public CommonDialogState State { get; private set; }
		public CommonDialogResult Result { get; private set; }
		public bool IsTicketInfoComplete { get; private set; }
		public bool IsProductInfoComplete { get; private set; }
		public InAppPurchaseProductList ProductList { get; private set; }

		public InAppPurchaseDialog()
		{
			ProductList = new InAppPurchaseProductList();
			ProductList.Add(new InAppPurchaseProduct { Label = "HARDMODE", Name = "Hard Mode", TicketType = InAppPurchaseTicketType.Normal });
		}

		CommonDialogResult Finish(CommonDialogResult result)
		{
			State = CommonDialogState.Finished;
			Result = StoreTestSwitches.StoreUnreachable ? CommonDialogResult.Error : result;
			return Result;
		}

		public void GetTicketInfo() { IsTicketInfoComplete = Finish(CommonDialogResult.OK) == CommonDialogResult.OK; }
		public void GetProductInfo(string[] labels) { IsProductInfoComplete = Finish(CommonDialogResult.OK) == CommonDialogResult.OK; }

		public void Purchase(string label)
		{
			bool paid = StoreTestSwitches.PurchaseGoesThrough;
			if (Finish(paid ? CommonDialogResult.OK : CommonDialogResult.Canceled) == CommonDialogResult.OK)
				ProductList[label].IsTicketValid = true;
		}
	}
}

