// Stand-in for the game's game server (TCP on 127.0.0.1): frames of a 2-byte big-endian length and
// "sid,type,body"; authorize, pull, push, event and the query RPCs, answered from in-memory players;
// Credit sends a server push (sid 0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public sealed partial class StandInServers {
    const int MaxFriends = 50, CheckinPrice = 10, MailDays = 7;
    const long TzSeconds = 8 * 3600;

    sealed record Gift(long id, long price, long originPrice, string name, string icon, long[][] items);
    sealed record CrystalItem(long id, long price, long amount, long bonus, long firstGain);

    static readonly Gift[] Gifts = {
        new Gift(1, 60, 100, "新手礼包", "gift_1", new[] { new long[] { 1, 3 }, new long[] { 2, 3 } }),
        new Gift(2, 120, 200, "道具礼包", "gift_2", new[] { new long[] { 3, 5 }, new long[] { 9, 5 } }),
    };
    static readonly CrystalItem[] CrystalItems = { new CrystalItem(1, 6, 60, 0, 60), new CrystalItem(2, 30, 300, 30, 300), new CrystalItem(3, 98, 980, 150, 980) };
    static readonly long[][] CheckinDays = { new long[] { 1, 1 }, new long[] { 2, 1 }, new long[] { 3, 1 }, new long[] { 9, 1 }, new long[] { 1, 2 }, new long[] { 2, 2 }, new long[] { 10, 1 } };
    static readonly Dictionary<long, long[]> ActBonus = new Dictionary<long, long[]> { [1] = new long[] { 1, 1 }, [2] = new long[] { 2, 2 }, [3] = new long[] { 3, 3 } };
    static readonly long[] ActDaily = { 1 }, ActWeekly = { 2, 3 };
    static readonly Dictionary<string, long> RedeemCrystals = new Dictionary<string, long> { ["WELCOME"] = 100 };

    sealed class Mail {
        public long Id, FromId, SentAt, DoneAt, V;
        public string Kind, Subject, Body, From, Avatar;
        public long[] Items;
        public bool Deleted;

        public object Json() => Deleted ? new { id = Id, _delete = true } : new {
            id = Id, subject = Subject, body = Body, items = Items, from = From, fromId = FromId, avatar = Avatar,
            sentAt = SentAt, expireAt = SentAt + MailDays * 86400, doneAt = DoneAt,
        };
    }

    sealed class Player {
        public long Id, V, MailsV;
        public string GuestToken, AccessToken, Username, Nickname, Provider = "guest";
        public bool HasAccount;
        public Dictionary<string, object> C = new(), Changes = new(), Last;
        public HashSet<string> Seen = new(), Redeemed = new();
        public HashSet<long> Friends = new();
        public Dictionary<long, long> Requests = new(), Asked = new();
        public List<Mail> Mails = new();

        public long N(string key, long missing = 0) => C.TryGetValue(key, out var v) && v is long l ? l : missing;
        public void Set(string key, object value) { C[key] = value; Changes[key] = value; }
        public void Add(string key, long n) => Set(key, N(key) + n);
        public string Nick => C.TryGetValue("nickname", out var n) ? (string)n : Nickname;
        public string Avatar => C.TryGetValue("avatar", out var a) ? (string)a : "";
    }

    readonly Dictionary<long, Player> _players = new Dictionary<long, Player>();
    long _mailIds;

    Player NewPlayer() {
        long id = 10001 + _players.Count;
        return _players[id] = new Player { Id = id, GuestToken = NewToken(), Username = "guest" + id, Nickname = "User#" + id };
    }

    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    static DateTime Local => DateTime.UtcNow.AddSeconds(TzSeconds);
    static long Day(DateTime t) => long.Parse(t.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

    void AcceptGame() {
        while (true) {
            TcpClient client;
            try { client = _tcp.AcceptTcpClient(); } catch { return; }
            lock (_conns) _conns[client] = null;
            new Thread(() => Session(client)) { IsBackground = true }.Start();
        }
    }

    void Session(TcpClient client) {
        Player me = null;
        try {
            client.NoDelay = true;
            var stream = client.GetStream();
            var head = new byte[2];
            while (true) {
                stream.ReadExactly(head);
                var buf = new byte[head[0] << 8 | head[1]];
                stream.ReadExactly(buf);
                string msg = Encoding.UTF8.GetString(buf);
                int c1 = msg.IndexOf(','), c2 = c1 < 0 ? -1 : msg.IndexOf(',', c1 + 1);
                if (c2 < 0) continue;
                string sid = msg.Substring(0, c1), type = msg.Substring(c1 + 1, c2 - c1 - 1);
                var (rtype, rbody) = Game(ref me, type, msg.Substring(c2 + 1));
                lock (_conns) _conns[client] = me;
                Log?.WriteLine($"game {sid},{type} -> {rtype}");
                if (sid != "0") Send(client, sid, rtype, rbody);
            }
        } catch (Exception) {
        } finally {
            lock (_conns) _conns.Remove(client);
            client.Dispose();
        }
    }

    static void Send(TcpClient client, string sid, string type, string body) {
        var payload = Encoding.UTF8.GetBytes($"{sid},{type},{body}");
        var frame = new byte[payload.Length + 2];
        frame[0] = (byte)(payload.Length >> 8);
        frame[1] = (byte)payload.Length;
        payload.CopyTo(frame, 2);
        lock (client) client.GetStream().Write(frame);
    }

    /// <summary>Credits crystals to a player, as a payment notice does, and pushes the change
    /// ("0,push,{v,c}") to the player's open connections. No payment is made here: only a test's
    /// own call credits.</summary>
    public void Credit(long playerId, long crystals) {
        string body;
        lock (_gate) {
            var p = _players[playerId];
            p.Changes = new();
            p.Add("crystal", crystals);
            body = JsonSerializer.Serialize(Commit(p));
        }
        List<TcpClient> to;
        lock (_conns) to = _conns.Where(kv => kv.Value?.Id == playerId).Select(kv => kv.Key).ToList();
        foreach (var c in to) try { Send(c, "0", "push", body); } catch (Exception) { }
        Log?.WriteLine($"game 0,push -> {to.Count} connection(s) of {playerId}");
    }

    (string, string) Game(ref Player me, string type, string body) {
        lock (_gate) {
            try {
                if (type == "0") {
                    string token = body.StartsWith("token=") ? WebUtility.UrlDecode(body.Substring(6)) : "";
                    me = _players.Values.FirstOrDefault(p => p.AccessToken != null && p.AccessToken == token);
                    return me == null ? ("401", "{}") : ("200", JsonSerializer.Serialize(new { time = Now() }));
                }
                if (me == null) return ("401", "{}");
                me.Changes = new();
                var (rtype, reply) = Rpc(me, type, string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body));
                return (rtype, JsonSerializer.Serialize(reply));
            } catch (Exception e) { return ("400", JsonSerializer.Serialize(new { msg = e.Message })); }
        }
    }

    static (string, object) Reply(string error, string type, object reply) => error == null ? (type, reply) : (error, new { msg = error });

    (string, object) Rpc(Player p, string type, JsonNode a) {
        switch (type) {
            case "pull": return (type, Pull(p, L(a, "v")));
            case "push":
                if (L(a, "v") > p.V) return Reply("409", type, null);
                foreach (var ev in a["events"]?.AsArray() ?? new JsonArray()) Apply(p, ev);
                return (type, Commit(p));
            case "event":
                string error = Apply(p, a);
                return Reply(error, type, Commit(p));
            case "checkinConf": return (type, new { days = CheckinDays, checkinDate = p.N("checkinDate"), checkinCount = p.N("checkinCount"), price = CheckinPrice });
            case "giftShop": return (type, new { v = Hash(Gifts), items = Gifts });
            case "crystalShop": return (type, new { v = Hash(CrystalItems), items = CrystalItems });
            case "levelRank": return (type, LevelRank(p, L(a, "level")));
            case "pullActData": return (type, ActData());
            case "mails": return (type, MailsReply(p, L(a, "v")));
            case "openMail": case "approveEnergy": case "rmMail": return Reply(MailOp(p, type, a), type, MailsReply(p, -1));
            case "friends":
                var friends = FriendsReply(p);
                return (type, L(a, "v") == (long)friends["v"] ? new { v = friends["v"] } : (object)friends);
            case "suggestFriends": return (type, FriendsReply(p));
            case "searchFriend":
                var found = Find(L(a, "id"));
                return Reply(found == null ? "404" : null, type, found == null ? null : Entry(found, 0, 0));
            default:
                error = FriendOp(p, type, a, out object result);
                return Reply(error, type, error == null ? result ?? FriendsReply(p) : null);
        }
    }

    object Pull(Player p, long v) {
        if (!p.HasAccount || v == p.V) return new { v = p.V };
        if (v > 0 && v == p.V - 1 && p.Last != null) return new { v = p.V, c = p.Last };
        return new { v = p.V, f = true, c = p.C };
    }

    static object Commit(Player p) {
        if (p.Changes.Count == 0) return new { v = p.V };
        p.V++;
        p.Last = p.Changes;
        p.Changes = new();
        return new { v = p.V, c = p.Last };
    }

    string Apply(Player p, JsonNode ev) {
        string id = (string)ev["id"];
        if (id != null && p.Seen.Contains(id)) return null;
        string error = Event(p, (string)ev["e"], ev["a"]);
        if (error == null && id != null) p.Seen.Add(id);
        return error;
    }

    string Event(Player p, string e, JsonNode a) {
        long now = Now(), today = Day(Local);
        switch (e) {
            case "account":
                if (p.HasAccount) return null;
                p.HasAccount = true;
                p.Set("id", p.Id); p.Set("username", p.Username); p.Set("nickname", p.Nickname); p.Set("provider", p.Provider);
                p.Set("avatar", ""); p.Set("createdAt", now); p.Set("tz", TzSeconds);
                AddMail(p, "system", "欢迎", "欢迎来到游戏！", new long[] { 1, 2 }, null);
                return null;
            case "profile":
                if (a?["username"] != null) p.Set("username", p.Username = (string)a["username"]);
                if (a?["nickname"] != null) p.Set("nickname", p.Nickname = (string)a["nickname"]);
                return null;
            case "enterLevel": case "enterAct":
                if (e == "enterAct") { ActReset(p, today); p.Add("actCount", 1); }
                foreach (var item in Ids(a?["items"])) Take(p, item);
                return null;
            case "use": Take(p, L(a, "item")); return null;
            case "buyItem": p.Add("item." + L(a, "id"), L(a, "n")); return null;
            case "finishGuide": p.Set("guide." + L(a, "level"), L(a, "step")); return null;
            case "loseLevel": case "buyCoin": return null;
            case "winLevel":
                long level = L(a, "level"), score = L(a, "score");
                if (level > p.N("completedLevel")) p.Set("completedLevel", level);
                if (score > p.N($"level.{level}.score")) p.Set($"level.{level}.score", score);
                if (!p.C.ContainsKey($"level.{level}.completedAt")) p.Set($"level.{level}.completedAt", now);
                return null;
            case "buyGift":
                var gift = Gifts.FirstOrDefault(g => g.id == L(a, "id"));
                if (gift == null) return "404";
                if (p.N("crystal") < gift.price) return "412";
                p.Add("crystal", -gift.price);
                foreach (var pair in gift.items) Grant(p, pair);
                return null;
            case "checkin":
                bool paid = B(a, "crystal");
                if (!paid && p.N("checkinDate") == today) return "409";
                if (paid && p.N("crystal") < CheckinPrice) return "412";
                if (paid) p.Add("crystal", -CheckinPrice);
                Grant(p, CheckinDays[p.N("checkinCount") % CheckinDays.Length]);
                p.Add("checkinCount", 1);
                p.Set("checkinDate", today);
                return null;
            case "claimMail":
                bool all = B(a, "all");
                var ids = Ids(a["ids"]).ToHashSet();
                var mails = p.Mails.Where(m => !m.Deleted && m.Kind == (string)a["kind"] && (all ? m.DoneAt == 0 : ids.Contains(m.Id))).ToList();
                if (!all && mails.Count != ids.Count) return "404";
                if (mails.Any(m => m.DoneAt != 0)) return "409";
                foreach (var m in mails) {
                    Grant(p, m.Items);
                    if (m.Kind == "energy") {
                        if (p.N("claimEnergyDate") != today) { p.Set("claimEnergyDate", today); p.Set("claimEnergyCount", 0L); }
                        p.Add("claimEnergyCount", 1);
                    }
                    m.DoneAt = now;
                    Touch(p, m);
                }
                return null;
            case "redeem":
                string code = (string)a["code"] ?? "";
                if (!RedeemCrystals.TryGetValue(code, out long crystals)) return "404";
                if (!p.Redeemed.Add(code)) return "409";
                p.Add("crystal", crystals);
                return null;
            case "completeAct":
                ActReset(p, today);
                long actScore = L(a, "score"), total = p.N("actScore", -1);
                if (actScore > p.N("actBest")) p.Set("actBest", actScore);
                p.Set("actScore", total < 0 ? actScore : total + actScore);
                return null;
            case "claimActDailyBonus": case "claimActWeekBonus":
                ActReset(p, today);
                string key = e == "claimActDailyBonus" ? "actClaimed" : "actBonus";
                var bonuses = e == "claimActDailyBonus" ? ActDaily : ActWeekly;
                if (p.N(key) >= bonuses.Length) return "412";
                Grant(p, ActBonus[bonuses[p.N(key)]]);
                p.Add(key, 1);
                return null;
            default: return "400";
        }
    }

    static void Take(Player p, long item) {
        if (p.N("item." + item) > 0) p.Add("item." + item, -1);
    }

    static void Grant(Player p, long[] pairs) {
        for (int i = 0; i + 1 < pairs.Length; i += 2) p.Add("item." + pairs[i], pairs[i + 1]);
    }

    static void ActReset(Player p, long today) {
        if (today <= p.N("actDate")) return;
        var t = Local;
        if (Day(t.AddDays(-(((int)t.DayOfWeek + 6) % 7))) > p.N("actDate")) { p.Set("actScore", -1L); p.Set("actBonus", 0L); }
        p.Set("actDate", today); p.Set("actCount", 0L); p.Set("actBest", 0L); p.Set("actClaimed", 0L);
    }

    object ActData() {
        var d = new Dictionary<string, object> {
            ["config"] = new { bonus = ActBonus.Select(kv => new { id = kv.Key, items = kv.Value }).ToList(), daily = ActDaily, weekly = ActWeekly },
            ["rank"] = _players.Values.Where(x => x.HasAccount && x.N("actScore", -1) > 0).OrderByDescending(x => x.N("actScore")).ThenBy(x => x.Id)
                .Take(50).Select(x => new { id = x.Id, score = x.N("actScore") }).ToList(),
        };
        d["v"] = Hash(d);
        return d;
    }

    object LevelRank(Player p, long level) {
        string key = $"level.{level}.score";
        List<object> Rank(IEnumerable<Player> players) => players.Where(x => x.N(key) > 0).OrderByDescending(x => x.N(key)).ThenBy(x => x.Id).Take(50)
            .Select(x => (object)new { id = x.Id, nickname = x.Nick, avatar = x.Avatar, score = x.N(key), stars = x.N($"level.{level}.stars") }).ToList();
        var friend = Rank(p.Friends.Select(i => _players[i]).Append(p));
        var world = Rank(_players.Values.Where(x => x.HasAccount));
        return new { level, friendv = Hash(friend), friend, worldv = Hash(world), world };
    }

    void AddMail(Player to, string kind, string subject, string body, long[] items, Player from) {
        var mail = new Mail {
            Id = ++_mailIds, Kind = kind, Subject = subject, Body = body, Items = items, SentAt = Now(),
            From = from?.Nick ?? "系统", FromId = from?.Id ?? 0, Avatar = from?.Avatar ?? "",
        };
        to.Mails.Add(mail);
        Touch(to, mail);
    }

    static void Touch(Player p, Mail m) => m.V = ++p.MailsV;

    static object MailsReply(Player p, long v) {
        if (v == p.MailsV) return new { v };
        bool full = v <= 0 || v > p.MailsV;
        var mails = p.Mails.Where(m => full ? !m.Deleted : m.V > v).ToList();
        List<object> Of(string kind) => mails.Where(m => m.Kind == kind).Select(m => m.Json()).ToList();
        return new { v = p.MailsV, full, system = Of("system"), energy = Of("energy"), energyRequest = Of("energyRequest") };
    }

    string MailOp(Player p, string type, JsonNode a) {
        bool all = type != "openMail" && B(a, "all");
        var ids = Ids(a?["ids"]).ToHashSet();
        var mails = p.Mails.Where(m => !m.Deleted && (type != "approveEnergy" || m.Kind == "energyRequest") && (all || ids.Contains(m.Id))).ToList();
        if (!all && mails.Count != ids.Count) return "404";
        foreach (var m in mails) {
            if (type == "openMail") {
                if (m.DoneAt == 0 && m.Items.Length == 0) { m.DoneAt = Now(); Touch(p, m); }
                continue;
            }
            if (type == "approveEnergy" && _players.TryGetValue(m.FromId, out var from)) AddMail(from, "energy", "体力", p.Nick + " 送给你体力", new long[0], p);
            m.Deleted = true;
            Touch(p, m);
        }
        return null;
    }

    Player Find(long id) => _players.TryGetValue(id, out var x) && x.HasAccount ? x : null;

    static object Entry(Player x, long energyRequestDate, long requestedAt) => new {
        id = x.Id, nickname = x.Nick, completedLevel = x.N("completedLevel"), stars = x.N("stars"), avatar = x.Avatar, energyRequestDate, requestedAt,
    };

    Dictionary<string, object> FriendsReply(Player p) {
        var d = new Dictionary<string, object> {
            ["full"] = true,
            ["friends"] = p.Friends.OrderBy(i => i).Select(i => Entry(_players[i], p.Asked.GetValueOrDefault(i), 0)).ToList(),
            ["requests"] = p.Requests.OrderBy(kv => kv.Key).Select(kv => Entry(_players[kv.Key], 0, kv.Value)).ToList(),
            ["suggestions"] = _players.Values.Where(x => x.HasAccount && x != p && !p.Friends.Contains(x.Id) && !p.Requests.ContainsKey(x.Id) && !x.Requests.ContainsKey(p.Id))
                .OrderBy(x => x.Id).Take(10).Select(x => Entry(x, 0, 0)).ToList(),
        };
        d["v"] = Hash(d);
        return d;
    }

    static void Befriend(Player p, Player x) {
        p.Friends.Add(x.Id); x.Friends.Add(p.Id);
        p.Requests.Remove(x.Id); x.Requests.Remove(p.Id);
    }

    string FriendOp(Player p, string type, JsonNode a, out object reply) {
        reply = null;
        var ids = Ids(a?["ids"]).ToList();
        switch (type) {
            case "addFriend":
                var x = Find(L(a, "id"));
                if (x == null || x == p) return "404";
                if (p.Friends.Contains(x.Id)) return "409";
                if (p.Friends.Count >= MaxFriends || x.Friends.Count >= MaxFriends) return "412";
                if (p.Requests.ContainsKey(x.Id)) Befriend(p, x);
                else x.Requests[p.Id] = Now();
                return null;
            case "approveFriend": case "rejectFriend":
                var from = B(a, "all") ? p.Requests.Keys.ToList() : ids;
                if (from.Any(i => !p.Requests.ContainsKey(i))) return "404";
                if (type == "approveFriend" && p.Friends.Count + from.Count > MaxFriends) return "412";
                foreach (var i in from) if (type == "approveFriend") Befriend(p, _players[i]); else p.Requests.Remove(i);
                return null;
            case "rmFriend":
                if (ids.Any(i => !p.Friends.Contains(i))) return "404";
                foreach (var i in ids) { p.Friends.Remove(i); _players[i].Friends.Remove(p.Id); p.Asked.Remove(i); }
                return null;
            case "requestEnergy":
                long today = Day(Local);
                var to = B(a, "all") ? p.Friends.ToList() : ids;
                if (to.Any(i => !p.Friends.Contains(i))) return "404";
                var sent = to.Where(i => p.Asked.GetValueOrDefault(i) != today).ToList();
                foreach (var i in sent) {
                    p.Asked[i] = today;
                    AddMail(_players[i], "energyRequest", "求体力", p.Nick + " 向你索要体力", new long[0], p);
                }
                reply = new { v = FriendsReply(p)["v"], energyRequestDate = today, ids = sent };
                return null;
            default: return "400";
        }
    }

    static long L(JsonNode a, string key) => a?[key]?.GetValue<long>() ?? 0;

    static bool B(JsonNode a, string key) => a?[key] is JsonValue v && (v.TryGetValue(out bool b) ? b : v.TryGetValue(out string s) && s == "true");

    static IEnumerable<long> Ids(JsonNode n) =>
        n is JsonArray list ? list.Select(x => x.GetValue<long>()).ToList() : n is JsonValue ? new[] { n.GetValue<long>() } : new long[0];
}
