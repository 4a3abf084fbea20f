/*
 * One shop entry, configured by shopType, shopItemType, num and its prices. Start writes the price
 * label: currency name plus price for Money, the bean price for Bean, nothing for Ad. On a buy
 * click, Money does nothing, and Ad stores the item kind and amount on StageUI.S before calling
 * Example.S.ShowRewardAd. Bean spends beans when the balance suffices and then calls
 * StageUI.S.OnClickBuyBtn. Every click ends by calling JumperBhr.S.Save with zero for each counter
 * when S exists.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ShopType {Money, Bean, Ad};
public enum ShopItemType {hp, star};

public class ShopItemCtr : MonoBehaviour
{
    private void Start()
    {
        switch (shopType)
        {
            case ShopType.Money:
                priceText.text = moneyType + " " + moneyPrice.ToString();
                break;
            case ShopType.Bean:
                priceText.text = beanPrice.ToString();
                break;
            case ShopType.Ad:
                break;
        }
    }

    public void OnClickBuyBtn()
    {
        switch (shopType)
        {
            //真金白银
            case ShopType.Money:
                switch (shopItemType)
                {
                    case ShopItemType.hp:
                        break;
                    case ShopItemType.star:
                        break;
                }
                break;
            //免费获得
            case ShopType.Ad:
                switch (shopItemType)
                {
                    case ShopItemType.hp:
                        // adBtnIndex 1 means hp and 2 means star; StageUI.OnIAdsCallBack reads
                        // these values to add adNum to the matching count.
                        StageUI.S.adBtnIndex = 1;
                        StageUI.S.adNum = num;
                        Example.S.ShowRewardAd();
                        break;
                    case ShopItemType.star:
                        StageUI.S.adBtnIndex = 2;
                        StageUI.S.adNum = num;
                        Example.S.ShowRewardAd();
                        break;
                }
                break;
            //金锭换取
            case ShopType.Bean:
                // A balance equal to the price is enough: with 30 beans and beanPrice 30 the
                // purchase goes through and leaves 0, while with 29 nothing changes and
                // StageUI.S.OnClickBuyBtn is not called.
                if (PlayerDataManager.S.playerData.beanCount >= beanPrice)
                {
                    switch (shopItemType)
                    {
                        case ShopItemType.hp:
                            PlayerDataManager.S.playerData.hpCount += num;
                            PlayerDataManager.S.playerData.beanCount -= beanPrice;
                            PlayerDataManager.S.SavePlayerData();
                            break;
                        case ShopItemType.star:
                            PlayerDataManager.S.playerData.starCount += num;
                            PlayerDataManager.S.playerData.beanCount -= beanPrice;
                            PlayerDataManager.S.SavePlayerData();
                            if (JumperBhr.S != null)
                            {
                                print(2);
                                JumperBhr.S.Invincible();
                            }
                            break;
                    }
                    StageUI.S.OnClickBuyBtn();
                }
                break;
        }
        if (JumperBhr.S != null)
        {
            JumperBhr.S.Save("hp", 0);
            JumperBhr.S.Save("star", 0);
            JumperBhr.S.Save("bean", 0);
        }
    }

    public ShopType shopType;
    public ShopItemType shopItemType;
    public int num;
    public string moneyType;
    public int beanPrice;
    public float moneyPrice;
    public Text priceText;
}
