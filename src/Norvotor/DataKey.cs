/*
 * String constants for the JSON field names that server payloads carry, so readers look up fields
 * through one shared spelling rather than scattered literals. Because they are const, their values
 * are compiled into every assembly that uses them, so changing one means rebuilding those callers
 * too.
 */
namespace Norvotor
{
    /// <summary>
    /// JSON field names read from server payloads; each constant holds its own name.
    /// </summary>
    public static class DataKey
    {
        /// <summary>
        /// The leading underscore is part of the field name in the payload and has to stay.
        /// </summary>
        public const string _delete = "_delete";
        public const string accessRefreshToken = "accessRefreshToken";
        public const string amount = "amount";
        public const string avatar = "avatar";
        public const string body = "body";
        public const string bonus = "bonus";
        public const string completedLevel = "completedLevel";
        public const string config = "config";
        public const string doneAt = "doneAt";
        public const string energyRequestDate = "energyRequestDate";
        public const string expireAt = "expireAt";
        public const string firstGain = "firstGain";
        public const string friend = "friend";
        public const string friends = "friends";
        /// <summary>
        /// A separate field from friends; a one-letter slip in any of these constants does not fail
        /// to compile, it just makes the lookup miss the field.
        /// </summary>
        public const string friendv = "friendv";
        public const string from = "from";
        public const string fromId = "fromId";
        public const string full = "full";
        public const string icon = "icon";
        public const string id = "id";
        public const string ids = "ids";
        public const string items = "items";
        public const string level = "level";
        public const string name = "name";
        public const string nickname = "nickname";
        public const string originPrice = "originPrice";
        public const string price = "price";
        public const string rank = "rank";
        public const string requestedAt = "requestedAt";
        public const string requests = "requests";
        public const string score = "score";
        public const string sentAt = "sentAt";
        public const string stars = "stars";
        public const string subject = "subject";
        public const string suggestions = "suggestions";
        public const string totalAmount = "totalAmount";
        public const string v = "v";
    }
}
