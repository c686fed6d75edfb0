/*
 * Sells consumable mineral packs through Unity IAP and credits them to the user. Start calls
 * InitializePurchasing, which registers each MineralTable row as a product and hands this object
 * to UnityPurchasing as its listener. The store answers with OnInitialized, which keeps the
 * controller and extension provider in static fields shared by every instance. BuyProductID starts
 * a purchase only after that, and the store then calls ProcessPurchase or OnPurchaseFailed, which
 * map the result back to a table row and show a panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

public class PurchaseSystem : Singleton<PurchaseSystem>, IStoreListener
{
	private static IStoreController		m_rStoreController		= null;
	private static IExtensionProvider	m_rStoreExtensionProvider;

	/// <summary>
	/// 시작시 초기화.
	/// </summary>
	public void Start()
	{
		if(m_rStoreController == null)
		{
			InitializePurchasing();
		}
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public void InitializePurchasing()
	{
		if(IsInitialized())
		{
			return;
		}

		ConfigurationBuilder	rBuilder	= ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach(KeyValuePair<int, MineralRecord> rPair in Singleton<TableSystem>.Ref.MineralTable)
		{
			// The table's ProductId is the cross-store id, and ProductName is the store-specific
			// id for both Apple and Google. GetMineralId later matches receipts against that same
			// ProductName.
			rBuilder.AddProduct(rPair.Value.ProductId,
								ProductType.Consumable,
								new IDs()
								{
									{ rPair.Value.ProductName, AppleAppStore.Name },
									{ rPair.Value.ProductName, GooglePlay.Name }
								});
		}
		UnityPurchasing.Initialize(this, rBuilder);
	}

	private bool IsInitialized()
	{
		return m_rStoreController != null && m_rStoreExtensionProvider != null;
	}

	/// <summary>
	/// 구매 시도.
	/// </summary>
	public void BuyProductID(string strProductId)
	{
		try
		{
			if(IsInitialized() == true)
			{
				// An id missing from the catalog, or one the store reports as unavailable, is
				// ignored without feedback; exceptions are only logged.
				Product rProduct = m_rStoreController.products.WithID(strProductId);
				if(rProduct != null && rProduct.availableToPurchase == true)
				{
					m_rStoreController.InitiatePurchase(rProduct);
				}
			}
		}
		catch(Exception rException)
		{
			Debug.Log(rException);
		}
	}

	/// <summary>
	/// 초기화 성공 이벤트.
	/// </summary>
	public void OnInitialized(IStoreController rController, IExtensionProvider rExtensions)
	{
		m_rStoreController			= rController;
		m_rStoreExtensionProvider	= rExtensions;
	}

	/// <summary>
	/// 초기화 실패 이벤트.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason rError)
	{
		GameObject					rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
		PanelMessage				rMessage	= rPanel.GetComponent<PanelMessage>();
		rMessage.SetParam(StringHelper.Plus(ScriptHelper.GetLocalizeById(3), rError.ToString()));
	}

	/// <summary>
	/// 구매 완료 이벤트.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs rArgs)
	{
		Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));

		int					iMineralId	= -1;
		CrossPlatformValidator	rValidator;
		rValidator			= new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		try
		{
			// Validate throws IAPSecurityException for a receipt that fails the tangle checks; the
			// catch below leaves iMineralId at -1, so the error panel is shown.
			IPurchaseReceipt[]		rReceipts	= rValidator.Validate(rArgs.purchasedProduct.receipt);
			foreach(IPurchaseReceipt rReceipt in rReceipts)
			{
				// Only the first receipt is read; a product name that is not in MineralTable makes
				// GetMineralId return -1 and takes the same error path.
				iMineralId	= GetMineralId(rReceipt.productID);
				break;
			}
		}
		catch(IAPSecurityException rException)
		{
			Debug.Log(rException);
		}

		if(iMineralId >= 0)
		{
			MineralRecord				rRecord		= Singleton<TableSystem>.Ref.MineralTable[iMineralId];
			Singleton<UserData>.Ref.Mineral += rRecord.Count;
			Singleton<UserData>.Ref.Dirty	 = true;
			StartCoroutine(WebHelper.PostPurchase(Singleton<UserData>.Ref.Name, rRecord.Cost));

			GameObject					rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMineral");
			PanelMineral				rMineral	= rPanel.GetComponent<PanelMineral>();
			rMineral.SetParam(rRecord.Count);
		}
		else
		{
			GameObject					rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
			PanelMessage				rMessage	= rPanel.GetComponent<PanelMessage>();
			rMessage.SetParam(ScriptHelper.GetLocalizeById(4));
		}
		// Complete is returned in both branches, so the store treats the transaction as finished
		// whether or not minerals were granted.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// 구매 실패 이벤트.
	/// </summary>
	public void OnPurchaseFailed(Product rProduct, PurchaseFailureReason rFailureReason)
	{
		Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));

		GameObject					rPanel		= Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
		PanelMessage				rMessage	= rPanel.GetComponent<PanelMessage>();
		rMessage.SetParam(StringHelper.Plus(ScriptHelper.GetLocalizeById(5), rFailureReason.ToString()));
	}

	/// <summary>
	/// Scans in table order and returns the first key whose ProductName equals the argument by
	/// case-sensitive ordinal comparison, or -1 if none does. Because ProcessPurchase tests for
	/// &gt;= 0, table keys must be non-negative to be recognised.
	/// </summary>
	protected int GetMineralId(string strProductName)
	{
		foreach(KeyValuePair<int, MineralRecord> rPair in Singleton<TableSystem>.Ref.MineralTable)
		{
			if(string.Equals(strProductName, rPair.Value.ProductName) == true)
			{
				return rPair.Key;
			}
		}
		return -1;
	}
}
