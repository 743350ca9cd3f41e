/*
 * Plain data holders: a server endpoint with host and port kept as strings, and a named server
 * entry with a list of endpoints.
 */
using System.Collections.Generic;

public class ServerInfo
{
    public string host;
    public string port;
}

public class ServerList
{
    public string serverName;
    public string serverVersion;
    public string serverState;
    public string showNotify;
    public List<ServerInfo> list = new List<ServerInfo>();
}
