/*
 * Wraps Unity IAP for the iOS store. Awake registers eight product IDs and starts initialization,
 * and OnInitialized stores the controller and Apple extensions. After that, PurchaseShop or
 * RestorePurchases lead to ProcessPurchase, which grants the reward for each ID. The _isRestore
 * flag, set by restore and cleared by a normal purchase, lets ProcessPurchase skip the gift's gold
 * when it is restored. Every processed purchase is returned as Complete.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// IOS购买管理器：因为IOS的Backtrack只支持非消耗类和自动续费类商品，因此需要这边的中间逻辑来处理
/// </summary>
public class IOSPurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Product IDs shared by the registration in InitPurchase and the matching in ProcessPurchase.
    /// </summary>
    public const string ShopGift = "com.galrivio.thewarrior.gift";
    public const string Shop900 = "com.galrivio.thewarrior.900";
    public const string Shop5000 = "com.galrivio.thewarrior.5000";
    public const string Shop11000 = "com.galrivio.thewarrior.11000";
    public const string Shop24000 = "com.galrivio.thewarrior.24000";
    public const string ShopAds = "com.galrivio.thewarrior.ads";
    public const string BlackMarket5000 = "com.galrivio.thewarrior.blackmarket.5000";
    public const string BlackMarketAds = "com.galrivio.thewarrior.blackmarket.ads";

    private IStoreController _controller;
    private IAppleExtensions _appleExtensions;
    /// <summary>
    /// Set only in OnInitialized; until then PurchaseShop and RestorePurchases log and return
    /// without contacting the store.
    /// </summary>
    private bool _isInited = false;
    /// <summary>
    /// True after RestorePurchases and reset by PurchaseShop; ProcessPurchase reads it to decide
    /// whether the gift's gold is granted.
    /// </summary>
    private bool _isRestore = false;

    public static IOSPurchaseManager Instance { get; private set; }

    private void Awake()
    {
        // The static Instance points at whichever manager ran Awake last.
        Instance = this;

        if (!_isInited)
        {
            InitPurchase();
        }
    }

    /// <summary>
    /// 初始化购买
    /// </summary>
    private void InitPurchase()
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        // Gift, ad removal and black-market ad items are non-consumable, so they are the ones a
        // restore can redeliver; gold packs are consumable and can be bought repeatedly.
        builder.AddProduct(ShopGift, ProductType.NonConsumable);
        builder.AddProduct(Shop900, ProductType.Consumable);
        builder.AddProduct(Shop5000, ProductType.Consumable);
        builder.AddProduct(Shop11000, ProductType.Consumable);
        builder.AddProduct(Shop24000, ProductType.Consumable);
        builder.AddProduct(ShopAds, ProductType.NonConsumable);
        builder.AddProduct(BlackMarket5000, ProductType.Consumable);
        builder.AddProduct(BlackMarketAds, ProductType.NonConsumable);

        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed, with this object as the listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        _appleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Deferred purchases, such as ones awaiting approval, are only logged; rewards are granted
        // solely in ProcessPurchase.
        _appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        _isInited = true;

        Debug.Log("购买初始化成功");
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("网络连接不稳");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("购买初始化失败：" + error);
    }

    /// <summary>
    /// 恢复非消耗购买
    /// </summary>
    public void RestorePurchases()
    {
        if (!_isInited)
        {
            Debug.Log("购买未初始化");
            return;
        }

        // Marks what follows as a restore so that ProcessPurchase, called for each restored
        // transaction, can skip the gift's gold.
        _isRestore = true;

        // The callback only reports whether the restore request finished; any restored items
        // arrive through ProcessPurchase.
        _appleExtensions.RestoreTransactions((bool result) =>
        {
            Debug.Log("RestorePurchases continuing: " + result +
                ". If no further messages, no purchases available to restore.");
        });
    }

    /// <summary>
    /// 商店购买
    /// </summary>
    public void PurchaseShop(string id)
    {
        if (!_isInited)
        {
            Debug.Log("购买未初始化");
            return;
        }

        // Fetch the currency Product reference from Unity Purchasing
        Product product = _controller.products.WithID(id);

        // If the look up found a product for this device's store and that product is ready to be sold ... 
        if (product != null && product.availableToPurchase)
        {
            // Clears the restore flag so that a normal gift purchase does grant its gold.
            _isRestore = false;

            _controller.InitiatePurchase(product);
            Debug.Log("购买商品：" + id);
        }
        else
        {
            Debug.Log("商品不可用：" + id);
        }
    }

    /// <summary>
    /// 统一购买接口
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        switch (id)
        {
            case ShopGift:
                //礼包 金币5000 和 中级装备皮肤
                if (!_isRestore)
                {
                    AddGold(5000);
                }
                EquipmentDataManager.Instance.HelmetAddCount(4, 1);
                ShopDataManager.Instance.ChangeBuyGift();
                break;
            case Shop900:
                AddGold(900);
                break;
            case Shop5000:
                AddGold(5000);
                break;
            case Shop11000:
                AddGold(11000);
                break;
            case Shop24000:
                AddGold(24000);
                break;
            case ShopAds:
                ShopDataManager.Instance.ChangeBuyAds();
                break;
            case BlackMarket5000:
                AddGold(5000);
                // The black-market view is optional, so its gold label and sold-out state are
                // updated only when an instance exists.
                if (BlackMarketView.Instance)
                {
                    BlackMarketView.Instance.RefreshGoldTxt();
                    BlackMarketView.Instance.SetMoneyBuySoldOut(16);
                }
                break;
            case BlackMarketAds:
                ShopDataManager.Instance.ChangeBuyAds();
                if (BlackMarketView.Instance)
                {
                    BlackMarketView.Instance.SetMoneyBuySoldOut(17);
                }
                break;
            default:
                Debug.Log("购买回调未知的商品：" + id);
                break;
        }

        Debug.Log("购买成功回调：" + id + ", " + _isRestore);

        // Returning Complete tells Unity IAP the transaction is finished so it is not redelivered;
        // unknown IDs are completed too, after being logged.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 商店购买增加金币
    /// </summary>
    private void AddGold(int gold)
    {
        // Updates the stored gold, then refreshes the shop's gold label through ShopView.Instance.
        DataManager.Instance.ChangeGold(gold);
        ShopView.Instance.RefreshGoldTxt();
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // Only logs the product's IDs, its availability and the failure reason; no state is
        // changed.
        Debug.LogError("购买失败：" + i.definition.id  + "," + i.definition.storeSpecificId + "," + i.availableToPurchase +  "，" + p);
    }
}
