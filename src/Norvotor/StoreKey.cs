namespace Norvotor
{
    /// <summary>
    /// Keys of App.stores that AppBoot registers the config stores under.
    /// </summary>
    public static class StoreKey
    {
        public const string ConfigConstant = "config/constant";
        public const string ConfigLevels = "config/levels";
    }
}
