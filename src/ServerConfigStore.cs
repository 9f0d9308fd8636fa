/*
 * Describes game servers for serialization. ServersConfig maps an integer key to each
 * ServerConfig, which carries an id, sequence number, zone, group, category, name, message,
 * address and status.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

[fsObject]
public class ServersConfig
{
	/// <summary>
	/// Nothing here ties the key to the entry's id field.
	/// </summary>
	public Dictionary<int, ServerConfig> servers = new Dictionary<int, ServerConfig>();
}

[fsObject]
public class ServerConfig
{
	public int id;
	public int seq;
	public string zone;
	public string group_name;
	public string category;
	public string name;
	public string message;
	public string addr;
	public string status;
}
