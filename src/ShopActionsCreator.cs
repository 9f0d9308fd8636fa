using FullSerializer;
using Norvotor;

/// <summary>
/// Purchase and currency events are forwarded without checks, so the caller sets the payload shape.
/// </summary>
public static class ShopActionsCreator
{

    public static void ItemBuy(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.ItemBuy, props);
    }

    public static void CoinConvert(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.CoinConvert, props);
    }

    public static void CrystalRecharge(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.CrystalRecharge, props);
    }

    public static void GiftBuy(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.GiftBuy, props);
    }

}
