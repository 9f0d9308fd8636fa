/*
 * Holds client configuration: version numbers, download addresses, notice, service keys and the
 * game server list, along with the server entry type. ClientInfo can be written to and read from a
 * SerializationInfo by name, cloned, and compared to another copy through Changed, which looks
 * only at version counters. DetermineMainServer picks a random server index that mainServer reads.
 * That index is neither serialized nor cloned, so each instance must choose it again.
 */
using System;
using System.Text;
using System.Linq;
using UnityEngine;
using Callavik.Promise;
using Callavik.Tools;

namespace Callavik.Center
{
    [Serializable]
    public class ClientInfo : ICloneable
    {
        public const int VERSION = 0;

        public string tdAppId = string.Empty;
        public string dsn = string.Empty;
        public string clientEnvironment = "PRODUCTION";
        public string survey = string.Empty;

        public string centerAddress = string.Empty;
        public string centerApiKey = string.Empty;

        public int major, minor, patch, release;

        public string[] downloadUrls;

        public string notice = string.Empty;
        public int noticeVersion;

        public string notifyUrl = string.Empty;

        public string weChatAppKey = string.Empty;
        public string weChatUrl = string.Empty;

        public int serversVersion;
        public ServerInfo[] servers;

        /// <summary>
        /// Starts at 0, so mainServer returns the first server until DetermineMainServer picks
        /// another.
        /// </summary>
        [NonSerialized]
        private int _mainServerIndex;

        public ClientInfo()
        {
        }

        protected ClientInfo(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            tdAppId = info.GetString("tdAppId");
            dsn = info.GetString("dsn");
            survey = info.GetString("survey");

            centerAddress = info.GetString("centerAddress");
            centerApiKey = info.GetString("centerApiKey");

            major = info.GetInt32("major");
            minor = info.GetInt32("minor");
            patch = info.GetInt32("patch");
            release = info.GetInt32("release");

            clientEnvironment = info.GetString("environment");

            // The list travels as one comma-joined string, the form GetObjectData writes.
            downloadUrls = info.GetString(
                "downloadUrls").Split(',');

            noticeVersion = info.GetInt32("noticeVersion");
            notice = info.GetString("notice");

            notifyUrl = info.GetString("notifyUrl");

            serversVersion = info.GetInt32("serversVersion");
            servers = (ServerInfo[])info.GetValue(
                "servers", typeof(ServerInfo[]));
        }

        public ServerInfo mainServer
        {
            get
            {
                // Returns null instead of throwing when there are no servers or the stored index
                // is past the end, e.g. after servers is replaced by a shorter array.
                if (servers == null || _mainServerIndex >= servers.Length)
                    return null;
                return servers[_mainServerIndex];
            }
        }

        public string versionLabel
        {
            get
            {
                return string.Format(
                    "{0}.{1}.{2}.{3}",
                    major, minor, patch, release
                );
            }
        }

        public virtual void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("_v", VERSION);
            info.AddValue("centerAddress", centerAddress);
            info.AddValue("centerApiKey", centerApiKey);
            info.AddValue("major", major);
            info.AddValue("minor", minor);
            info.AddValue("patch", patch);
            info.AddValue("release", release);
            info.AddValue("clientEnvironment", clientEnvironment);
            info.AddValue("downloadUrls",
                (downloadUrls != null ?
                    string.Join(",", downloadUrls) :
                    string.Empty));
            info.AddValue("noticeVersion", noticeVersion);
            info.AddValue("notice", notice);
            info.AddValue("notifyUrl", notifyUrl);
            info.AddValue("serversVersion", serversVersion);
            // A null server list is written as an empty array, so reading it back yields a
            // non-null value.
            info.AddValue("servers",
                (servers != null ? servers : new ServerInfo[0]));
            // Serializing also draws a fresh main server index as a side effect.
            DetermineMainServer();
        }

        public string PickDownloadUrl()
        {
            // Rotates through downloadUrls by elapsed whole seconds rather than a random draw; see
            // RandomTools.PseudoSample.
            return RandomTools.PseudoSample(downloadUrls);
        }

        public void DetermineMainServer()
        {
            if (servers != null && servers.Length > 1)
            {
                var rand = UnityEngine.Random.value;
                // Random.value can return exactly 1.0, which would make the index equal to
                // servers.Length, so it is mapped to 0. For 3 servers, rand 0.7 gives floor(2.1) =
                // 2.
                if (rand >= 1.0f)
                    rand = 0;
                _mainServerIndex = Mathf.FloorToInt(servers.Length * rand);
            }
            else
            {
                // With a null list or at most one server the index is 0, and mainServer still
                // returns null for an empty or null list.
                _mainServerIndex = 0;
            }
        }

        public bool Changed(ClientInfo info)
        {
            // A missing previous copy counts as a change.
            if (info == null)
                return true;
            // Only the four version parts and the notice and server-list counters are compared.
            // Edits to URLs, keys or notice text with unchanged counters report no change.
            return
                major != info.major ||
                minor != info.minor ||
                patch != info.patch ||
                release != info.release ||
                noticeVersion != info.noticeVersion ||
                (serversVersion != info.serversVersion);
        }

        public object Clone()
        {
            // The arrays are copied, but the ServerInfo objects inside servers are shared with the
            // original, and the main server index is not carried over.
            return new ClientInfo
            {
                tdAppId = this.tdAppId,
                survey = this.survey,
                weChatAppKey = this.weChatAppKey,
                weChatUrl = this.weChatUrl,
                centerAddress = this.centerAddress,
                centerApiKey = this.centerApiKey,
                major = this.major,
                minor = this.minor,
                patch = this.patch,
                release = this.release,
                dsn = this.dsn,
                clientEnvironment = this.clientEnvironment,
                downloadUrls = (this.downloadUrls != null) ?
                    (string[])this.downloadUrls.Clone() : null,
                noticeVersion = this.noticeVersion,
                notice = this.notice,
                notifyUrl = this.notifyUrl,
                serversVersion = this.serversVersion,
                servers = (this.servers != null) ?
                    (ServerInfo[])this.servers.Clone() : null
            };
        }
    }

    [Serializable]
    public class ServerInfo
    {
        public readonly int id;
        public readonly string addr;
        public readonly string status;

        public ServerInfo(int id, string addr, string status)
        {
            this.id = id;
            this.addr = addr;
            this.status = status;
        }

        public const string NORMAL = "正常";
        public const string MAINTAINANCE = "维护";
        public const string NEW = "新服";
        public const string FEATURED = "推荐";
        public const string HOT = "火爆";
        public const string HALTED = "停机";
        public const string WHITELIST = "白名单";

        public bool active
        {
            // Only MAINTAINANCE and HALTED make a server inactive; any other status string,
            // including ones outside these constants, counts as active.
            get { return (status != MAINTAINANCE && status != HALTED); }
        }

        public override string ToString()
        {
            // The id is padded to two digits, e.g. id 7 gives "S07" followed by a space and the
            // address.
            return string.Format("S{0} {1}", id.ToString("D2"), addr);
        }
    }
}
