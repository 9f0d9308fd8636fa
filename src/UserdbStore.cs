/*
 * Keeps the player's save record as a flat map of string keys to fsData values, and mirrors it in
 * a PlayerInfoConfig object that game actions edit. Per-id values use dotted keys such as item.N,
 * crystal.N, guide.N, unlock.N, itemsSelect.N and level.N.stars, level.N.score and
 * level.N.completedAt. Every write takes the same path: Chain stages a key in _changes, Apply
 * passes the batch to Trigger and copies it into _pending, and Flush copies _pending into data and
 * calls Save. Flush runs on the next update and again at the end of each handled action. The
 * indexer reads _pending before data, so staged values can be read before they are flushed.
 * OnEnergy recomputes energy from elapsed time, and an EnergyRestoreStore both receives the
 * current energy and reports restored energy back.
 */
using System.Collections.Generic;
using FullSerializer;
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using Norvotor;

/// <summary>
/// playerInfo and the saved map are two copies of the same state. Every edit to playerInfo in this
/// class is paired with a Chain of the matching key, which keeps the copies in step.
/// </summary>
public class UserdbStore : PersistentDataStore<Dictionary<string, fsData>> {
    /// <summary>
    /// Lookup table for ComputeEnergy, indexed by its clamped arguments 0 to 3. The entries rise,
    /// so a higher index minus a lower one is positive.
    /// </summary>
    private readonly static int[] _claimEnergyTime = new int[]{0,3,4,5}; // 合法的领取体力间隔时间, 小于等于0为可领取
    /// <summary>
    /// Holds values that were applied but not yet flushed. The indexer checks here first, so a read
    /// after Apply sees the new value while data still holds the old one. Only Flush empties it.
    /// </summary>
    private readonly Dictionary<string, fsData> _pending = new Dictionary<string, fsData> ();
    /// <summary>
    /// The batch being built by Chain or by the indexer setter. Readers and Trigger see nothing in
    /// it until ApplyChanges runs, and ApplyChanges also empties it.
    /// </summary>
    private Dictionary<string, fsData> _changes = new Dictionary<string, fsData> ();
    /// <summary>
    /// True while a deferred Flush is queued through App.OnNextUpdate, so several Apply calls in
    /// one update queue only one. Flush resets it whether or not anything was pending.
    /// </summary>
    private bool _scheduled = false;

    /// <summary>
    /// These four limits are copied from the constant config once, in the constructor. Later edits
    /// to that config are not seen here.
    /// </summary>
    public int ENTER_ENERGY;
    public int MAX_ENERGY;
    public int ENERGY_RESTORE_SECONDS;
    public int MAX_CLAIM_ENERGY_COUNT;
    /// <summary>
    /// Created in the constructor with a reference to this store. Energy goes to it through
    /// SetRestoreEnergy and comes back through its DidChange event into OnEnergyRestoredAt.
    /// </summary>
    public readonly EnergyRestoreStore _energyRestoreStore;
    /// <summary>
    /// In-memory mirror of the saved keys. It stays null until InitPlayerData builds it, and every
    /// InitPlayerData call replaces it with a new object, including the call from Clear.
    /// </summary>
    public PlayerInfoConfig playerInfo = null;

    /// <summary>
    /// The order matters. The energy constants and the restore store must exist before
    /// InitPlayerData, because OnEnergy divides by ENERGY_RESTORE_SECONDS and ends in
    /// SetRestoreEnergy. Register comes last, so HandleAction is never registered while playerInfo
    /// is still null.
    /// </summary>
    public UserdbStore (Dispatcher d) : base (d, "userdb") {
        Load();

        // When Load leaves data null, an empty map is used instead. InitPlayerData then writes the
        // default of every key.
        if (this.data == null)
        {
            this.data = new Dictionary<string, fsData>();
        }

        // The config store is looked up by name and cast with as, so it must be registered before
        // this store is built. Otherwise configs is null and the next line throws.
        var configs = App.stores["config/constant"] as ConstantConfigStore;
        this.ENTER_ENERGY = configs.data.ENTER_ENERGY;
        this.MAX_ENERGY = configs.data.MAX_ENERGY;
        this.ENERGY_RESTORE_SECONDS = configs.data.ENERGY_RESTORE_SECONDS;
        this.MAX_CLAIM_ENERGY_COUNT = configs.data.MAX_CLAIM_ENERGY_COUNT;
        this._energyRestoreStore = new EnergyRestoreStore(d, this);
        this._energyRestoreStore.DidChange += OnEnergyRestoredAt;

        this.InitPlayerData();
        // This runs even when InitPlayerData loaded energy directly without OnEnergy, so the
        // restore store always starts from the loaded value.
        this.SetRestoreEnergy();

        Register (this.HandleAction);
    }

    /// <summary>
    /// A staged value in _pending wins over the saved one in data. A stored fsData null is mapped
    /// to a C# null, so a missing key and a key saved as null both read as null.
    /// </summary>
    public fsData this[string key] {
        get {
            fsData val;
            if (this._pending.TryGetValue (key, out val) ||
                data.TryGetValue (key, out val)) {
                return (val != null && val.IsNull) ? null : val;
            } else {
                return null;
            }
        }
        set {
            // Assigning stages the key in the shared _changes batch and applies it at once. Any
            // keys chained earlier and not yet applied go out in the same batch.
            this._changes [key] = value;
            this.ApplyChanges (this._changes);
        }
    }

    /// <summary>
    /// Copies staged values into data and calls Save only when something is pending, so a call with
    /// nothing staged does not save. _scheduled is cleared either way, so the next Apply queues a
    /// new deferred Flush.
    /// </summary>
    public void Flush () {
        if (this._pending.Count > 0) {
            foreach (var kv in this._pending) {
                data [kv.Key] = kv.Value;
            }
            this._pending.Clear ();

            this.Save ();
        }

        this._scheduled = false;
    }

    /// <summary>
    /// Stages one key without notifying anyone. Chaining the same key again replaces its earlier
    /// value in the batch. Returns this, so calls can be strung together before Apply.
    /// </summary>
    public UserdbStore Chain (string key, fsData val) {
        this._changes [key] = val;
        return this;
    }

    /// <summary>
    /// Sends the chained batch through ApplyChanges. With nothing chained it still queues a
    /// deferred Flush if none is queued.
    /// </summary>
    public void Apply () {
        this.ApplyChanges (this._changes);
    }

    /// <summary>
    /// With no chained keys, the caller's dictionary is applied as it is. Otherwise its entries are
    /// merged into _changes, overriding chained values for the same keys, and the merged batch is
    /// applied. For example, chained coin 5 plus a call with coin 7 and stars 2 applies coin 7 and
    /// stars 2.
    /// </summary>
    public void SetAndApply (Dictionary<string, fsData> changes) {
        var cs = changes;
        if (this._changes.Count > 0) {
            foreach (var kv in changes) {
                this._changes [kv.Key] = kv.Value;
            }
            cs = this._changes;
        }
        this.ApplyChanges (cs);
    }

    /// <summary>
    /// Trigger is called with the batch before the batch is copied into _pending. An empty batch
    /// triggers nothing, but a Flush is still queued when none is pending.
    /// </summary>
    private void ApplyChanges (Dictionary<string, fsData> changes) {
        if (changes.Count > 0) {
            this.Trigger (changes);
            foreach (var kv in changes) {
                this._pending [kv.Key] = kv.Value;
            }
            // When changes is _changes itself, the copy loop has finished before this clear. When
            // it is the caller's dictionary, _changes was already empty.
            this._changes.Clear ();
        }
        if (!this._scheduled) { // single schedule is enough
            App.OnNextUpdate (this.Flush);
            this._scheduled = true;
        }
    }

    /// <summary>
    /// Each case edits playerInfo, chains the matching keys and applies them. The Flush after the
    /// switch runs for every action type, including ones with no case, so staged values are saved
    /// before HandleAction returns.
    /// </summary>
    private void HandleAction (int t, object d) {
        switch (t) {
            // 启动游戏
            case ActionType.SET_CRYSTAL_SHOP_FROM_SERVER:
                // 初始化新增的道具
                bool counterAdded = false;
                // Both loops only add missing counters at zero and never change existing ones. The
                // first walks the crystal shop store's items; the second walks the items list in
                // the payload, so ids known to either source get a counter.
                var cs = App.stores["crystalShop"] as CrystalShopStore;
                foreach(int id in cs.data.items.Keys)
                {
                    if(!playerInfo.crystals.ContainsKey(id))
                    {
                        playerInfo.crystals[id] = 0;
                        this.Chain("crystal." + id, new fsData(playerInfo.crystals[id]));
                        counterAdded = true;
                    }
                }

                // The payload's items list is optional. Each entry in it must be a dictionary with
                // an integer id.
                var csData = (d as fsData).AsDictionary;
                if (csData.ContainsKey("items"))
                {
                    var items = csData["items"].AsList;
                    foreach (var item in items)
                    {
                        var id = (int)item.AsDictionary["id"].AsInt64;
                        if (!playerInfo.crystals.ContainsKey(id))
                        {
                            playerInfo.crystals[id] = 0;
                            this.Chain("crystal." + id, new fsData(playerInfo.crystals[id]));
                            counterAdded = true;
                        }
                    }
                }

                // Apply runs only when a counter was added; otherwise this case stages nothing.
                if (counterAdded)
                {
                    this.Apply();
                }
                break;

            // 开始关卡
            case ActionType.LEVEL_START:
                DevHelpers.Invariant(playerInfo.energy >= ENTER_ENERGY, "PlayerInfoStore.HandleAction(LEVEL_START): energy must >= " + ENTER_ENERGY);

                // Entry cost goes through OnEnergy, so any restore time that has already elapsed
                // is credited in the same step. With energy 4, an entry cost of 1 and two full
                // restore periods elapsed, the result is 3 + 2 = 5, capped at MAX_ENERGY. Time spent
                // at full energy restores nothing: from full, the next point is one interval away.
                if (playerInfo.energy >= MAX_ENERGY)
                {
                    playerInfo.energyRestoredAt = GetEffectiveTime() + ENERGY_RESTORE_SECONDS;
                }
                var dec = playerInfo.energy - ENTER_ENERGY;
                OnEnergy(dec);

                // Each selected level item is used up by one. This case leaves itemsSelect set.
                // itemsSelect must hold every key in LevelInfoModalView.itemKeys, because it is
                // indexed without a check.
                foreach (var levelItemId in LevelInfoModalView.itemKeys)
                {
                    if (playerInfo.itemsSelect[levelItemId])
                    {
                        playerInfo.items[levelItemId] -= 1;
                        this.Chain("item." + levelItemId, new fsData(playerInfo.items[levelItemId]));
                    }
                }

                this.Apply();
                break;

            // 完成关卡
            case ActionType.LEVEL_WIN:
                // A win for a level with no entry in playerInfo.levels changes nothing, not even
                // coin or energy. InitPlayerData creates an entry for every configured level.
                var statsData = (d as fsData).AsDictionary;
                int level = (int)statsData["level"].AsInt64;

                if (playerInfo.levels.ContainsKey(level))
                {
                    // completedLevel only moves up, so replaying an earlier level leaves it
                    // unchanged.
                    if (level > playerInfo.completedLevel)
                    {
                        playerInfo.completedLevel = level;
                        this.Chain("completedLevel", new fsData(playerInfo.completedLevel));
                    }
                    
                    if (statsData.ContainsKey("stars")) {
                        int stars = (int)statsData["stars"].AsInt64;
                        // Stars only rise. A stored 1 and a new 3 give incrStars 2: the level is
                        // set to 3 and the total rises by 2. A new 2 against a stored 3 changes
                        // nothing.
                        var incrStars =  stars - playerInfo.levels[level].stars;
                        
                        // This check runs before the stars are raised below. While the stored
                        // stars are still 0, each win that reports stars stamps completedAt with
                        // the time from GetEffectiveTime.
                        if (playerInfo.levels[level].stars == 0)
                        {
                            long now = GetEffectiveTime();
                            playerInfo.levels[level].completedAt = now;
                            this.Chain("level." + level + ".completedAt", new fsData(now));
                        }

                        if (incrStars > 0)
                        {
                            playerInfo.levels[level].stars = stars;
                            playerInfo.stars += incrStars;
                            this.Chain("level." + level + ".stars", new fsData(stars));
                            this.Chain("stars", new fsData(playerInfo.stars));
                        }
                    }

                    if (statsData.ContainsKey("score"))
                    {
                        int score = (int)statsData["score"].AsInt64;
                        // The level keeps its best score, not its latest.
                        if (score > playerInfo.levels[level].score)
                        {
                            playerInfo.levels[level].score = score;
                            this.Chain("level." + level + ".score", new fsData(score));
                        }
                    }

                    if (statsData.ContainsKey("coin"))
                    {
                        playerInfo.coin += (int)statsData["coin"].AsInt64;
                        this.Chain("coin", new fsData(playerInfo.coin));
                    }

                    // The payload's timestamp is stored before energy is handled, so OnEnergy
                    // measures elapsed time from the new value.
                    if (statsData.ContainsKey("energyRestoredAt"))
                    {
                        var restoredAt = (int)statsData["energyRestoredAt"].AsInt64;
                        playerInfo.energyRestoredAt = restoredAt;
                        this.Chain("energyRestoredAt", new fsData(restoredAt));
                    }

                    if (statsData.ContainsKey("energy"))
                    {
                        // The payload energy is a gain added to the current energy. OnEnergy then
                        // adds any whole restore periods that have passed.
                        var claimEnergy = playerInfo.energy + (int)statsData["energy"].AsInt64;
                        OnEnergy(claimEnergy);
                    }

                    this.Apply();
                }
                break;
            
            // 选道具
            case ActionType.ITEM_SELECT:
                // The payload is the bare integer item id.
                var selectedId = (int)((d as fsData).AsInt64);
                playerInfo.itemsSelect[selectedId] = true;
                this.Chain("itemsSelect." + selectedId, new fsData(playerInfo.itemsSelect[selectedId]));
                this.Apply();
                break;

            // 取消道具选择
            case ActionType.ITEM_SELECT_CANCEL:
                var unSelectedId = (int)((d as fsData).AsInt64);
                // Only a selected item is written, so cancelling an unselected one stages nothing.
                if (playerInfo.itemsSelect[unSelectedId])
                {
                    playerInfo.itemsSelect[unSelectedId] = false;
                    this.Chain("itemsSelect." + unSelectedId, new fsData(playerInfo.itemsSelect[unSelectedId]));
                    this.Apply();
                }
                break;

            // 购买道具
            case ActionType.ITEM_BUY:
                var buyData = (d as fsData).AsDictionary;
                var itemId = (int)(buyData["id"].AsInt64);
                var price = (int)(buyData["price"].AsInt64);
                var amount = (int)(buyData["amount"].AsInt64);
                // The cost is price times amount: price 20 and amount 3 cost 60.
                var total = price * amount;

                // The currency string picks the balance that pays: "Coin" charges coin and
                // "Crystal" charges crystal.
                if(buyData["currency"].AsString == "Coin"){
                    DevHelpers.Invariant (playerInfo.coin >= total, "PlayerInfoStore.HandleAction(ITEM_BUY): Coin must > price * amount");
                    playerInfo.coin -= total;
                    this.Chain("coin", new fsData(playerInfo.coin));
                }else if(buyData["currency"].AsString == "Crystal"){
                    DevHelpers.Invariant (playerInfo.crystal >= total, "PlayerInfoStore.HandleAction(ITEM_BUY): Crystal must > price * amount");
                    playerInfo.crystal -= total;
                    this.Chain("crystal", new fsData(playerInfo.crystal));
                }
                
                // items is read before it is written here, so itemId must already be present.
                // InitPlayerData adds every configured item.
                playerInfo.items[itemId] += amount;
                this.Chain("item." + itemId, new fsData(playerInfo.items[itemId]));
                this.Apply();
                break;

            // 金币兑换
            case ActionType.COIN_CONVERT:
                // Crystal pays the price, and coin gains amount plus bonus. Price 10, amount 1000
                // and bonus 100 leave crystal 10 lower and coin 1100 higher.
                var convertData = (d as fsData).AsDictionary;
                var convertPrice = (int)(convertData["price"].AsInt64);
                var convertCoin = (int)(convertData["amount"].AsInt64);
                var convertBonus = (int)(convertData["bonus"].AsInt64);
                DevHelpers.Invariant (playerInfo.crystal >= convertPrice, "PlayerInfoStore.HandleAction(COIN_CONVERT): Crystal must >= price");
                playerInfo.crystal -= convertPrice;
                playerInfo.coin += convertCoin + convertBonus;

                this.Chain("crystal", new fsData(playerInfo.crystal));
                this.Chain("coin", new fsData(playerInfo.coin));
                this.Apply();
                break;

            // 水晶购买
            case ActionType.CRYSTAL_RECHARGE:
                var pcBuyData = (d as fsData).AsDictionary;
                var pcItemId = (int)(pcBuyData["id"].AsInt64);
                var pcFirstGain = (int)(pcBuyData["firstGain"].AsInt64);
                var pcAmount = (int)(pcBuyData["amount"].AsInt64);
                var pcBonus = (int)(pcBuyData["bonus"].AsInt64);

                // Amount, bonus and firstGain are added as sent: 60, 6 and 60 add 126 crystal.
                playerInfo.crystal += pcAmount + pcBonus + pcFirstGain;

                // The counter for pack pcItemId is read before the increment, so it must exist.
                // SET_CRYSTAL_SHOP_FROM_SERVER creates these counters.
                playerInfo.crystals[pcItemId] ++;
                this.Chain("crystal", new fsData(playerInfo.crystal));
                this.Chain("crystal." + pcItemId, new fsData(playerInfo.crystals[pcItemId]));
                this.Apply();
                break;
            
            // 使用道具
            case ActionType.ITEM_USE:
                // The payload is the bare integer item id.
                var itemsUseData = (d as fsData).AsInt64;
                var useItemId = (int)itemsUseData;

                DevHelpers.Invariant(playerInfo.items[useItemId] >= 1, "PlayerInfoStore.HandleAction(ITEM_USE): item." + useItemId + " must >= 1");
                playerInfo.items[useItemId]--;
                this.Chain("item." + useItemId, new fsData(playerInfo.items[useItemId]));

                // The three energy items add 1, 5 and 30 through OnEnergy. A sum at or above
                // MAX_ENERGY is stored unchanged, so energy can go past the cap. Below the cap,
                // elapsed restore periods are added and the total is clamped.
                if (useItemId == ItemTypeConstants.AddOneEnergy)
                {
                    OnEnergy(playerInfo.energy + 1);
                }
                else if (useItemId == ItemTypeConstants.AddFiveEnergy)
                {
                    OnEnergy(playerInfo.energy + 5);
                }
                else if (useItemId == ItemTypeConstants.AddInfinityEnergy)
                {
                    OnEnergy(playerInfo.energy + 30);
                }

                // A used item is also deselected, so the next LEVEL_START does not consume it
                // again.
                if (playerInfo.itemsSelect[useItemId])
                {
                    playerInfo.itemsSelect[useItemId] = false;
                    this.Chain("itemsSelect." + useItemId, new fsData(playerInfo.itemsSelect[useItemId]));
                }
                
                this.Apply();

                // The usage report to TDGAItem.OnUse runs after Apply. It uses the configured item
                // name and a count of 1, so the item config must hold useItemId.
                var configs = App.stores["config/items"] as ItemsConfigStore;
                var itemName = configs.data[useItemId].name;
                TDGAItem.OnUse("使用道具:" + itemName, 1);
                break;

            // 下一步引导
            case ActionType.FINISH_GUIDE:
                // Records the latest step for the guide level, overwriting any earlier step rather
                // than keeping the highest one.
                var guideData = (d as fsData).AsDictionary;

                int guideLevel = (int)guideData["level"].AsInt64;
                int guideStep = (int)guideData["step"].AsInt64;

                playerInfo.finishGuide[guideLevel] = guideStep;
                this.Chain("guide." + guideLevel, new fsData(guideStep));
                // When itemId is present, amount must be present too. The item is granted and
                // unlocked in the same batch as the guide step.
                if(guideData.ContainsKey("itemId"))
                {
                    int guideItemId = (int)guideData["itemId"].AsInt64;
                    int guideAmount = (int)guideData["amount"].AsInt64;
                    playerInfo.items[guideItemId] += guideAmount;
                    playerInfo.unlock[guideItemId] = true;
                    Chain("item." + guideItemId, new fsData(playerInfo.items[guideItemId]));
                    Chain("unlock." + guideItemId, new fsData(true));
                }
                this.Apply();
                break;

            // 礼包购买
            case ActionType.GIFT_BUY:
                var giftData = (d as fsData).AsDictionary;
                // Price is always read and charged, before anything is granted. Coin is optional.
                int giftPrice = (int)giftData["price"].AsInt64;
                
                DevHelpers.Invariant (playerInfo.crystal >= giftPrice, "PlayerInfoStore.HandleAction(GIFT_BUY): Crystal must >= price");
                playerInfo.crystal -= giftPrice;
                this.Chain("crystal", new fsData(playerInfo.crystal));

                if (giftData.ContainsKey("coin"))
                {
                    playerInfo.coin += (int)giftData["coin"].AsInt64;
                    this.Chain("coin", new fsData(playerInfo.coin));
                }

                // counts is required. It multiplies every count in the items list.
                int counts = (int)giftData["counts"].AsInt64;
                var giftItems = giftData["items"].AsList;
                // items is a flat list of id, count pairs. With items 3, 2, 7, 1 and counts 5,
                // item 3 gains 10 and item 7 gains 5. An odd-length list throws at i + 1 on its
                // last pass.
                for (int i = 0; i < giftItems.Count; i += 2)
                {
                    int giftItemId = (int)giftItems[i].AsInt64;
                    int giftItemCount = (int)giftItems[i + 1].AsInt64 * counts;

                    playerInfo.items[giftItemId] += giftItemCount;

                    this.Chain("item." + giftItemId, new fsData(playerInfo.items[giftItemId]));
                }
                this.Apply();
                break;

            // 登录
            case ActionType.SET_DATA_FROM_CENTER:
                // Only keys present in the payload are copied; absent ones keep their current
                // values.
                var loginData = (d as fsData).AsDictionary;

                if (loginData.ContainsKey("id"))
                {
                    this.playerInfo.id = loginData["id"].AsInt64;
                    this.Chain("id", new fsData(this.playerInfo.id));
                }

                if (loginData.ContainsKey("username"))
                {
                    this.playerInfo.username = loginData["username"].AsString;
                    this.Chain("username", new fsData(this.playerInfo.username));
                }

                if (loginData.ContainsKey("nickname"))
                {
                    this.playerInfo.nickname = loginData["nickname"].AsString;
                    this.Chain("nickname", new fsData(this.playerInfo.nickname));
                }

                // This runs after id and nickname are copied. An empty incoming nickname therefore
                // becomes the 玩家# form with the new id, and a User# prefix is rewritten.
                this.ResetNickname();

                if (loginData.ContainsKey("provider"))
                {
                    this.playerInfo.provider = loginData["provider"].AsString;
                    this.Chain("provider", new fsData(this.playerInfo.provider));
                }

                this.Apply();
                break;

            // 签到
            case ActionType.CHECKIN_FINISH:
                var checkinData = (d as fsData).AsDictionary;

                // When the crystal flag is set, the check-in costs 10 crystals, charged before
                // anything is recorded or granted.
                if (checkinData["crystal"].AsBool)
                {
                    DevHelpers.Invariant(playerInfo.crystal >= 10, "PlayerInfoStore.HandleAction(CHECKIN_FINISH): Crystal must >= 10");
                    playerInfo.crystal -= 10;
                    Chain("crystal", new fsData(playerInfo.crystal));
                }

                if (checkinData.ContainsKey("checkinDate"))
                {
                    this.playerInfo.checkinDate = (int)checkinData["checkinDate"].AsInt64;
                    this.Chain("checkinDate", new fsData(this.playerInfo.checkinDate));
                }

                if (checkinData.ContainsKey("checkinCount"))
                {
                    this.playerInfo.checkinCount = (int)checkinData["checkinCount"].AsInt64;
                    this.Chain("checkinCount", new fsData(this.playerInfo.checkinCount));
                }

                // The same id, count pair layout as GIFT_BUY, with no multiplier. The payload must
                // hold crystal and items, while checkinDate and checkinCount are optional.
                var checkinItems = checkinData["items"].AsList;

                for (int i = 0; i < checkinItems.Count; i += 2)
                {
                    int checkinItemId = (int)checkinItems[i].AsInt64;
                    int checkinItemCount = (int)checkinItems[i + 1].AsInt64;

                    playerInfo.items[checkinItemId] += checkinItemCount;

                    this.Chain("item." + checkinItemId, new fsData(playerInfo.items[checkinItemId]));
                }

                this.Apply();
                break;

            // 同步主用户数据
            case ActionType.SET_LOCAL_PLAYER_INFO:
                var playerData = (d as fsData).AsDictionary;
                // SetPlayerData takes an fsData, so the dictionary is wrapped again.
                SetPlayerData(new fsData(playerData));

                this.Apply();
                break;

            // 一起玩
            case ActionType.SET_PLAYER_INFO_FROM_SERVER:
                var dualPlayData = (d as fsData).AsDictionary;

                // v is stored on its own. The dictionary under key c is merged by the same
                // SetPlayerData rules as SET_LOCAL_PLAYER_INFO.
                if (dualPlayData.ContainsKey("v")) {
                    var v = dualPlayData["v"].AsInt64;
                    this.playerInfo.v = v;
                    this.Chain("v", new fsData(this.playerInfo.v));
                }

                if (dualPlayData.ContainsKey("c"))
                {
                    var profileData = dualPlayData["c"].AsDictionary;
                    SetPlayerData(new fsData(profileData));
                }

                this.Apply();
                break;

            // 同步服务器时间
            case ActionType.SET_TIME_DIFF_FROM_SERVER:
                var timeData = (d as fsData).AsDictionary;

                if (timeData.ContainsKey("time"))
                {
                    // td is the server time minus the local TimeHelpers.Now. A server 1000100 and
                    // a local 1000000 give 100, which GetEffectiveTime adds back to every later
                    // reading. A payload without time leaves td unchanged.
                    this.playerInfo.td = timeData["time"].AsInt64 - (long)TimeHelpers.Now();
                    this.Chain("td", new fsData(this.playerInfo.td));
                }

                this.Apply();
                break;

            // 领取体力
            case ActionType.Enter_Act:
                // UpdateActivityLevel runs first, so on a new day actCount is reset to 0 before
                // this entry makes it 1.
                UpdateActivityLevel();

                playerInfo.actCount = playerInfo.actCount + 1;
                Chain("actCount", new fsData(playerInfo.actCount));
                this.Apply();
                break;

            case ActionType.Complete_Act:
                var scoreData = (d as fsData).AsDictionary;
                var actLevelScore = (int)scoreData["score"].AsInt64;

                // actBest keeps the single best result. actScore of -1 means no score since the
                // last weekly reset: -1 then 50 gives 50, and a further 30 gives 80.
                playerInfo.actBest = Mathf.Max(playerInfo.actBest, actLevelScore);

                if(playerInfo.actScore == -1)
                {
                    playerInfo.actScore = actLevelScore;
                }
                else
                {
                    playerInfo.actScore += actLevelScore;
                }

                Chain("actBest", new fsData(playerInfo.actBest));
                Chain("actScore", new fsData(playerInfo.actScore));

                this.Apply();
                break;
                
            case ActionType.Claim_Act_Daily_Bonus:
                // These two counters only rise here. UpdateActivityLevel resets actClaimed on each
                // new day and actBonus on each new week.
                playerInfo.actClaimed ++;

                Chain("actClaimed", new fsData(playerInfo.actClaimed));
                this.Apply();
                break;

            case ActionType.Claim_Act_Week_Bonus:

                playerInfo.actBonus ++;
                Chain("actBonus", new fsData(playerInfo.actBonus));
                this.Apply();
                break;
            default:
                break;
        }

        // Writes whatever the case staged right away, instead of waiting for the deferred Flush
        // queued by Apply.
        this.Flush ();
    }

    /// <summary>
    /// Merges an incoming profile. Only keys present overwrite playerInfo, and each written value
    /// is chained under the same key so the save record follows. energyRestoredAt is read before
    /// energy, so OnEnergy credits time from the incoming timestamp.
    /// </summary>
    private void SetPlayerData(fsData playerData)
    {
        var d = playerData.AsDictionary;
        if (d.ContainsKey("createdAt"))
        {
            this.playerInfo.createdAt = d["createdAt"].AsInt64;
            this.Chain("createdAt", new fsData(this.playerInfo.createdAt));
        }

        if (d.ContainsKey("id"))
        {
            playerInfo.id = d["id"].AsInt64;
            this.Chain("id", new fsData(this.playerInfo.id));
        }

        if (d.ContainsKey("avatar"))
        {
            playerInfo.avatar = d["avatar"].AsString;
            this.Chain("avatar", new fsData(this.playerInfo.avatar));
        }

        if (d.ContainsKey("survey"))
        {
            playerInfo.survey = d["survey"].AsBool;
            this.Chain("survey", new fsData(this.playerInfo.survey));
        }

        if (d.ContainsKey("provider"))
        {
            playerInfo.provider = d["provider"].AsString;
            this.Chain("provider", new fsData(this.playerInfo.provider));
        }

        if (d.ContainsKey("bindedAt"))
        {
            playerInfo.bindedAt = d["bindedAt"].AsInt64;
            this.Chain("bindedAt", new fsData(this.playerInfo.bindedAt));
        }

        if (d.ContainsKey("username"))
        {
            playerInfo.username = d["username"].AsString;
            this.Chain("username", new fsData(this.playerInfo.username));
        }

        if (d.ContainsKey("nickname"))
        {
            playerInfo.nickname = d["nickname"].AsString;
            this.Chain("nickname", new fsData(this.playerInfo.nickname));
        }

        // This runs after id and nickname, so a generated nickname uses the incoming id.
        this.ResetNickname();

        if (d.ContainsKey("tz"))
        {
            playerInfo.tz = (int)d["tz"].AsInt64;
            this.Chain("tz", new fsData(this.playerInfo.tz));
        }

        if (d.ContainsKey("crystal"))
        {
            playerInfo.crystal = (int)d["crystal"].AsInt64;
            Chain("crystal", new fsData(playerInfo.crystal));
        }

        if (d.ContainsKey("coin"))
        {
            playerInfo.coin = (int)d["coin"].AsInt64;
            Chain("coin", new fsData(playerInfo.coin));
        }

        if (d.ContainsKey("energyRestoredAt"))
        {
            playerInfo.energyRestoredAt = d["energyRestoredAt"].AsInt64;
            this.Chain("energyRestoredAt", new fsData(this.playerInfo.energyRestoredAt));
        }

        if (d.ContainsKey("energy"))
        {
            int energy = (int)d["energy"].AsInt64;
            // Incoming energy goes through OnEnergy, which adds the whole restore periods that
            // have passed since energyRestoredAt.
            OnEnergy(energy);
        }

        if (d.ContainsKey("stars"))
        {
            this.playerInfo.stars = (int)d["stars"].AsInt64;
            this.Chain("stars", new fsData(this.playerInfo.stars));
        }

        if (d.ContainsKey("completedLevel"))
        {
            this.playerInfo.completedLevel = (int)d["completedLevel"].AsInt64;
            this.Chain("completedLevel", new fsData(this.playerInfo.completedLevel));
        }

        if (d.ContainsKey("checkinDate"))
        {
            this.playerInfo.checkinDate = (int)d["checkinDate"].AsInt64;
            this.Chain("checkinDate", new fsData(this.playerInfo.checkinDate));
        }

        if (d.ContainsKey("checkinCount"))
        {
            this.playerInfo.checkinCount = (int)d["checkinCount"].AsInt64;
            this.Chain("checkinCount", new fsData(this.playerInfo.checkinCount));
        }

        if (d.ContainsKey("claimEnergyDate"))
        {
            this.playerInfo.claimEnergyDate = (int)d["claimEnergyDate"].AsInt64;
            this.Chain("claimEnergyDate", new fsData(this.playerInfo.claimEnergyDate));
        }

        if (d.ContainsKey("claimEnergyCount"))
        {
            this.playerInfo.claimEnergyCount = (int)d["claimEnergyCount"].AsInt64;
            this.Chain("claimEnergyCount", new fsData(this.playerInfo.claimEnergyCount));
        }

        if (d.ContainsKey("actDate"))
        {
            this.playerInfo.actDate = (int)d["actDate"].AsInt64;
            this.Chain("actDate", new fsData(this.playerInfo.actDate));
        }

        if (d.ContainsKey("actCount"))
        {
            this.playerInfo.actCount = (int)d["actCount"].AsInt64;
            this.Chain("actCount", new fsData(this.playerInfo.actCount));
        }

        if (d.ContainsKey("actClaimed"))
        {
            this.playerInfo.actClaimed = (int)d["actClaimed"].AsInt64;
            this.Chain("actClaimed", new fsData(this.playerInfo.actClaimed));
        }

        if (d.ContainsKey("actBest"))
        {
            this.playerInfo.actBest = (int)d["actBest"].AsInt64;
            this.Chain("actBest", new fsData(this.playerInfo.actBest));
        }

        if (d.ContainsKey("actScore"))
        {
            this.playerInfo.actScore = (int)d["actScore"].AsInt64;
            this.Chain("actScore", new fsData(this.playerInfo.actScore));
        }

        if (d.ContainsKey("actBonus"))
        {
            this.playerInfo.actBonus= (int)d["actBonus"].AsInt64;
            this.Chain("actBonus", new fsData(this.playerInfo.actBonus));
        }

        // Per-id keys are matched by unanchored, case-insensitive patterns in a fixed order, and
        // the first match wins: crystal.12 sets crystals[12]. Keys that match none, such as
        // itemsSelect.N, are skipped. Each value is chained again under its original key.
        foreach (var entry in d)
        {
            var key = entry.Key;

            var crystalMatch = Regex.Match(key, @"crystal\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(crystalMatch.Groups[1].Value))
            {
                var id = int.Parse(crystalMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.crystals[id] = val;
                this.Chain(key, new fsData(playerInfo.crystals[id]));

                continue;
            }

            var guideMatch = Regex.Match(key, @"guide\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(guideMatch.Groups[1].Value))
            {
                var id = int.Parse(guideMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.finishGuide[id] = val;
                this.Chain(key, new fsData(playerInfo.finishGuide[id]));

                continue;
            }

            var unlockMatch = Regex.Match(key, @"unlock\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(unlockMatch.Groups[1].Value))
            {
                var id = int.Parse(unlockMatch.Groups[1].Value);
                var val = entry.Value.AsBool;
                playerInfo.unlock[id] = val;
                this.Chain(key, new fsData(playerInfo.unlock[id]));

                continue;
            }

            var itemMatch = Regex.Match(key, @"item\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(itemMatch.Groups[1].Value))
            {
                var id = int.Parse(itemMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.items[id] = val;
                this.Chain(key, new fsData(playerInfo.items[id]));

                continue;
            }

            // Unlike InitPlayerData, the level patterns here index playerInfo.levels without
            // creating an entry. The level must already exist, as it does for every configured
            // level.
            var levelStarsMatch = Regex.Match(key, @"level\.(\d+)\.stars", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(levelStarsMatch.Groups[1].Value))
            {
                var id = int.Parse(levelStarsMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.levels[id].stars = val;
                this.Chain(key, new fsData(playerInfo.levels[id].stars));

                continue;
            }

            var levelScoreMatch = Regex.Match(key, @"level\.(\d+)\.score", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(levelScoreMatch.Groups[1].Value))
            {
                var id = int.Parse(levelScoreMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.levels[id].score = val;
                this.Chain(key, new fsData(playerInfo.levels[id].score));

                continue;
            }

            var levelAtMatch = Regex.Match(key, @"level\.(\d+)\.completedAt", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(levelAtMatch.Groups[1].Value))
            {
                var id = int.Parse(levelAtMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.levels[id].completedAt = val;
                this.Chain(key, new fsData(playerInfo.levels[id].completedAt));

                continue;
            }
        }

    }

    /// <summary>
    /// Rebuilds playerInfo from data. Each present key is loaded. Most missing keys get a default
    /// that is also chained, so the saved record gains the key. The Apply and Flush at the end save
    /// those defaults right away, before any action is handled.
    /// </summary>
    private void InitPlayerData()
    {
        // create playerInfo
        playerInfo = new PlayerInfoConfig();

        if (data.ContainsKey("v"))
        {
            playerInfo.v = data["v"].AsInt64;
        }
        else
        {
            playerInfo.v = -1;
            this.Chain("v", new fsData(this.playerInfo.v));
        }

        if (data.ContainsKey("guid"))
        {
            playerInfo.guid = data["guid"].AsString;
        }
        else
        {
            // A missing guid gets a new random GUID. It is saved, so later loads reuse the same
            // value.
            playerInfo.guid = Guid.NewGuid().ToString();
            this.Chain("guid", new fsData(this.playerInfo.guid));
        }

        if (data.ContainsKey("avatar"))
        {
            playerInfo.avatar = data["avatar"].AsString;
        }
        else
        {
            playerInfo.avatar = string.Empty;
            this.Chain("avatar", new fsData(this.playerInfo.avatar));
        }

        if (data.ContainsKey("td"))
        {
            playerInfo.td = data["td"].AsInt64;
        }
        else
        {
            // Missing numeric keys such as this one chain whatever PlayerInfoConfig starts with,
            // without setting a value here.
            this.Chain("td", new fsData(this.playerInfo.td));
        }

        if (data.ContainsKey("survey"))
        {
            playerInfo.survey = data["survey"].AsBool;
        }
        else
        {
            this.Chain("survey", new fsData(this.playerInfo.survey));
        }

        if (data.ContainsKey("createdAt"))
        {
            playerInfo.createdAt = data["createdAt"].AsInt64;
        }
        else
        {
            this.Chain("createdAt", new fsData(this.playerInfo.createdAt));
        }

        if (data.ContainsKey("id"))
        {
            playerInfo.id = data["id"].AsInt64;
        }
        else
        {
            this.Chain("id", new fsData(this.playerInfo.id));
        }

        if (data.ContainsKey("provider"))
        {
            playerInfo.provider = data["provider"].AsString;
        }
        else
        {
            playerInfo.provider = string.Empty;
            this.Chain("provider", new fsData(this.playerInfo.provider));
        }

        if (data.ContainsKey("bindedAt"))
        {
            playerInfo.bindedAt = data["bindedAt"].AsInt64;
        }
        else
        {
            this.Chain("bindedAt", new fsData(this.playerInfo.bindedAt));
        }

        if (data.ContainsKey("username"))
        {
            playerInfo.username = data["username"].AsString;
        }
        else
        {
            playerInfo.username = string.Empty;
            this.Chain("username", new fsData(this.playerInfo.username));
        }

        if (data.ContainsKey("nickname"))
        {
            playerInfo.nickname = data["nickname"].AsString;
        }
        else
        {
            // A missing nickname is left empty and not chained here. ResetNickname below builds
            // one from id and chains it.
            playerInfo.nickname = string.Empty;
        }

        this.ResetNickname();

        if (data.ContainsKey("tz"))
        {
            playerInfo.tz = (int)data["tz"].AsInt64;
        }
        else
        {
            // The default tz is 8 * 3600 = 28800 seconds, which GetLocalDateTime adds to the
            // effective time.
            playerInfo.tz = 8 * 3600;
            this.Chain("tz", new fsData(this.playerInfo.tz));
        }

        if (data.ContainsKey("crystal"))
        {
            playerInfo.crystal = (int)data["crystal"].AsInt64;
        }
        else
        {
            Chain("crystal", new fsData(playerInfo.crystal));
        }


        if (data.ContainsKey("coin"))
        {
            playerInfo.coin = (int)data["coin"].AsInt64;
        }
        else
        {
            Chain("coin", new fsData(playerInfo.coin));
        }

        if (data.ContainsKey("energyRestoredAt"))
        {
            playerInfo.energyRestoredAt = data["energyRestoredAt"].AsInt64;
        }
        else
        {
            this.Chain("energyRestoredAt", new fsData(this.playerInfo.energyRestoredAt));
        }

        if (data.ContainsKey("energy"))
        {
            // Stored energy is loaded as it is, with no restore credit. Only a missing value goes
            // through OnEnergy, which sets MAX_ENERGY and moves energyRestoredAt forward by any
            // whole periods that have passed.
            playerInfo.energy = (int)data["energy"].AsInt64;
        }
        else
        {
            OnEnergy(MAX_ENERGY);
        }

        if (data.ContainsKey("stars"))
        {
            playerInfo.stars = (int)data["stars"].AsInt64;
        }
        else
        {
            this.Chain("stars", new fsData(this.playerInfo.stars));
        }

        if (data.ContainsKey("completedLevel"))
        {
            playerInfo.completedLevel = (int)data["completedLevel"].AsInt64;
        }
        else
        {
            this.Chain("completedLevel", new fsData(this.playerInfo.completedLevel));
        }

        if (data.ContainsKey("checkinDate"))
        {
            playerInfo.checkinDate = (int)data["checkinDate"].AsInt64;
        }
        else
        {
            this.Chain("checkinDate", new fsData(this.playerInfo.checkinDate));
        }

        if (data.ContainsKey("checkinCount"))
        {
            playerInfo.checkinCount = (int)data["checkinCount"].AsInt64;
        }
        else
        {
            this.Chain("checkinCount", new fsData(this.playerInfo.checkinCount));
        }

        // claimEnergy
        if (data.ContainsKey("claimEnergyDate"))
        {
            playerInfo.claimEnergyDate = (int)data["claimEnergyDate"].AsInt64;
        }
        else
        {
            this.Chain("claimEnergyDate", new fsData(this.playerInfo.claimEnergyDate));
        }

        if (data.ContainsKey("claimEnergyCount"))
        {
            playerInfo.claimEnergyCount = (int)data["claimEnergyCount"].AsInt64;
        }
        else
        {
            this.Chain("claimEnergyCount", new fsData(this.playerInfo.claimEnergyCount));
        }

        // activity 
        if (data.ContainsKey("actDate"))
        {
            playerInfo.actDate = (int)data["actDate"].AsInt64;
        }
        else
        {
            this.Chain("actDate", new fsData(this.playerInfo.actDate));
        }

        if (data.ContainsKey("actCount"))
        {
            playerInfo.actCount = (int)data["actCount"].AsInt64;
        }
        else
        {
            this.Chain("actCount", new fsData(this.playerInfo.actCount));
        }

        if (data.ContainsKey("actClaimed"))
        {
            playerInfo.actClaimed = (int)data["actClaimed"].AsInt64;
        }
        else
        {
            this.Chain("actClaimed", new fsData(this.playerInfo.actClaimed));
        }

        if (data.ContainsKey("actBest"))
        {
            playerInfo.actBest = (int)data["actBest"].AsInt64;
        }
        else
        {
            this.Chain("actBest", new fsData(this.playerInfo.actBest));
        }

        if (data.ContainsKey("actScore"))
        {
            playerInfo.actScore = (int)data["actScore"].AsInt64;
        }
        else
        {
            // A missing actScore starts at -1, the same no-score value that Complete_Act and
            // UpdateActivityLevel use.
            playerInfo.actScore = -1;
            this.Chain("actScore", new fsData(this.playerInfo.actScore));
        }

        if (data.ContainsKey("actBonus"))
        {
            playerInfo.actBonus= (int)data["actBonus"].AsInt64;
        }
        else
        {
            this.Chain("actBonus", new fsData(this.playerInfo.actBonus));
        }


        // Uses the same key patterns as SetPlayerData, but values are only loaded, not chained,
        // because they already sit in data. Level entries are created on demand, since configured
        // levels are seeded only later. No pattern matches itemsSelect.N, so stored selections are
        // not loaded.
        foreach (var entry in data) 
        {
            var key = entry.Key;

            // crystal
            var crystalMatch = Regex.Match(key, @"crystal\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(crystalMatch.Groups[1].Value))
            {
                var id = int.Parse(crystalMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.crystals[id] = val;

                continue;
            }

            // guide
            var guideMatch = Regex.Match(key, @"guide\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(guideMatch.Groups[1].Value))
            {
                var id = int.Parse(guideMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.finishGuide[id] = val;

                continue;
            }

            var unlockMatch = Regex.Match(key, @"unlock\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(unlockMatch.Groups[1].Value))
            {
                var id = int.Parse(unlockMatch.Groups[1].Value);
                var val = entry.Value.AsBool;
                playerInfo.unlock[id] = val;

                continue;
            }

            // item
            var itemMatch = Regex.Match(key, @"item\.(\d+)", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(itemMatch.Groups[1].Value))
            {
                var id = int.Parse(itemMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                playerInfo.items[id] = val;

                continue;
            }

            // level
            var levelStarsMatch = Regex.Match(key, @"level\.(\d+)\.stars", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(levelStarsMatch.Groups[1].Value))
            {
                var id = int.Parse(levelStarsMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                if (!playerInfo.levels.ContainsKey(id))
                {
                    playerInfo.levels[id] = new LevelConfig();
                }
                playerInfo.levels[id].stars = val;

                continue;
            }

            var levelScoreMatch = Regex.Match(key, @"level\.(\d+)\.score", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(levelScoreMatch.Groups[1].Value))
            {
                var id = int.Parse(levelScoreMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                if (!playerInfo.levels.ContainsKey(id))
                {
                    playerInfo.levels[id] = new LevelConfig();
                }
                playerInfo.levels[id].score = val;

                continue;
            }

            var levelAtMatch = Regex.Match(key, @"level\.(\d+)\.completedAt", RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(levelAtMatch.Groups[1].Value))
            {
                var id = int.Parse(levelAtMatch.Groups[1].Value);
                var val = (int)entry.Value.AsInt64;
                if (!playerInfo.levels.ContainsKey(id))
                {
                    playerInfo.levels[id] = new LevelConfig();
                }
                playerInfo.levels[id].completedAt = val;

                continue;
            }
        }

        // check new added items if not exists
        var itemsConfig = App.stores["config/items"] as ItemsConfigStore;
        // Each configured item gets a count of 0, a false selection and a false unlock flag when
        // missing. Item actions can then index these maps without a check.
        foreach(int id in itemsConfig.data.Keys)
        {
            if(!playerInfo.items.ContainsKey(id))
            {
                playerInfo.items[id] = 0;
                this.Chain("item." + id, new fsData(playerInfo.items[id]));
            }

            if (!playerInfo.itemsSelect.ContainsKey(id))
            {
                playerInfo.itemsSelect[id] = false;
                this.Chain("itemsSelect." + id, new fsData(playerInfo.itemsSelect[id]));
            }

            if (!playerInfo.unlock.ContainsKey(id))
            {
                playerInfo.unlock[id] = false;
                this.Chain("unlock." + id, new fsData(playerInfo.unlock[id]));
            }
        }

        var levelConfig = App.stores["config/levels"] as LevelConfigStore;
        // check 剧情es
        foreach (int level in levelConfig.data.Keys)
        {
            if (!playerInfo.finishGuide.ContainsKey(level))
            {
                playerInfo.finishGuide[level] = 0;
                this.Chain("guide." + level, new fsData(playerInfo.finishGuide[level]));
            }

            if (!playerInfo.levels.ContainsKey(level))
            {
                playerInfo.levels[level] = new LevelConfig();

                this.Chain("level." + level + ".stars", new fsData(playerInfo.levels[level].stars));
                this.Chain("level." + level + ".score", new fsData(playerInfo.levels[level].score));
                this.Chain("level." + level + ".completedAt", new fsData(playerInfo.levels[level].completedAt));
            }
        }

        this.Apply();
        this.Flush();
    }

    /// <summary>
    /// The local TimeHelpers.Now shifted by td. OnEnergy, LEVEL_WIN's completedAt, LEVEL_START's
    /// restore time and the local date used for daily checks are all based on it.
    /// </summary>
    public long GetEffectiveTime()
    {
        return (long)TimeHelpers.Now() + playerInfo.td;
    }

    /// <summary>
    /// Adds tz seconds and counts from TimeHelpers._epoch: an effective time of 0 with tz 28800
    /// gives the epoch plus eight hours. This class uses the result only for its calendar date and
    /// weekday.
    /// </summary>
    public DateTime GetLocalDateTime()
    {
        long t = GetEffectiveTime() + playerInfo.tz;
        return TimeHelpers._epoch.AddSeconds(t);
    }
    /// <summary>
    /// Adds both td and tz to at, treated as seconds. A value already shifted by GetEffectiveTime
    /// would get td twice.
    /// </summary>
    public DateTime GetDateTime(int at)
    {
        long t = at + playerInfo.td + playerInfo.tz;
        return TimeHelpers._epoch.AddSeconds(t);
    }

    /// <summary>
    /// _extra is 90 plus 10 for each started block of 25 in l: l 30 gives ceil(1.2) = 2, so 110.
    /// With s 3 and o 1, integer division gives 330 - 330 / 4 = 330 - 82 = 248. When o is at least
    /// s, the result is s * _extra / 4 rounded up.
    /// </summary>
    public int ComputeCoins(int l, int s, int o)
    {
        int _extra = (Mathf.CeilToInt(l/25f) * 10) + 90;
        return Mathf.FloorToInt(s * _extra - Mathf.Min(s, o) * _extra * 3 / 4);
    }

    public int ComputeEnergy(int s, int o)
    {
        // Both arguments are clamped to 0 to 3 and used as indices. The difference never goes
        // below 0: s 3 and o 1 give 5 - 3 = 2, s 1 and o 3 give 0, and s 9 counts as 3.
        s = Mathf.Clamp(s, 0, _claimEnergyTime.Length - 1);
        o = Mathf.Clamp(o, 0, _claimEnergyTime.Length - 1);
        return Mathf.Max(0, _claimEnergyTime[s] - _claimEnergyTime[o]);
    }

    /// <summary>
    /// Credits every whole restore period since energyRestoredAt, then advances that timestamp by
    /// only those periods, so a partial period carries over. With periods of 300, 1000 elapsed
    /// gives inc 3, and the timestamp moves 900, leaving 100; the point due at that time is then
    /// credited by the restore store. A timestamp still ahead, the next point's time, credits
    /// nothing. ENERGY_RESTORE_SECONDS must be positive, because the division throws on zero.
    /// </summary>
    private void OnEnergy(int energy)
    {
        long restoredAt = playerInfo.energyRestoredAt;

        long now = GetEffectiveTime();
        int dt = (int)Math.Max(0, now - restoredAt);
        int inc = dt / ENERGY_RESTORE_SECONDS;

        playerInfo.energyRestoredAt += inc * ENERGY_RESTORE_SECONDS;
        Chain("energyRestoredAt", new fsData(playerInfo.energyRestoredAt));

        // A value at or above MAX_ENERGY is stored unchanged, and the elapsed periods only move
        // the timestamp forward. With MAX_ENERGY 5, energy 3 plus an inc of 4 is clamped to 5,
        // while a passed-in 8 stays 8.
        if (energy < MAX_ENERGY)
        {
            energy = Mathf.Clamp(energy + inc, 0, MAX_ENERGY);
        }

        playerInfo.energy = energy;
        Chain("energy", new fsData(playerInfo.energy));

        // The restore store receives every value that OnEnergy sets.
        SetRestoreEnergy();
    }

    /// <summary>
    /// Both values come from the restore store instead of being recomputed: energy from the event
    /// argument, which must be a boxed int, and the timestamp from that store's data. Only Apply is
    /// called, so the save waits for the deferred Flush.
    /// </summary>
    private void OnEnergyRestoredAt(object ev) {
        // 体力恢复定时器体力恢复事件, 非关卡消耗体力事件
        var restoredEnergy = (int)ev;

        var clampedEnergy = Mathf.Clamp(restoredEnergy, 0, MAX_ENERGY);
        playerInfo.energyRestoredAt = _energyRestoreStore.data;

        Chain("energyRestoredAt", new fsData(playerInfo.energyRestoredAt));

        playerInfo.energy = clampedEnergy;

        Chain("energy", new fsData(playerInfo.energy));

        this.Apply();
    }

    /// <summary>
    /// Called from the constructor and at the end of OnEnergy. It passes the current energy to the
    /// restore store.
    /// </summary>
    public void SetRestoreEnergy()
    {
        _energyRestoreStore.SetEnergy(playerInfo.energy);
    }

    // 剩余领取体力次数
    public int todayLeftClaimCount {
        get {
            // The local date as a yyyyMMdd integer, so dates compare in calendar order.
            int today = int.Parse(GetLocalDateTime().ToString("yyyyMMdd"));
            // When claimEnergyDate is not today, no claims count for today and the full allowance
            // is returned. This class never changes the two claim keys during play; it only loads
            // them from saved or incoming data.
            if (playerInfo.claimEnergyDate == today) {
                return (MAX_CLAIM_ENERGY_COUNT - playerInfo.claimEnergyCount);
            }
            return MAX_CLAIM_ENERGY_COUNT;
        }
    }

    /// <summary>
    /// Resets happen only when the local date is later than actDate, so a clock set back changes
    /// nothing. Each later day clears actCount, actBest and actClaimed. When actDate also falls
    /// before this week's Monday, actScore goes back to -1 and actBonus to 0.
    /// </summary>
    public void UpdateActivityLevel()
    {
        int today = int.Parse(GetLocalDateTime().ToString("yyyyMMdd"));
        if (today > playerInfo.actDate)
        {
            // 1. 玩家随时可以自动客户端校时，时间旅行时，可能当前天根本不是周一
            int daysSinceMonday = 0;

            // Day names are matched as strings. Monday falls to the default and keeps 0, so
            // lastMonday is today.
            string todayIsWhat = GetLocalDateTime().DayOfWeek.ToString();
                switch (todayIsWhat)
                {
                    case "Tuesday": daysSinceMonday = 1; break; // 周二
                    case "Wednesday": daysSinceMonday = 2; break; // 周三
                    case "Thursday": daysSinceMonday = 3; break; // 周四
                    case "Friday": daysSinceMonday = 4; break; // 周五
                    case "Saturday": daysSinceMonday = 5; break; // 周六
                    case "Sunday": daysSinceMonday = 6; break; // 周日
                    default: break; // 周一
                }

            // This week's Monday as yyyyMMdd, found by stepping back daysSinceMonday days.
            // Example: actDate on last week's Sunday and today a Tuesday give a Monday after
            // actDate, so both resets run; actDate on this Monday and today a Wednesday give only
            // the daily reset.
            int lastMonday = int.Parse(GetLocalDateTime().AddDays(-daysSinceMonday).ToString("yyyyMMdd"));

            // 2. 这时玩家随时可以客户端校时，校准到下周活动期
            if (lastMonday > playerInfo.actDate)
            {
                playerInfo.actScore = -1;
                playerInfo.actBonus = 0;
                Chain("actScore", new fsData(playerInfo.actScore));
                Chain("actBonus", new fsData(playerInfo.actBonus));
            }

            // actDate becomes today on each reset, so the check above passes at most once per
            // local day.
            playerInfo.actDate = today;
            playerInfo.actCount = 0;
            playerInfo.actBest = 0;
            playerInfo.actClaimed = 0;
            Chain("actDate", new fsData(playerInfo.actDate));
            Chain("actCount", new fsData(playerInfo.actCount));
            Chain("actClaimed", new fsData(playerInfo.actClaimed));
            Chain("actBest", new fsData(playerInfo.actBest));
        }
        // Apply and Flush run whether or not a reset happened. With nothing staged, Flush does not
        // call Save.
        this.Apply();
        this.Flush();
    }

    /// <summary>
    /// An empty nickname becomes 玩家# followed by id, so id must be set first. A nickname that
    /// starts with User# has that text replaced by 玩家#. Any other nickname stays as it is, and
    /// nothing is chained.
    /// </summary>
    private void ResetNickname() {
        if (string.IsNullOrEmpty(playerInfo.nickname)) {
            this.playerInfo.nickname = "玩家#" + this.playerInfo.id;
            this.Chain("nickname", new fsData(this.playerInfo.nickname));
        } else if (this.playerInfo.nickname.StartsWith("User#")) {
            this.playerInfo.nickname = this.playerInfo.nickname.Replace("User#", "玩家#");
            this.Chain("nickname", new fsData(this.playerInfo.nickname));
        }
    }

    // 获取排行榜显示用的玩家信息
    public FriendConfig GetPlayerConfig()
    {
        // Built from the current playerInfo on each call. The last three FriendConfig arguments
        // are fixed at 0, 0 and false.
        return new FriendConfig(playerInfo.id, playerInfo.nickname, playerInfo.completedLevel, playerInfo.stars, playerInfo.avatar, 0, 0, false);
    }

    // 获取玩家自己的本关排名
    public RankItemConfig GetPlayerLevelRank(int levelId)
    {
        // levelId must have an entry in playerInfo.levels, which InitPlayerData creates for every
        // configured level.
        return new RankItemConfig(playerInfo.id, playerInfo.nickname, playerInfo.avatar, playerInfo.levels[levelId].score, playerInfo.levels[levelId].stars);
    }

    public void Clear()
    {
        // With data emptied, InitPlayerData treats every key as missing. It builds a fresh
        // playerInfo, with a new guid and full energy, and saves those defaults.
        this.data.Clear();
        InitPlayerData();
        // Runs after InitPlayerData, so GetEffectiveTime uses the td of the new playerInfo, not
        // the one held before Clear. The restore store's schedule is cancelled, its timestamp set
        // to that time, and its own data saved.
        _energyRestoreStore.CancelScheduler();
        _energyRestoreStore.data = GetEffectiveTime();
        _energyRestoreStore.Save();
    }
}
