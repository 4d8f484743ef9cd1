// Stand-in for Microsoft SQL Server, as DatabaseModel.DatabaseGateway reaches it through
// System.Data.SqlClient: a TDS listener on loopback whose batches run on a SQLite file.
//   mono Servers.exe sql <dataFolder>
// reads the Main connection of <dataFolder>/settings_database.xml (port from Server="localhost,PORT",
// DbName, UserName, Password), opens <dataFolder>/database.sqlite (created from
// <dataFolder>/database_schema.sql when missing), listens on 127.0.0.1 and [::1] at that port and
// prints one line when it is ready. It runs until it is killed. The protocol is in SqlServerSession.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Mono.Data.Sqlite;

namespace Servers
{
    internal static class SqlServer
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono Servers.exe sql <dataFolder>");
                return 2;
            }
            string dataFolder = args[1];

            XmlDocument settings = new XmlDocument();
            settings.XmlResolver = null;
            settings.Load(Path.Combine(dataFolder, "settings_database.xml"));
            XmlElement main = (XmlElement)settings.SelectSingleNode("/DbConnections/Main");
            string server = main.GetAttribute("Server");
            int comma = server.IndexOf(',');
            int port = comma < 0 ? 1433 : int.Parse(server.Substring(comma + 1).Trim());

            string databaseFile = Path.Combine(dataFolder, "database.sqlite");
            if (!File.Exists(databaseFile))
            {
                CreateDatabase(databaseFile, Path.Combine(dataFolder, "database_schema.sql"));
            }

            SqlServerSession.DatabaseName = main.GetAttribute("DbName");
            SqlServerSession.UserName = main.GetAttribute("UserName");
            SqlServerSession.Password = main.GetAttribute("Password");
            SqlServerSession.ConnectionString = "Data Source=" + databaseFile;

            // SqlClient resolves "localhost" and may try either loopback address.
            List<TcpListener> listeners = new List<TcpListener>();
            listeners.Add(new TcpListener(IPAddress.Loopback, port));
            if (Socket.OSSupportsIPv6)
            {
                listeners.Add(new TcpListener(IPAddress.IPv6Loopback, port));
            }
            List<Thread> threads = new List<Thread>();
            foreach (TcpListener listener in listeners)
            {
                try
                {
                    listener.Start();
                }
                catch (SocketException ex)
                {
                    if (listener.LocalEndpoint.AddressFamily == AddressFamily.InterNetwork)
                    {
                        throw;
                    }
                    // No IPv6 loopback on this machine: IPv4 alone serves "localhost".
                    Console.Error.WriteLine("[::1]:{0} not available: {1}", port, ex.Message);
                    continue;
                }
                TcpListener accepting = listener;
                Thread thread = new Thread(() => Accept(accepting));
                thread.Start();
                threads.Add(thread);
            }

            Console.WriteLine("SQL Server stand-in ready on localhost,{0} (database {1} in {2})", port, SqlServerSession.DatabaseName, databaseFile);
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
            return 0;
        }

        private static void CreateDatabase(string databaseFile, string schemaFile)
        {
            string schema = File.ReadAllText(schemaFile);
            try
            {
                using (SqliteConnection connection = new SqliteConnection("Data Source=" + databaseFile))
                {
                    connection.Open();
                    using (SqliteCommand command = new SqliteCommand(schema, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                // No half-made database is left behind for the next start.
                File.Delete(databaseFile);
                throw;
            }
        }

        private static void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                SqlServerSession session = new SqlServerSession(client);
                Thread thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }
}
