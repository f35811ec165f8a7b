/*
 * Handles in-app purchases through the native billing binding. Start greys out buy buttons for
 * purchases already recorded in the ES2 store, caches the configured products and requests their
 * store details. Three callbacks, subscribed in OnEnable and removed in OnDisable, react to the
 * product list, completed purchases and restores. Products are addressed by position in the
 * configured list: 0 unlocks no-ads, 2 unlocks premium no-ads, which also locks the plain no-ads
 * button, and 1 only records the premium pack. Prices and currency codes gathered by the product
 * request are reported with each new purchase, using the same positions.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

namespace VoxelBusters.NativePlugins
{
public class Inap : MonoBehaviour
{	
	public Button noAdBuyBtn;
	/// <summary>
	/// Buy button for the premium no-ads product; its first child is hidden once that product is
	/// owned.
	/// </summary>
	public Button _noAdBuyBtn;
	BillingProduct[] m_products;
	/// <summary>
	/// Filled in the order the product request returns items, and read by positions 0 to 2 when
	/// reporting a purchase. A purchase therefore needs the request to have succeeded first, with
	/// items in the configured order.
	/// </summary>
	private List<double> price = new List<double> ();
	private List<string> currencyCode = new List<string> ();
	void Start()
    {
		if(ES2.Exists("noads")){
			noAdBuyBtn.interactable = false;
			// A zero-duration fade sets the button's alpha to 0.5 immediately.
			noAdBuyBtn.image.DOFade(0.5f,0f);

		}
		// Owning premium no-ads also disables the plain no-ads button.
		if(ES2.Exists("noadsPrem")){
			_noAdBuyBtn.interactable = false;
			_noAdBuyBtn.image.DOFade(0.5f,0f);

			_noAdBuyBtn.transform.GetChild(0).gameObject.SetActive(false);
			noAdBuyBtn.interactable = false;
			noAdBuyBtn.image.DOFade(0.5f,0f);
		}
		// The product array must be cached here before any callback or buy(i) reads it by index.
		m_products = NPSettings.Billing.Products;
		RequestBillingProducts(); 	
	}

	//------------------------------------------
	// Billing related methods
	//------------------------------------------

	public void RequestBillingProducts()
	{
		NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
	}

	void OnEnable()
	{
		// Register callback events.
		Billing.DidFinishRequestForBillingProductsEvent    			+= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent						+= OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent					+= OnDidFinishRestoringPurchases;
	}

	void OnDisable()
	{
		// Deregister callback events.
		Billing.DidFinishRequestForBillingProductsEvent  			-= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent						-= OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent					-= OnDidFinishRestoringPurchases;
	}

	void OnDidFinishRestoringPurchases(BillingTransaction[]  _transactions, string _error)
	{
		// Restores do not report prices. Each transaction is checked against all three products
		// with separate ifs, and a null array does nothing.
		if(_transactions!=null){
			foreach (BillingTransaction _transaction in _transactions) {
				if((_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)&& (_transaction.TransactionState == eBillingTransactionState.RESTORED)){
					if (_transaction.ProductIdentifier == m_products[0].ProductIdentifier) {	
						noAdBuyBtn.interactable = false;
						noAdBuyBtn.image.DOFade(0.5f,0f);
						advert.instance.boughtNoAds = true;
						advert.instance.removeBanners();
						ES2.Save("purchased","noads");
					}
					if (_transaction.ProductIdentifier == m_products[2].ProductIdentifier) {	
						_noAdBuyBtn.interactable = false;
						_noAdBuyBtn.image.DOFade(0.5f,0f);
						_noAdBuyBtn.transform.GetChild(0).gameObject.SetActive(false);
						noAdBuyBtn.interactable = false;
						noAdBuyBtn.image.DOFade(0.5f,0f);
						advert.instance.boughtNoAds = true;
						advert.instance.removeBanners();
						ES2.Save("purchased","noadsPrem");
					}
					if (_transaction.ProductIdentifier == m_products[1].ProductIdentifier) {	
						ES2.Save("purchased","premiumPack");
					}
				}
			}
		}
	}

	void OnDidFinishProductsRequest (BillingProduct[] _regProductsList, string _error)
	{
		if (_error != null)
		{

		}

		// Check if any product is available.
		else if (_regProductsList != null)
		{
			// Each successful request appends to the lists, so a repeated request adds entries
			// after the first ones, and indexes 0 to 2 still read the first result.
			foreach (BillingProduct _product in _regProductsList)
			{
				price.Add(_product.Price);
				currencyCode.Add( _product.CurrencyCode);
			} 
		}
	}

	public void BuyItem(BillingProduct _product)
	{
		// A product that is already owned is not bought again; the call just returns.
		if (NPBinding.Billing.IsProductPurchased(_product.ProductIdentifier))
		{
			return;
		}

		NPBinding.Billing.BuyProduct (_product);
	}
		
	void OnDidFinishTransaction (BillingTransaction _transaction)
	{
		if(_transaction!=null){
			// Only verified PURCHASED or RESTORED transactions unlock anything.
			if(_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS){
				// A RESTORED state arriving here unlocks the product exactly like a new purchase
				// and is also reported.
				if((_transaction.TransactionState == eBillingTransactionState.PURCHASED)||(_transaction.TransactionState == eBillingTransactionState.RESTORED)){
					if (_transaction.ProductIdentifier == m_products[0].ProductIdentifier) {	
						noAdBuyBtn.interactable = false;
						noAdBuyBtn.image.DOFade(0.5f,0f);
						advert.instance.boughtNoAds = true;
						advert.instance.removeBanners();
						ES2.Save("purchased","noads");
						Custom_Tenjin.instance.CompletePurchase(_transaction.ProductIdentifier,currencyCode[0],price[0]);
					} else if(_transaction.ProductIdentifier == m_products[2].ProductIdentifier) {	
						_noAdBuyBtn.interactable = false;
						_noAdBuyBtn.image.DOFade(0.5f,0f);
						_noAdBuyBtn.transform.GetChild(0).gameObject.SetActive(false);
						noAdBuyBtn.interactable = false;
						noAdBuyBtn.image.DOFade(0.5f,0f);
						advert.instance.boughtNoAds = true;
						advert.instance.removeBanners();
						ES2.Save("purchased","noadsPrem");
						Custom_Tenjin.instance.CompletePurchase(_transaction.ProductIdentifier,currencyCode[2],price[2]);
					} else if(_transaction.ProductIdentifier == m_products[1].ProductIdentifier) {
						ES2.Save("purchased","premiumPack");
						Custom_Tenjin.instance.CompletePurchase(_transaction.ProductIdentifier,currencyCode[1],price[1]);
					}
				}
			} 
		}
	}

	public void RestoreCompletedTransactions()
	{

		NPBinding.Billing.RestoreCompletedTransactions();
	}

	/// <summary>
	/// Buys the configured product at position i. Only positions 0, 1 and 2 have unlock handling in
	/// the callbacks.
	/// </summary>
	public void buy(int i){
		BuyItem(m_products[i]);
	}
}
}
