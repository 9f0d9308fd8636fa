/*
 * Wraps client-to-server messages into one static helper each, in three shapes. CE methods build a
 * cachable event from a dictionary of fsData fields and pass it straight to
 * App.eventHelper.SendCachableEvent, with no loading overlay and no callbacks. NCE and RPC methods
 * first raise the loading overlay, then call App.eventHelper.TrySynchronize. Inside its callback
 * they build the body and send it as a non-cachable event or a named RPC, passing the caller's
 * receive callback plus the shared SendCallback and NotReachableCallback. Those shared callbacks
 * and the two *Wrong methods turn failed sends, lost connections and server error codes into
 * flap-word messages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using FullSerializer;

namespace Norvotor {
	public static class RPCHelpers {
		
		#region create ncev helpers
		
		/// <summary>
		/// Builds {level, items} into an enterLevel event and reads its id with GetEventId before
		/// sending it. The caller therefore gets an id it can later pass as enterEventId to CEuse
		/// or as enterEvent to CEwinLevel.
		/// </summary>
		public static string CEenterLevel(int level, fsData items) {

			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("level", new fsData(level));
			d.Add("items", items);
			fsData data = App.eventHelper.CreateEvent("enterLevel", d);
			
			string id = App.eventHelper.GetEventId(data);
			
			App.eventHelper.SendCachableEvent(data);
			
			return id;
						
		}
		
		/// <summary>
		/// The defaults, level 0 and an empty enterEventId, still add both keys, so the use event
		/// carries item, level and enterEvent on every call.
		/// </summary>
		public static void CEuse(int item, int level = 0, string enterEventId = "") {
			
			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("item", new fsData(item));
			d.Add("level", new fsData(level));
			d.Add("enterEvent", new fsData(enterEventId));
			fsData data = App.eventHelper.CreateEvent("use", d);
			
			App.eventHelper.SendCachableEvent(data);
			
		}
		
		/// <summary>
		/// Sends buyItem with the item id and n. Like the other CE helpers it passes no callbacks,
		/// so neither a reply nor a failure reaches the caller.
		/// </summary>
		public static void CEbuyItem(int id, int n) {
			
			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("id", new fsData(id));
			d.Add("n", new fsData(n));
			fsData data = App.eventHelper.CreateEvent("buyItem", d);

			App.eventHelper.SendCachableEvent(data);
			
		}
		
		/// <summary>
		/// Reports a finished guide step as a cachable event keyed by level and step.
		/// </summary>
		public static void CEfinishGuide(int level, int step) {
			
			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("level", new fsData(level));
			d.Add("step", new fsData(step));
			fsData data = App.eventHelper.CreateEvent("finishGuide", d);

			App.eventHelper.SendCachableEvent(data);
			
		}
		
		/// <summary>
		/// reason defaults to an empty string, which is still written under the reason key.
		/// </summary>
		public static void CEloseLevel(int levelId, string reason = "") {
			
			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("level", new fsData(levelId));
			d.Add("reason", new fsData(reason));
			fsData data = App.eventHelper.CreateEvent("loseLevel", d);

			App.eventHelper.SendCachableEvent(data);
			
		}
		
		/// <summary>
		/// Carries the full result of a level. enterEvent ties it to the id CEenterLevel returned,
		/// and steps is inserted as the caller's fsData next to the scalar score, seed and
		/// usedSteps fields.
		/// </summary>
		public static void CEwinLevel(int level, string enterEvent,
			int score, int seed, int usedSteps, fsData steps) {
			
			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("level", new fsData(level));
			d.Add("enterEvent", new fsData(enterEvent));
			d.Add("score", new fsData(score));
			d.Add("seed", new fsData(seed));
			d.Add("usedSteps", new fsData(usedSteps));
			d.Add("steps", steps);
			fsData data = App.eventHelper.CreateEvent("winLevel", d);
			
			App.eventHelper.SendCachableEvent(data);
			
		}
		
		/// <summary>
		/// Only the id field is sent for buyCoin.
		/// </summary>
		public static void CEbuyCoin(int id) {
			
			Dictionary<string, fsData> d = new Dictionary<string, fsData>();
			d.Add("id", new fsData(id));
			fsData data = App.eventHelper.CreateEvent("buyCoin", d);
			
			App.eventHelper.SendCachableEvent(data);
			
		}
			
		
		#endregion
		
		#region create ncev helpers
		
		#region ad，商城
		
		/// <summary>
		/// 使用者单击商城的某个礼物购买栏
		/// </summary>
		/// <param name="id">物品编号</param>
		/// <param name="n">当前购买次数</param>
		public static void NCEbuyGift(int id, int n, ReceiveCallback NCEReceiveCallback) {
			
			// The overlay is raised before synchronising, so it also covers the wait inside
			// TrySynchronize. In this class it is only taken down by SendCallback on a failed send
			// or by NotReachableCallback; nothing here clears it after a successful send.
			App.loadingView.SetLoading(true, false, false);
			
			// The delegate ignores its success flag, so the body is built and sent for either
			// value TrySynchronize passes. The trailing string is this helper's own name.
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("id", new fsData(id));
					bodyD.Add("n", new fsData(n));
					
					fsData body = App.eventHelper.CreateEvent("buyGift", bodyD);
					
					// The caller's receive callback gets the reply, while the shared SendCallback
					// and NotReachableCallback handle a failed send or a missing network.
					App.eventHelper.SendNonCachableEvent(body, NCEReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "NCEbuyGift");                
			
		}
		
		/// <summary>
		/// 签到事件
		/// </summary>
		/// <param name="crystal">whether use crystal or not</param>
		public static void NCEcheckin(bool crystal, ReceiveCallback NCEcheckinReceiveCallback) {
			
			// Same overlay, synchronise and send sequence as NCEbuyGift; only the crystal flag
			// goes in the body.
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("crystal", new fsData(crystal));
					
					fsData body = App.eventHelper.CreateEvent("checkin", bodyD);
					
					App.eventHelper.SendNonCachableEvent(body, NCEcheckinReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "NCEcheckin");                
			
		}
		
		/// <summary>
		/// NCE claim Mail reward
		/// </summary>
		public static void NCEclaimMail(string kind, fsData ids, bool all, ReceiveCallback NCEclaimMailReceiveCallback) {
			
			// ids is added as the caller's fsData alongside kind and the all flag, so all three
			// keys are present on every call.
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("kind", new fsData(kind));
					bodyD.Add("ids", ids);
					bodyD.Add("all", new fsData(all));					
					
					fsData body = App.eventHelper.CreateEvent("claimMail", bodyD);
					
					App.eventHelper.SendNonCachableEvent(body, NCEclaimMailReceiveCallback, 
						SendCallback, NotReachableCallback);

				}, "NCEclaimMail");                
			
		}
		
		/// <summary>
		/// NCE redeem code for rewards
		/// </summary>
		public static void NCEredeem(string code, ReceiveCallback NCEredeemReceiveCallback) {
			
			// Same pattern, with a single code field in the body.
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {		
		
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("code", new fsData(code));					
					
					fsData body = App.eventHelper.CreateEvent("redeem", bodyD);
					
					App.eventHelper.SendNonCachableEvent(body, NCEredeemReceiveCallback, 
						SendCallback, NotReachableCallback);

				}, "NCEredeem");                
			
		}
		
		#endregion
		
		#region actItem events
		
		/// <summary>
		/// actItem events: enter the level
		/// </summary>
		public static void NCEenterAct(fsData items, ReceiveCallback NCEenterActReceiveCallback) {
			
			// Unlike CEenterLevel, this sends the act entry as a non-cachable event and returns
			// nothing. Any result arrives only through the receive callback.
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> d = new Dictionary<string, fsData>();
					d.Add("items", items);
					fsData data = App.eventHelper.CreateEvent("enterAct", d);
					
					App.eventHelper.SendNonCachableEvent(data, NCEenterActReceiveCallback, 
						SendCallback, NotReachableCallback);

				}, "NCEenterAct");
						
		}
		
		/// <summary>
		/// actItem events: complete the level
		/// </summary>
		public static void NCEcompleteAct(int score, int usedSteps, ReceiveCallback NCEcompleteActReceiveCallback) {

			// No overlay is raised before this, unlike the other NCE helpers, so the failure
			// callbacks' SetLoading(false, …) calls only hide an overlay raised elsewhere.
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> d = new Dictionary<string, fsData>();
					d.Add("score", new fsData(score));
					d.Add("usedSteps", new fsData(usedSteps));
					fsData data = App.eventHelper.CreateEvent("completeAct", d);
					
					// PullData is requested right after SendNonCachableEvent returns, in the same
					// callback, without waiting for the completeAct reply.
					App.eventHelper.SendNonCachableEvent(data, NCEcompleteActReceiveCallback,
						SendCallback, NotReachableCallback);

					// pull act data
					App.eventHelper.PullData(true, null);

				}, "NCEcompleteAct");
						
		}
		
		/// <summary>
		/// actItem events: click act daily bonus
		/// </summary>
		public static void NCEclaimActDailyBonus(ReceiveCallback NCEclaimActDailyBonusReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> d = new Dictionary<string, fsData>();
					// An empty dictionary is passed, so claimActDailyBonus carries no fields of
					// its own.
					fsData data = App.eventHelper.CreateEvent("claimActDailyBonus", d);
					
					App.eventHelper.SendNonCachableEvent(data, NCEclaimActDailyBonusReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "NCEclaimActDailyBonus");
						
		}
		
		/// <summary>
		/// actItem events: click act week bonus
		/// </summary>
		public static void NCEclaimActWeekBonus(ReceiveCallback NCEclaimActWeekBonusReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> d = new Dictionary<string, fsData>();
					// Mirrors the daily bonus: an empty field set under the claimActWeekBonus
					// name.
					fsData data = App.eventHelper.CreateEvent("claimActWeekBonus", d);
					
					App.eventHelper.SendNonCachableEvent(data, NCEclaimActWeekBonusReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "NCEclaimActWeekBonus");
						
		}
		
		#endregion
		
		#endregion
		
		#region send rpc helpers
		

		/// <summary>
		/// 用户进入签到界面时, 请求配置
		/// </summary>
		public static void RPCcheckinConf(ReceiveCallback RPCcheckinConfReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {

					// With no parameters, fsData.Null is sent as the RPC body rather than an empty
					// dictionary.
					App.eventHelper.SendRPC("checkinConf", fsData.Null, RPCcheckinConfReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCcheckinConf");  
			
		}
		
		/// <summary>
		/// 当用户进入礼物商店界面时, 请求用, v传0
		/// </summary>
		public static void RPCgiftShop(long v, ReceiveCallback RPCgiftShopReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("v", new fsData(v));					
					
					// RPC bodies are wrapped with new fsData(dictionary) because SendRPC takes an
					// fsData, whereas CreateEvent above takes the dictionary itself.
					App.eventHelper.SendRPC("giftShop", new fsData(bodyD), RPCgiftShopReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCgiftShop");                
			
		}
		
		/// <summary>
		/// 当用户进入钻石商店界面时, 请求用
		/// </summary>
		public static void RPCcrystalShop(long v, ReceiveCallback RPCcrystalShopReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("v", new fsData(v));					
					
					// Mirrors RPCgiftShop under the crystalShop name, with v sent as a long.
					App.eventHelper.SendRPC("crystalShop", new fsData(bodyD), RPCcrystalShopReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCcrystalShop");                
			
		}
		
		/// <summary>
		/// 当用户想知道主界面旁边的按钮排行榜激活情况下时，请求用,友链没有开启的时候无发送，不需要携带friendv参数
		/// </summary>
		public static void RPClevelRank(int level, long friendv, long worldv, ReceiveCallback RPClevelRankReceiveCallback) {
			
			// trueLoading records whether this call raised the overlay, so the callback only hides
			// an overlay it put up itself.
			bool trueLoading = false;
			//如果断网情况下
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				// When the network is reachable the request runs without any overlay; it is shown
				// only while unreachable, during synchronisation.
				trueLoading = true;
				App.loadingView.SetLoading(true, false, false);
			}
				
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("level", new fsData(level));
					bodyD.Add("friendv", new fsData(friendv));
					bodyD.Add("worldv", new fsData(worldv));					
					
					// No send or not-reachable callback is passed here, so neither shared failure
					// handler hides the overlay or shows a message for this request. The lines
					// below hide it directly instead.
					App.eventHelper.SendRPC("levelRank", new fsData(bodyD), RPClevelRankReceiveCallback, null, null); 
					
					// 获取不到时，可以直接不显示相关界面
					if(trueLoading) {
						// Runs right after SendRPC returns, not when the reply arrives.
						App.loadingView.SetLoading(false, false, false);
					}

				}, "RPClevelRank");                
			
		}
		
		/// <summary>
		/// 当用户进入友情界面时, 请求用, v传0，
		/// </summary>
		public static void RPCfriends(long v, ReceiveCallback RPCfriendsReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("v", new fsData(v));					
					
					// The friends list request takes the same single v field as the shop requests.
					App.eventHelper.SendRPC("friends", new fsData(bodyD), RPCfriendsReceiveCallback, 
						SendCallback, NotReachableCallback);

				}, "RPCfriends");
			
		}
		
		/// <summary>
		/// 当用户点击友情协议申请的忽略
		/// </summary>
		public static void RPCrejectFriend(fsData ids, bool all, ReceiveCallback RPCrejectFriendReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
		
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("ids", ids);
					bodyD.Add("all", new fsData(all));					
					
					// ids and all are sent as given; the body has the same shape as
					// RPCapproveFriend's.
					App.eventHelper.SendRPC("rejectFriend", new fsData(bodyD), RPCrejectFriendReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCrejectFriend");
			
		}
		
		/// <summary>
		/// 当用户点击接受友情协议申请
		/// </summary>
		public static void RPCapproveFriend(fsData ids, bool all, ReceiveCallback RPCapproveFriendReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("ids", ids);
					bodyD.Add("all", new fsData(all));					
					
					App.eventHelper.SendRPC("approveFriend", new fsData(bodyD), RPCapproveFriendReceiveCallback, 
						SendCallback, NotReachableCallback);

				}, "RPCapproveFriend");
			
		}
		
		/// <summary>
		/// 当用户点击推荐按钮
		/// </summary>
		public static void RPCsuggestFriends(ReceiveCallback RPCsuggestFriendsReceiveCallback) {

			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {

					// No parameters, so the body is fsData.Null, as in RPCcheckinConf.
					App.eventHelper.SendRPC("suggestFriends", fsData.Null, RPCsuggestFriendsReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCsuggestFriends");
			
		}
		
		/// <summary>
		/// 当用户输入ID搜索出查找功能
		/// </summary>
		public static void RPCsearchFriend(long id, ReceiveCallback RPCsearchFriendReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("id", new fsData(id));					
					
					// The searched id is a long, wrapped under the id key.
					App.eventHelper.SendRPC("searchFriend", new fsData(bodyD), RPCsearchFriendReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCsearchFriend");
			
		}
		
		/// <summary>
		/// 当用户发送交友信息或者找到的这个用户本人选择同意更新此接口
		/// </summary>
		public static void RPCaddFriend(long id, ReceiveCallback RPCaddFriendReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("id", new fsData(id));					
					
					// Same single id body as RPCsearchFriend, sent under the addFriend name.
					App.eventHelper.SendRPC("addFriend", new fsData(bodyD), RPCaddFriendReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCaddFriend");                
			
		}
		
		/// <summary>
		/// 当用户点击删除对方按钮
		/// </summary>
		public static void RPCrmFriend(fsData ids, ReceiveCallback RPCrmFriendReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("ids", ids);					
					
					// Only ids is sent here; unlike the reject and approve helpers, there is no
					// all flag.
					App.eventHelper.SendRPC("rmFriend", new fsData(bodyD), RPCrmFriendReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCrmFriend");
			
		}
		
		/// <summary>
		/// 请求求多个友情值
		/// </summary>
		public static void RPCrequestEnergy(fsData ids, bool all, ReceiveCallback RPCrequestEnergyReceiveCallback) {

			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("ids", ids);
					bodyD.Add("all", new fsData(all));			
					
					// Same ids plus all body as the friend approve and reject helpers, sent under
					// the requestEnergy name.
					App.eventHelper.SendRPC("requestEnergy", new fsData(bodyD), RPCrequestEnergyReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCrequestEnergy");
			
		}
		
		#endregion
		
		#region  receive error helpers
		
		/// <summary>
		/// 处理从服务器收到的错误消息
		/// 统一处理从服务器返回的消息
		/// </summary>		
		public static void RPCfriendsWrong(string type) {
				
			// Codes are compared as strings with Equals, so type must not be null. 404 and the
			// first 412 branch show fixed messages prefixed by the code, and any other value falls
			// through to UnknownWrong.
			if(type.Equals("404")) {
				App.ShowFlapWords(type + " : 玩家不存在");
			} else if(type.Equals("412")) {
				App.ShowFlapWords(type + " : 好友数已达上限");
			} else if(type.Equals("412")) {
				App.ShowFlapWords(type + " : 体力邮件达到领取限制");
			} else {
				UnknownWrong(type);
			}
			
		}
		
		#region mails
		
		/// <summary>
		/// 当用户进入邮件界面时/下拉邮件界面时, 无max 参数,v = 0,后面v用服务器返回的最大邮件索引v
		/// </summary>
		public static void RPCmails(long v, ReceiveCallback RPCmailsReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					// PullData(true, null) is issued before the mails RPC inside the same
					// callback, so a data pull starts ahead of the mail list request.
					App.eventHelper.PullData(true, null);
					
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("v", new fsData(v));					
					
					App.eventHelper.SendRPC("mails", new fsData(bodyD), RPCmailsReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCmails");
			
		}
		
		/// <summary>
		/// 当用户点击邮件打开时
		/// </summary>
		public static void RPCopenMail(fsData ids, ReceiveCallback RPCopenMailReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();	
					
					bodyD.Add("ids", ids);				
					
					// ids is wrapped alone under the ids key for openMail.
					App.eventHelper.SendRPC("openMail", new fsData(bodyD), RPCopenMailReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCopenMail");
			
		}
		
		/// <summary>
		/// 请求接受多个友情值
		/// /如果10没有ids的话，需要从serverMail中获取，并且发送id字段
		/// </summary>
		public static void RPCapproveEnergy(fsData ids, bool all, ReceiveCallback RPCapproveEnergyReceiveCallback) {

			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("ids", ids);
					bodyD.Add("all", new fsData(all));			
					
					// Same ids plus all body as RPCrequestEnergy, sent under the approveEnergy
					// name.
					App.eventHelper.SendRPC("approveEnergy", new fsData(bodyD), RPCapproveEnergyReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCapproveEnergy");
			
		}
		
		/// <summary>
		/// 当用户选择一条邮件并把它删除
		/// </summary>
		public static void RPCrmMail(fsData ids, string all, ReceiveCallback RPCrmMailReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
		
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();			
					
					bodyD.Add("ids", ids);					
					// Here all is a string, so the server receives a string value under all, not
					// the boolean that the other ids/all helpers send.
					bodyD.Add("all", new fsData(all));
					
					App.eventHelper.SendRPC("rmMail", new fsData(bodyD), RPCrmMailReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCrmMail");
			
		}
		
		/// <summary>
		/// 拉取活动数据, v为版本号
		/// </summary>
		public static void RPCpullActData(int v, ReceiveCallback RPCpullActDataReceiveCallback) {
			
			App.loadingView.SetLoading(true, false, false);
			
			App.eventHelper.TrySynchronize(
				delegate(bool success) {
				
					Dictionary<string, fsData> bodyD = new Dictionary<string, fsData>();	
					
					// v is an int here, while the other v-carrying requests take a long.
					bodyD.Add("v", new fsData(v));	
					
					App.eventHelper.SendRPC("pullActData", new fsData(bodyD), RPCpullActDataReceiveCallback,
						SendCallback, NotReachableCallback);

				}, "RPCpullActData");
			
		}
		
		/// <summary>
		/// 处理从服务器收到的错误消息
		/// 统一处理从服务器返回的消息
		/// </summary>		
		public static void RPCmailsWrong(string type) {
				
			// For example, "409" shows "409 : " followed by the already-claimed message. An
			// unlisted code such as "500" goes to UnknownWrong and shows the unknown-error prefix
			// followed by 500.
			if(type.Equals("404")) {
				App.ShowFlapWords(type + " : 有邮件找不到或者已经过期");
			} else if(type.Equals("409")) {
				App.ShowFlapWords(type + " : 有邮件已经领取过了");
			} else if(type.Equals("412")) {
				App.ShowFlapWords(type + " : 体力邮件达到领取限制");
			} else {
				UnknownWrong(type);
			}
			
		}
		
		#endregion
		

		#endregion
		
		#region some util functions
		
		/// <summary>
		/// when recieve error code, do something to register error information
		/// </summary>
		private static void SendCallback (bool success, int sid, string type, fsData body) {
				
				// Only a failed send is handled: the overlay is hidden and the send-failure
				// message is shown. On success nothing happens here, so the overlay the caller
				// raised is left up.
				if(!success) {
					App.loadingView.SetLoading(false, false, false);
					App.ShowFlapWords("网络发送失败");	
					return;
				}

							
		}
		
		/// <summary>
		/// Has the same effect as NotReachableCallback: it hides the overlay and shows the
		/// connection-failed message.
		/// </summary>
		public static void NotConnectCallback() {
			
			App.loadingView.SetLoading(false, false, false);
			App.ShowFlapWords("连接失败");		
			
		}
		
		/// <summary>
		/// Passed to every SendNonCachableEvent and SendRPC call in this class except
		/// RPClevelRank's.
		/// </summary>
		public static void NotReachableCallback() {
			
			App.loadingView.SetLoading(false, false, false);
			App.ShowFlapWords("连接失败");
			
		}
		
		/// <summary>
		/// The fallback for both *Wrong methods: it shows the unknown-error prefix followed by the
		/// raw code.
		/// </summary>
		public static void UnknownWrong(string type) {
			App.ShowFlapWords("未知错误: " + type);
		}
		
		#endregion
	
	}
}
