namespace Norvotor {
    /// <summary>
    /// 网络状态
    /// </summary>
    public enum NetworkState {
        /// <summary>
        /// 游客状态 （意味不初始化、服务器无效）
        /// </summary>
        Visitor,
        /// <summary>
        /// 离线状态 (连接不上网络)
        /// </summary>
        Offline,
        /// <summary>
        /// 在线状态
        /// </summary>
        Online,
    }
}
