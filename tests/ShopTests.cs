/*
 * Covers the cash shop and its pop-ups after the tutorial. A declined purchase grants nothing and
 * is logged, while a completed one credits gold or cash. Rewarded ads pay by type, a lack of cash
 * leads to the shop, and a rank-up to five shows the rate box. The lobby pop-up hands over to the
 * expansion page, and the modal test panel routes each button to its message. Several tests record
 * MenuInfo.UICount first and compare it at the end, so opening and closing panels must leave the
 * count balanced.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The cash shop: purchases, rewarded ads, the rate box, the lobby pop-up and the modal test panel.</summary>
public class ShopTests : GameTest
{
    static UserInfo User => Manager<UserInfo>.GetInstance();
    static int UICount => Manager<MenuInfo>.GetInstance().UICount;
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);

    [Fact]
    public void APurchaseTheStoreRefusesGrantsNothingAndIsLogged()
    {
        AfterTutorial();
        int ui = UICount, gold = User.Gold, cash = User.Cash;
        // SetWorldSize opens the Cash Shop here, as the screen check confirms.
        Run("call WorldMgr SetWorldSize");
        Assert.Contains("Cash Shop", Screen());

        // The store declines both purchases, so gold and cash are unchanged and the failure is
        // logged with reason PaymentDeclined.
        Run("call InAppPurchaser BuyProductID gold_10000", "call InAppPurchaser BuyProductID cash_100");
        Assert.Equal((gold, cash), (User.Gold, User.Cash));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'cash_100', PurchaseFailureReason: PaymentDeclined", Log);

        Run("call CashShop ClickClose");
        Assert.Null(Find<CashShop>());
        Assert.Equal(ui, UICount);
        NoExceptions();
    }

    [Fact]
    public void APaidPurchaseGrantsItsGoldOrCash()
    {
        AfterTutorial();
        int gold = User.Gold, cash = User.Cash;
        // gold_23000 returns Complete and credits 230000 gold; cash_500 credits 500 cash.
        Assert.Equal(PurchaseProcessingResult.Complete, StandInStore.CompletePurchase("gold_23000"));
        StandInStore.CompletePurchase("cash_500");
        Assert.Equal((gold + 230000, cash + 500), (User.Gold, User.Cash));
        Run("wait 0.1");
        // The gold label updates by the next frame, formatted by GetThousandCommaText.
        Assert.Contains("GoldText: " + User.GetThousandCommaText(gold + 230000), Screen());
        NoExceptions();
    }

    [Fact]
    public void AWatchedAdPaysAThousandGoldOrOneCashAndReleasesTheGame()
    {
        AfterTutorial();
        int ui = UICount, gold = User.Gold, cash = User.Cash;
        // Ad type 0 pays 1000 gold and type 1 pays one cash, and UICount returns to its start
        // value.
        Run("call ADManager OnBtnUnityAds 0");
        Assert.Equal((gold + 1000, cash), (User.Gold, User.Cash));
        Run("call ADManager OnBtnUnityAds 1");
        Assert.Equal((gold + 1000, cash + 1), (User.Gold, User.Cash));
        Assert.Equal(ui, UICount);
    }

    [Fact]
    public void NotEnoughCashOffersTheCashShop()
    {
        AfterTutorial();
        User.Cash = 0;
        // With zero cash, a cash purchase from the expansion menu leads to message 126, which
        // offers the shop.
        Run("call WorldMgr ClickLobbyBtn", "call ExpansionMenu ClickCashBuy", "call MsgBox ClickYesBtn", "wait 0.1");
        Assert.Contains("Textmsg: " + Text(126), Screen());
        int ui = UICount;
        // Yes swaps the message box for the cash shop without changing UICount.
        Run("call MsgBox ClickYesBtn");
        Assert.NotNull(Find<CashShop>());
        Assert.Null(Find<MsgBox>());
        Assert.Equal(ui, UICount);
    }

    [Fact]
    public void RankFiveOffersTheRateBoxThatPaysTenCashAndOpensTheStorePage()
    {
        AfterTutorial();
        // From rank 4, a large experience gain raises the rank and shows rate message 243.
        User.Rank = 4;
        int cash = User.Cash;
        User.GetExp(1000000);
        Run("wait 0.1");
        Assert.Contains("Textmsg: " + Text(243), Screen());
        // Yes pays 10 cash, logs an OpenURL to the store page and closes the box.
        Run("call MsgBox ClickYesBtn");
        Assert.Equal(cash + 10, User.Cash);
        Assert.Contains(Log, m => m.StartsWith("OpenURL https://play.google.com/store/apps/details?id="));
        Assert.Null(Find<MsgBox>());
    }

    [Fact]
    public void TheLobbyPopUpShowsAnItemAndHandsItsCountToTheExpansionPage()
    {
        AfterTutorial();
        int ui = UICount;
        var lobby = Manager<MenuInfo>.GetInstance().LobbyMenu.GetComponent<LobbyMenu>();
        // SetInfo with count 3 opens the lobby pop-up with the given message.
        lobby.SetInfo(3, "Lobby", "Expand your tower?");
        Assert.Contains("Msg: Expand your tower?", Screen());
        // Expansion closes the lobby and opens the expansion page, and closing that restores
        // UICount.
        Run("call LobbyMenu ClickExpansion");
        Assert.Null(Find<LobbyMenu>());
        Assert.NotNull(Find<ExpansionMenu>());
        Run("call ExpansionMenu ClickClose");
        Assert.Equal(ui, UICount);

        lobby.SetInfo(3, "Lobby", "Again");
        Run("call LobbyMenu ClickClose");
        Assert.Null(Find<LobbyMenu>());
        Assert.Equal(ui, UICount);
    }

    [Fact]
    public void EachModalChoiceShowsItsMessageAndClosesThePanel()
    {
        AfterTutorial();
        // One panel instance serves every choice below, so its buttons are invoked directly.
        var panel = ModalPanel.Instance();
        Run("call TestModalWindow TextYNC");
        Assert.Contains("question: Do you wanna MORE GOLD? / Shut Up and Watch AD!", Screen());
        Assert.False(panel.iconImage.gameObject.activeSelf);
        panel.yesButton.onClick.Invoke();
        Assert.Contains("displayText: TestYesFunction!!!!", Screen());
        Assert.False(panel.modalPanelObject.activeSelf);

        // TextYNCIMG shows the icon that TextYNC hid, and its cancel button reports the cancel
        // message.
        Run("call TestModalWindow TextYNCIMG");
        Assert.True(panel.iconImage.gameObject.activeSelf);
        panel.cancelButton.onClick.Invoke();
        Assert.Contains("displayText: TestCancelFunction!!!!", Screen());

        Run("call TestModalWindow TextMsg");
        // TextMsg hides the cancel button, and its other button reports the yes message.
        Assert.False(panel.cancelButton.gameObject.activeSelf);
        panel.noButton.onClick.Invoke();
        Assert.Contains("displayText: TestYesFunction!!!!", Screen());

        // PopMsg shows the given text; its yes reports "hi hi !!", and the message clears within
        // 2.5 seconds.
        Run("call TestModalWindow PopMsg false Closed for today");
        Assert.Contains("question: Closed for today", Screen());
        panel.yesButton.onClick.Invoke();
        Assert.Contains("displayText: hi hi !!", Screen());
        Run("wait 2.5");
        Assert.DoesNotContain("displayText:", Screen());
        NoExceptions();
    }
}
