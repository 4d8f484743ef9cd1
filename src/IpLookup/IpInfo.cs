using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace IpLookup
{
    public static class IpInfo
    {
        //Whois server constants
        public const string ARIN_WHOIS_SERVER = "whois.arin.net";
        public const string RIPE_WHOIS_SERVER = "whois.ripe.net";
        public const string AFRINIC_WHOIS_SERVER = "whois.afrinic.net";
        public const string APNIC_WHOIS_SERVER = "whois.apnic.net";
        public const string LACNIC_WHOIS_SERVER = "whois.lacnic.net";
        
        //This represents the size of the local cache
        public const int CACHE_SIZE = 100 * 1024;


        //This dictionary holds the RIR Whois information
        private static Dictionary<string, string> m_rirInfoCache = new Dictionary<string, string>();
        //this dictionary holds Host Entries
        private static Dictionary<string, IPHostEntry> m_hostEntries = new Dictionary<string, IPHostEntry>();
        //this dictionary holds HostAddresses
        private static Dictionary<string, IPAddress> m_hostAddr = new Dictionary<string, IPAddress>();
        //this dictionary holds host whois information
        private static Dictionary<string, string> m_hostInfo = new Dictionary<string, string>();
        //this dictionary holds ip whois information
        private static Dictionary<string, string> m_ipInfo = new Dictionary<string, string>();

        /// <summary>
        /// This method returns RIR WHOIS information for the specifed IP address
        /// </summary>
        /// <param name="ip">IP address</param>
        /// <returns>Whois information</returns>
        public static string GetRirIpInfo(string ip)
        {
            ip=ip.Trim().ToLower(CultureInfo.InvariantCulture);
            //if the info is cached, return the cached copy
            if (m_rirInfoCache.ContainsKey(ip))
                return m_rirInfoCache[ip];

            //check if need to clear the cache
            ClearCache(false);

            //local variables
            string strRIR,strResult = "";
            string strToken = "";
            string strHost = "";

            // ARIN is asked first; a reply carrying ReferralServer hands the query on to the
            // regional registry named there.
            strRIR = WhoisQuery(ip, ARIN_WHOIS_SERVER);

            strResult = ip + " - ";

            // Each field is taken as the text after its label up to the next newline; a missing
            // label makes IndexOf return -1, so the search restarts near the start of the reply,
            // and a missing newline makes Substring throw, which this method does not catch. An
            // empty reply (no registry holds the address, or none answered) gives N/A.
            if (strRIR.Contains("ReferralServer:"))
            {

                #region Find the rwhois host/port inside the whois reply from RIR
                strHost = strRIR.Substring(strRIR.IndexOf("ReferralServer:") + "ReferralServer:".Length).Trim();
                strHost = strHost.Substring(0, strHost.IndexOf("\n")).Trim();
                strHost = strHost.Replace("whois://", "").Replace(":43", "");
                #endregion

                //do a whois query from the specifed rirwhois server
                strRIR = WhoisQuery(ip, strHost);
                // Referral hosts other than the four known servers, and a referral host that gives
                // no reply, add nothing, leaving the result as just "ip -".
                if (strRIR.Length > 0 && RIPE_WHOIS_SERVER == strHost)
                {
                    //Find the country token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("country:") + "country:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult += strToken;

                    //Find the netname token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("netname:") + "netname:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "," + strToken;

                    //Find the descr token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("descr:") + "descr:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "(" + strToken + ")";

                }

                if (strRIR.Length > 0 && AFRINIC_WHOIS_SERVER == strHost)
                {
                    //Find the country token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("country:") + "country:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult += strToken;

                    //Find the netname token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("netname:") + "netname:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "," + strToken;

                    //Find the descr token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("descr:") + "descr:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "(" + strToken + ")";

                }

                if (strRIR.Length > 0 && APNIC_WHOIS_SERVER == strHost)
                {
                    //Find the country token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("country:") + "country:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult += strToken;

                    //Find the netname token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("netname:") + "netname:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "," + strToken;

                    //Find the descr token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("descr:") + "descr:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "(" + strToken + ")";

                }

                // This registry reply labels the holder with ownerid and owner rather than netname
                // and descr.
                if (strRIR.Length > 0 && LACNIC_WHOIS_SERVER == strHost)
                {
                    //Find the country token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("country:") + "country:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult += strToken;

                    //Find the ownerid token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("ownerid:") + "ownerid:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "," + strToken;

                    //Find the owner token and read its value
                    strToken = strRIR.Substring(strRIR.IndexOf("owner:") + "owner:".Length).Trim();
                    strToken = strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                    strResult = strResult + "(" + strToken + ")";

                }
            }                
            else if (strRIR.Length > 0 && ! strRIR.Contains("Query terms are ambiguous."))
            {
                //Find the country token and read its value
               
                strToken=strRIR.Substring(strRIR.IndexOf("Country:") + "Country:".Length).Trim();
                strToken=strToken.Substring(0, strToken.IndexOf("\n")).Trim();
                strResult+=strToken;

                //Find the OrgID token and read its value
                strToken=strRIR.Substring(strRIR.IndexOf("OrgID:") + "OrgID:".Length).Trim();
                strToken=strToken.Substring(0,strToken.IndexOf("\n")).Trim();
                strResult = strResult + "," + strToken;

                //Find the OrgName token and read its value
                strToken=strRIR.Substring(strRIR.IndexOf("OrgName:") + "OrgName:".Length).Trim();
                strToken=strToken.Substring(0,strToken.IndexOf("\n")).Trim();
                strResult = strResult + "(" + strToken + ")";

            }
            else
            {
                strResult += "N/A";
            }

            //TRIM the resulting string
            strResult = strResult.Trim();
            //cache the results
            m_rirInfoCache[ip] = strResult;
            return strResult;
        }

        /// <summary>
        /// This method retrieves the hostname for the specified IP address
        /// </summary>
        /// <param name="ip">IP address</param>
        /// <returns>HostName</returns>
        public static string GetHostName(string ip)
        {
            ip=ip.Trim().ToLower(CultureInfo.InvariantCulture);
            //if the info is cached, return the cached copy
            if (m_hostEntries.ContainsKey(ip))
                return m_hostEntries[ip].HostName;

            //check if need to clear the cache
            ClearCache(false);

            // Dns.GetHostByAddress is tried first; if it throws, Dns.GetHostEntry is tried, and an
            // empty string is returned when both fail.
            try
            {
                //try to resolve host name
                IPHostEntry hostEntry = Dns.GetHostByAddress(ip.Trim());
                // The cached entry keeps the host name in its original case, so a cache hit may
                // return a different case than this first call.
                m_hostEntries[ip] = hostEntry;
                return hostEntry.HostName.ToLower(CultureInfo.InvariantCulture);
            }
            catch(Exception ex)
            {
                //try to resolve host name the new way, if the previous method is obsolete
                try
                {
                    IPHostEntry hostEntry = Dns.GetHostEntry(ip.Trim());
                    m_hostEntries[ip] = hostEntry;
                    return hostEntry.HostName.ToLower(CultureInfo.InvariantCulture);
                }
                catch (Exception ex2)
                {
                    //return empty string
                    return "";
                }
            }
        }


        /// <summary>
        /// Preforms a data query to a specifed server
        /// </summary>
        /// <param name="data">data to send</param>
        /// <param name="server">the server to query</param>
        /// <returns>Query Result</returns>
        public static string WhoisQuery(string data, string server)
        {
            // Each call opens one TCP connection to port 43 and reads until the server closes it;
            // any error gives an empty string.
            Socket socket = null;
            IPAddress ipAddr;
            string strResult = "";
            byte[] sBuffer = new byte[2048];

            try
            {
                //get the ip address for the specifed host
                ipAddr = GetHostAddr(server);

                //create a socket of the address's family (IPv4 or IPv6)
                socket = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                //connect to the WHOIS server
                socket.Connect(new IPEndPoint(ipAddr, 43));

                //notify the server what to query
                data += "\r\n";

                //send query buffer to the WHOIS serve
                socket.Send(Encoding.ASCII.GetBytes(data));

                // Data is appended a chunk of up to 2048 bytes at a time until Receive returns 0,
                // meaning the server has closed the connection.
                int nResult = socket.Receive(sBuffer);
                while (nResult > 0)
                {
                    strResult += Encoding.ASCII.GetString(sBuffer, 0, nResult);
                    nResult = socket.Receive(sBuffer);
                }
                //Close the socket
                socket.Close();
            }
            catch (Exception exc)
            {
                // A failed query and a server that sends nothing both yield the same empty string.
                strResult = "";
                if (socket != null)
                {
                    socket.Close();
                }
            }

            return strResult;
        }

        /// <summary>
        /// This method return the IP address for the specifed hostname
        /// </summary>
        /// <param name="hostName">host name</param>
        /// <returns>IP Address for the specifed host</returns>
        public static IPAddress GetHostAddr(string hostName)
        {
            hostName=hostName.Trim().ToLower(CultureInfo.InvariantCulture);
            //if the info is cached, return the cached copy
            if(m_hostAddr.ContainsKey(hostName))
                return  m_hostAddr[hostName];

            //check if need to clear the cache
            ClearCache(false);

            try{
                IPAddress[] addrList = Dns.GetHostAddresses(hostName);
                if(addrList.Length > 0)
                {
                    m_hostAddr[hostName] = addrList[0];
                    return m_hostAddr[hostName];
                }
                else
                {
                    return new IPAddress(0);
                }

            }
            catch(Exception ex)
            {
                return new IPAddress(0);
            }

            
        }


        /// <summary>
        /// This method returns WHOIS information for the host name
        /// </summary>
        /// <param name="hostName">host name</param>
        /// <returns>host whois information</returns>
        public static string GetHostInfo(string hostName)
        {
            // The query server is built from the last label, e.g. "example.com" asks
            // "com.whois-servers.net".
            string server = ".whois-servers.net";
            string result = "";
            hostName=hostName.Trim().ToLower(CultureInfo.InvariantCulture);
            //if the info is cached, return the cached copy
            if (m_hostInfo.ContainsKey(hostName))
                return m_hostInfo[hostName];

            //check if need to clear the cache
            ClearCache(false);
            try
            {
                string domain = hostName.Substring(hostName.LastIndexOf('.')+1).Trim();
                if(domain.Length > 0)
                {
                    server = domain + server;
                    result=WhoisQuery(hostName,server);
                }
                else
                {
                    result="";
                }
            }
            catch (Exception ex)
            {
                result="";
            }

            // Only registrant organization and registrar lines are kept, joined by commas with
            // empty values skipped; an empty result is still cached.
            string[] tokens=result.Split(new string[]{"\n"},StringSplitOptions.RemoveEmptyEntries);
            result="";

            foreach(string token in tokens)
            {
                if (token.ToLower(CultureInfo.InvariantCulture).Contains("registrant organization:") || token.ToLower(CultureInfo.InvariantCulture).Contains("registrar:"))
                {
                    //if this is an empty token, skip it
                    string symbol=token.Substring(token.IndexOf(":") + 1).Trim();
                    if(symbol.Length>0)
                    {
                        if(result.Length>0)
                            result+=",";
                        result+=token.Substring(token.IndexOf(":")+1).Trim();
                    }
                }
            }
            
            m_hostInfo[hostName] = result;
            return result;
        }


        /// <summary>
        /// Combines the registry summary with the reverse lookup and that domain's whois holder;
        /// the combined text is cached under the IP.
        /// </summary>
        public static string GetIpInfo(string ip)
        {
            ip=ip.Trim().ToLower(CultureInfo.InvariantCulture);
            //if the info is cached, return the cached copy
            if (m_ipInfo.ContainsKey(ip))
                return m_ipInfo[ip];

            //check if need to clear the cache
            ClearCache(false);

            string ipInfo=GetRirIpInfo(ip);

            // An empty registry summary empties every cache; this is the only caller that forces a
            // clear.
            if (ipInfo.Length == 0)
            {
                ClearCache(true);
                return ipInfo;
            }
            
            try
            {
                string hostName = GetHostName(ip).Trim();
                if (hostName.Length > 0 && hostName != ip)
                {

                    //append the hostname to the ip info
                    ipInfo = ipInfo + "\n" + hostName;

                    //check if we can shrink the hostname
                    if (hostName.IndexOf(".") != hostName.LastIndexOf("."))
                    {
                        // Drops leading labels until only one dot remains, e.g. "a.b.example.com"
                        // becomes "example.com".
                        while (hostName.IndexOf(".") != hostName.LastIndexOf("."))
                            hostName = hostName.Substring(hostName.IndexOf(".") + 1);
                        ipInfo = ipInfo + "(" + hostName + ")";
                    }

                    //get the host info
                    string hostInfo = GetHostInfo(hostName);
                    if (hostInfo.Length > 0)
                    {
                        ipInfo = ipInfo + " - " + hostInfo;                       
                    }
                }
            }
            catch (Exception ex)
            { 
            }
            m_ipInfo[ip] = ipInfo;
            return ipInfo;
        }

        /// <summary>
        /// This method clears the local cache
        /// </summary>
        /// <param name="force">force to clear it (don't check the cache size)</param>
        private static void ClearCache(bool force)
        {
            // The limit of 102400 applies to the total entry count of all five caches; once it is
            // passed, every cache is emptied at once instead of removing the oldest entries.
            if (m_rirInfoCache.Count +
               m_hostInfo.Count +
               m_hostAddr.Count +
               m_hostEntries.Count +
               m_ipInfo.Count > CACHE_SIZE || force)
            {
                m_rirInfoCache.Clear();
                m_hostInfo.Clear();
                m_hostAddr.Clear();
                m_hostEntries.Clear();
                m_ipInfo.Clear();
            }
            return;
        }
    }
}
