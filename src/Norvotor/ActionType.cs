/*
 * Assigns integer codes to actions, the actionType value a DispatchCallback receives alongside its
 * object data. Game actions take codes from 100 upward, while framework actions sit between
 * MIN_FRAMEWORK_TYPE and MAX_FRAMEWORK_TYPE, so a code's numeric range tells which group it
 * belongs to.
 */
using System;

namespace Norvotor {
    /// <summary>
    /// These are plain int constants rather than an enum, so nothing stops two names from sharing a
    /// code; a new action must take a value no other name here uses.
    /// </summary>
    public static class ActionType {
        // ======          Game Action         ======
        public const int LEVEL_START = 100;
        public const int LEVEL_WIN = 101;
        public const int LEVEL_LOSE = 102;
        public const int ITEM_SELECT = 103;
        public const int ITEM_SELECT_CANCEL = 104;
        public const int MUSIC_SWITCH = 105;
        public const int SOUND_SWITCH = 106;
        public const int ITEM_BUY = 107;
        public const int COIN_CONVERT = 108;
        public const int CRYSTAL_RECHARGE = 109;
        public const int ITEM_USE = 110;
        /// <summary>
        /// Game codes jump from 110 to 114 here and from 114 to 124 below, so they are not
        /// contiguous and their count cannot be derived from the first and last values.
        /// </summary>
        public const int CHECKIN_FINISH = 114;
        public const int SET_DATA_FROM_CENTER = 124;
        public const int SET_ACCESS_TOKEN = 126;
        public const int SET_ACCESS_REFRESH_TOKEN = 127;
        public const int FINISH_GUIDE = 128;
        public const int GIFT_BUY = 130;
        public const int SET_LOCAL_PLAYER_INFO = 131;
        public const int SET_GIFTS_FROM_SERVER = 132;
        public const int SET_PLAYER_INFO_FROM_SERVER = 133;
        public const int SET_CRYSTAL_SHOP_FROM_SERVER = 134;
        public const int SET_FRIENDS_FROM_SERVER = 135;
        public const int SET_REJECT_FRIEND_FROM_SERVER = 136;
        public const int SET_APPROVE_FRIEND_FROM_SERVER = 137;
        public const int SET_REQUEST_ENERGY_FROM_SERVER = 138;
        public const int SET_ADD_FRIEND_FROM_SERVER = 139;
        public const int SET_RM_FRIEND_FROM_SERVER = 140;
        public const int SET_MAIL_FROM_SERVER = 141;
        public const int SET_OPEN_MAIL_FROM_SERVER = 142;
        public const int SET_CLAIM_MAIL_FROM_SERVER = 143;
        public const int SET_APPROVE_ENERGY_FROM_SERVER = 144;
        public const int SET_RM_MAIL_FROM_SERVER = 145;
        public const int SET_LEVEL_RANK_FROM_SERVER = 146;
        public const int SET_TIME_DIFF_FROM_SERVER = 147;
        public const int SET_CLIENT_VERSION = 148;
        /// <summary>
        /// These mixed-case names share the same int space as the upper-case ones and continue the
        /// numbering from 148 through 153.
        /// </summary>
        public const int Enter_Act = 149;
        public const int Complete_Act = 150;
        public const int Claim_Act_Daily_Bonus = 151;
        public const int Claim_Act_Week_Bonus = 152;
        public const int SET_PULL_ACT_DATA_FROM_SERVER = 153;

        // ======       Framework Action       ======
        public const int MIN_FRAMEWORK_TYPE = 0;
        /// <summary>
        /// The framework bounds run from 0 to 99 inclusive; any code above 99, such as LEVEL_START
        /// at 100, falls outside them and counts as a game action.
        /// </summary>
        public const int MAX_FRAMEWORK_TYPE = 99;

        public const int APP_DID_BOOT = 1;
        public const int APP_WILL_QUIT = 2;
        public const int SCENE_DID_LOAD = 3;
        public const int SCENE_WILL_CLOSE = 4;
        public const int ACTIVITY_WILL_MOUNT = 5;
        public const int ACTIVITY_DID_MOUNT = 6;
        public const int ACTIVITY_DID_SHOW = 7;
        /// <summary>
        /// Framework codes skip 8, going straight from ACTIVITY_DID_SHOW at 7 to ASSET_DID_LOAD at
        /// 9.
        /// </summary>
        public const int ASSET_DID_LOAD = 9;
        public const int ROUTE_PUSH = 10;
        public const int ROUTE_POP = 11;
        public const int ROUTE_TOP = 12;
        public const int ROUTE_LOAD_LEVEL = 13;
    }
}
