/*
 * Forwards shop requests to App.dispatcher: item purchase, coin conversion, crystal recharge and
 * gift purchase. Each is tagged with its own ActionType and carries the caller's props unchanged.
 */
using FullSerializer;
using Norvotor;

public static class ShopActionsCreator
{

    public static void ItemBuy(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.ITEM_BUY, props);
    }

    public static void CoinConvert(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.COIN_CONVERT, props);
    }

    public static void CrystalRecharge(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.CRYSTAL_RECHARGE, props);
    }

    public static void GiftBuy(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.GIFT_BUY, props);
    }

}
