/// <summary>
/// Two currencies with fixed backing values, Crystal 0 and Coin 1.
/// </summary>
public enum ItemsCurrency {
    Crystal = 0,
    Coin = 1
}
