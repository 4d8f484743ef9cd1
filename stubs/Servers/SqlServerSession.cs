// Stand-in for Microsoft SQL Server: one client connection of the TDS listener (SqlServer.cs), the
// part of TDS 7.4 (MS-TDS) that Mono's System.Data.SqlClient uses for DatabaseGateway:
// pre-login (no encryption, no MARS), login7 with a SQL login checked against
// settings_database.xml, SQL batches run on SQLite, transaction manager requests (begin, commit,
// rollback), attention. A SQLite error comes back as an ERROR token, so the client throws
// SqlException.
// The only T-SQL form translated is the N'...' literal. Result column types: a column declared in
// the schema keeps its declared type (INT, DATETIME, NVARCHAR, FLOAT, ...); a computed column
// (SUM, COUNT, MAX, ...) takes the type of its values. Whole numbers are INT, or BIGINT where a
// value or the declaration needs it; text is NVARCHAR(4000), or NVARCHAR(MAX) where a value is
// longer; a column of NULLs only is INT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace Servers
{
    /// <summary>
    /// Serves one client socket. Run reads each TDS message with ReadMessage and answers pre-login
    /// and login7; only after a successful login has opened the SQLite connection does it run
    /// batches and transaction requests on it and acknowledge attention. Replies are built as token
    /// streams in memory by Tokens and its helpers (Done, Error, EnvChange, ResultSet), and Send
    /// cuts them into packets of the size agreed at login. A result set is buffered whole before
    /// its column metadata is written, because each column's TDS type is picked from its values.
    /// The statics DatabaseName, UserName, Password and ConnectionString must be set before the
    /// first session starts, and the spid in each reply header is counted up per session from 51.
    /// </summary>
    internal class SqlServerSession
    {
        public static string DatabaseName;
        public static string UserName;
        public static string Password;
        public static string ConnectionString;

        private const byte PacketSqlBatch = 0x01;
        private const byte PacketReply = 0x04;
        private const byte PacketAttention = 0x06;
        private const byte PacketTransaction = 0x0E;
        private const byte PacketLogin7 = 0x10;
        private const byte PacketPreLogin = 0x12;

        private const ushort DoneFinal = 0x0000;
        private const ushort DoneMore = 0x0001;
        private const ushort DoneError = 0x0002;
        private const ushort DoneCount = 0x0010;
        private const ushort DoneAttention = 0x0020;

        private const ushort CmdSelect = 0xC1;
        private const ushort CmdInsert = 0xC3;
        private const ushort CmdDelete = 0xC4;
        private const ushort CmdUpdate = 0xC5;

        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);
        private static int sessionCount;

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly int spid;
        private int packetSize = 4096;
        private SqliteConnection database;
        private long transactionId;
        private bool inTransaction;

        public SqlServerSession(TcpClient client)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.spid = 50 + System.Threading.Interlocked.Increment(ref sessionCount);
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    byte status;
                    byte[] message = ReadMessage(out type, out status);
                    if (message == null)
                    {
                        break;
                    }

                    // A pooled connection's next request asks for a fresh session.
                    if ((status & 0x08) != 0 && inTransaction)
                    {
                        Execute("ROLLBACK");
                        inTransaction = false;
                    }

                    if (type == PacketPreLogin)
                    {
                        Send(PreLoginReply());
                    }
                    else if (type == PacketLogin7)
                    {
                        if (!Login(message))
                        {
                            break;
                        }
                    }
                    else if (database == null)
                    {
                        break;
                    }
                    else if (type == PacketSqlBatch)
                    {
                        int headersLength = BitConverter.ToInt32(message, 0);
                        Send(Batch(Encoding.Unicode.GetString(message, headersLength, message.Length - headersLength)));
                    }
                    else if (type == PacketTransaction)
                    {
                        Send(Transaction(message));
                    }
                    else if (type == PacketAttention)
                    {
                        // Requests run one after the other, so the request to cancel has already
                        // been answered: only the acknowledgement is left.
                        Send(Tokens(w => Done(w, DoneAttention, 0, 0)));
                    }
                    else
                    {
                        Send(Tokens(w =>
                        {
                            Error(w, 50000, 16, "The SQL Server stand-in does not take requests of type " + type + ".");
                            Done(w, DoneError, 0, 0);
                        }));
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            finally
            {
                // Closing the SQLite connection rolls back a transaction left open.
                if (database != null)
                {
                    database.Dispose();
                }
                client.Close();
            }
        }

        #region Requests

        private byte[] PreLoginReply()
        {
            // Options VERSION, ENCRYPTION (not supported), INSTOPT (matched), MARS (off), then
            // their data after the 0xFF terminator.
            MemoryStream data = new MemoryStream();
            data.Write(new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, 0, 6);
            data.WriteByte(0x02);
            data.WriteByte(0x00);
            data.WriteByte(0x00);
            byte[][] options = { new byte[] { 0x00, 6 }, new byte[] { 0x01, 1 }, new byte[] { 0x02, 1 }, new byte[] { 0x04, 1 } };
            MemoryStream reply = new MemoryStream();
            int offset = options.Length * 5 + 1;
            foreach (byte[] option in options)
            {
                reply.WriteByte(option[0]);
                reply.WriteByte((byte)(offset >> 8));
                reply.WriteByte((byte)offset);
                reply.WriteByte(0);
                reply.WriteByte(option[1]);
                offset += option[1];
            }
            reply.WriteByte(0xFF);
            data.WriteTo(reply);
            return reply.ToArray();
        }

        private bool Login(byte[] message)
        {
            string user = LoginText(message, 40);
            byte[] password = new byte[Word(message, 46) * 2];
            for (int i = 0; i < password.Length; i++)
            {
                int b = message[Word(message, 44) + i] ^ 0xA5;
                password[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
            }
            string catalog = LoginText(message, 68);

            if (!string.Equals(user, UserName, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(password) != Password)
            {
                Send(Tokens(w =>
                {
                    Error(w, 18456, 14, "Login failed for user '" + user + "'.");
                    Done(w, DoneError, 0, 0);
                }));
                return false;
            }
            if (catalog.Length > 0 && !string.Equals(catalog, DatabaseName, StringComparison.OrdinalIgnoreCase))
            {
                Send(Tokens(w =>
                {
                    Error(w, 4060, 11, "Cannot open database \"" + catalog + "\" requested by the login. The login failed.");
                    Done(w, DoneError, 0, 0);
                }));
                return false;
            }

            database = new SqliteConnection(ConnectionString);
            database.Open();

            int requested = BitConverter.ToInt32(message, 8);
            int newPacketSize = requested >= 512 && requested <= 32767 ? requested : packetSize;
            Send(Tokens(w =>
            {
                EnvChange(w, 1, BVarchar(DatabaseName), BVarchar("master"));
                EnvChange(w, 7, BVarbyte(Collation), BVarbyte(new byte[0]));
                WithLength(w, 0xAD, body =>
                {
                    body.Write((byte)1);
                    body.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                    // The server name and version in LOGINACK are fixed values, where a real
                    // server reports its own.
                    body.Write(BVarchar("SQL Server stand-in"));
                    body.Write(new byte[] { 11, 0, 0x08, 0x34 });
                });
                EnvChange(w, 4, BVarchar(newPacketSize.ToString()), BVarchar(packetSize.ToString()));
                Done(w, DoneFinal, 0, 0);
            }));
            packetSize = newPacketSize;
            return true;
        }

        private byte[] Transaction(byte[] message)
        {
            int headersLength = BitConverter.ToInt32(message, 0);
            int request = Word(message, headersLength);
            return Tokens(w =>
            {
                try
                {
                    // Only begin, commit and rollback are handled, and the flag by which a commit
                    // or rollback asks to begin a new transaction is not read. A real server also
                    // takes other request types, such as save points, which here come back as
                    // error 50000.
                    if (request == 5)
                    {
                        Execute("BEGIN");
                        inTransaction = true;
                        transactionId++;
                        EnvChange(w, 8, BVarbyte(BitConverter.GetBytes(transactionId)), BVarbyte(new byte[0]));
                    }
                    else if (request == 7 || request == 8)
                    {
                        Execute(request == 7 ? "COMMIT" : "ROLLBACK");
                        inTransaction = false;
                        EnvChange(w, (byte)(request == 7 ? 9 : 10), BVarbyte(new byte[0]), BVarbyte(BitConverter.GetBytes(transactionId)));
                    }
                    else
                    {
                        throw new NotSupportedException("The SQL Server stand-in does not take transaction requests of type " + request + ".");
                    }
                    Done(w, DoneFinal, 0, 0);
                }
                catch (Exception ex)
                {
                    Error(w, 50000, 16, OneLine(ex.Message));
                    Done(w, DoneError, 0, 0);
                }
            });
        }

        private byte[] Batch(string text)
        {
            string sql = Translate(text);
            return Tokens(w =>
            {
                try
                {
                    int affected;
                    using (SqliteCommand command = new SqliteCommand(sql, database))
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                            {
                                ResultSet(w, reader);
                            }
                        }
                        while (reader.NextResult());
                        affected = reader.RecordsAffected;
                    }

                    string verb = sql.TrimStart().Split(new char[] { ' ', '\t', '\r', '\n' }, 2)[0].ToUpperInvariant();
                    ushort doneCommand = verb == "INSERT" ? CmdInsert : verb == "DELETE" ? CmdDelete : verb == "UPDATE" ? CmdUpdate : (ushort)0;
                    if (doneCommand != 0)
                    {
                        Done(w, DoneCount, doneCommand, Math.Max(affected, 0));
                    }
                    else
                    {
                        Done(w, DoneFinal, 0, 0);
                    }
                }
                catch (Exception ex)
                {
                    // Every SQLite failure comes back as error 50000 with severity 16, whatever
                    // SQLite reported; a real server gives its own error number for each kind of
                    // failure.
                    Error(w, 50000, 16, OneLine(ex.Message));
                    Done(w, DoneError, 0, 0);
                }
            });
        }

        private void Execute(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, database))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SQLite's "SQLite error" line and its message, as one line.
        /// </summary>
        private static string OneLine(string message)
        {
            return string.Join(": ", message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Drops the N of N'...' literals; everything else goes to SQLite as it is.
        /// </summary>
        private static string Translate(string sql)
        {
            StringBuilder result = new StringBuilder(sql.Length);
            bool inString = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString && (c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''
                    && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_')))
                {
                    continue;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        #endregion

        #region Result sets

        private static void ResultSet(BinaryWriter w, SqliteDataReader reader)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }

            char[] kinds = new char[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                kinds[i] = Kind(reader.GetDataTypeName(i), rows, i);
                w.Write((uint)0);
                w.Write((ushort)0x0001);
                switch (kinds[i])
                {
                    case 'i':
                        w.Write(new byte[] { 0x26, 4 });
                        break;
                    case 'l':
                        w.Write(new byte[] { 0x26, 8 });
                        break;
                    case 'f':
                        w.Write(new byte[] { 0x6D, 8 });
                        break;
                    case 'd':
                        w.Write(new byte[] { 0x6F, 8 });
                        break;
                    default:
                        w.Write((byte)0xE7);
                        w.Write((ushort)(kinds[i] == 'm' ? 0xFFFF : 8000));
                        w.Write(Collation);
                        break;
                }
                w.Write(BVarchar(reader.GetName(i)));
            }

            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    Value(w, kinds[i], row[i]);
                }
            }
            Done(w, (ushort)(DoneMore | DoneCount), CmdSelect, rows.Count);
        }

        /// <summary>
        /// i INT, l BIGINT, f FLOAT, d DATETIME, s NVARCHAR(4000), m NVARCHAR(MAX).
        /// </summary>
        private static char Kind(string declared, List<object[]> rows, int column)
        {
            string type = (declared ?? "").ToUpperInvariant();
            char kind = 'i';
            if (type.Contains("INT"))
            {
                kind = type.Contains("BIGINT") ? 'l' : 'i';
            }
            else if (type.Contains("CHAR") || type.Contains("TEXT") || type.Contains("CLOB"))
            {
                kind = 's';
            }
            else if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB") || type.Contains("DEC") || type.Contains("NUM"))
            {
                kind = 'f';
            }
            else if (type.Contains("DATE") || type.Contains("TIME"))
            {
                kind = 'd';
            }
            else
            {
                foreach (object[] row in rows)
                {
                    object value = row[column];
                    if (value is DBNull)
                    {
                        continue;
                    }
                    kind = value is long || value is int ? 'i' : value is double ? 'f' : value is DateTime ? 'd' : 's';
                    break;
                }
            }

            foreach (object[] row in rows)
            {
                object value = row[column];
                if (kind == 'i' && !(value is DBNull))
                {
                    long number = Convert.ToInt64(value);
                    if (number < int.MinValue || number > int.MaxValue)
                    {
                        kind = 'l';
                    }
                }
                else if (kind == 's' && !(value is DBNull) && Convert.ToString(value).Length > 4000)
                {
                    kind = 'm';
                }
            }
            return kind;
        }

        private static void Value(BinaryWriter w, char kind, object value)
        {
            bool isNull = value is DBNull;
            switch (kind)
            {
                case 'i':
                    w.Write((byte)(isNull ? 0 : 4));
                    if (!isNull)
                    {
                        w.Write(Convert.ToInt32(value));
                    }
                    break;
                case 'l':
                    w.Write((byte)(isNull ? 0 : 8));
                    if (!isNull)
                    {
                        w.Write(Convert.ToInt64(value));
                    }
                    break;
                case 'f':
                    w.Write((byte)(isNull ? 0 : 8));
                    if (!isNull)
                    {
                        w.Write(Convert.ToDouble(value));
                    }
                    break;
                case 'd':
                    w.Write((byte)(isNull ? 0 : 8));
                    if (!isNull)
                    {
                        // Days since 1900-01-01, then three-hundredths of a second since midnight.
                        DateTime time = Convert.ToDateTime(value);
                        long ticks = (long)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3);
                        int days = (time.Date - SqlEpoch).Days;
                        if (ticks >= 300L * 86400)
                        {
                            ticks -= 300L * 86400;
                            days++;
                        }
                        w.Write(days);
                        w.Write((uint)ticks);
                    }
                    break;
                case 'm':
                    if (isNull)
                    {
                        w.Write(ulong.MaxValue);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                        w.Write((ulong)text.Length);
                        if (text.Length > 0)
                        {
                            w.Write((uint)text.Length);
                            w.Write(text);
                        }
                        w.Write((uint)0);
                    }
                    break;
                default:
                    if (isNull)
                    {
                        w.Write((ushort)0xFFFF);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                        w.Write((ushort)text.Length);
                        w.Write(text);
                    }
                    break;
            }
        }

        #endregion

        #region Tokens

        private static byte[] Tokens(Action<BinaryWriter> write)
        {
            MemoryStream buffer = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(buffer))
            {
                write(w);
            }
            return buffer.ToArray();
        }

        private static void WithLength(BinaryWriter w, byte token, Action<BinaryWriter> write)
        {
            byte[] body = Tokens(write);
            w.Write(token);
            w.Write((ushort)body.Length);
            w.Write(body);
        }

        private static void Done(BinaryWriter w, ushort status, ushort command, long rows)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(rows);
        }

        private static void Error(BinaryWriter w, int number, byte severity, string message)
        {
            WithLength(w, 0xAA, body =>
            {
                body.Write(number);
                body.Write((byte)1);
                body.Write(severity);
                body.Write((ushort)message.Length);
                body.Write(Encoding.Unicode.GetBytes(message));
                body.Write(BVarchar("localhost"));
                body.Write(BVarchar(""));
                // The line number is always 1 and the procedure name is empty, where a real server
                // reports the line of the batch at which the error arose.
                body.Write(1);
            });
        }

        private static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            WithLength(w, 0xE3, body =>
            {
                body.Write(type);
                body.Write(newValue);
                body.Write(oldValue);
            });
        }

        private static byte[] BVarchar(string text)
        {
            byte[] result = new byte[1 + text.Length * 2];
            result[0] = (byte)text.Length;
            Encoding.Unicode.GetBytes(text, 0, text.Length, result, 1);
            return result;
        }

        private static byte[] BVarbyte(byte[] data)
        {
            byte[] result = new byte[1 + data.Length];
            result[0] = (byte)data.Length;
            data.CopyTo(result, 1);
            return result;
        }

        private static int Word(byte[] data, int offset)
        {
            return data[offset] | (data[offset + 1] << 8);
        }

        /// <summary>
        /// A login7 string: its offset and its length in characters stand at position.
        /// </summary>
        private static string LoginText(byte[] message, int position)
        {
            return Encoding.Unicode.GetString(message, Word(message, position), Word(message, position + 2) * 2);
        }

        #endregion

        #region Packets

        /// <summary>
        /// Reads the packets of one message; null when the client has gone.
        /// </summary>
        private byte[] ReadMessage(out byte type, out byte status)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            status = 0;
            while (true)
            {
                if (!ReadFully(header))
                {
                    return null;
                }
                type = header[0];
                status |= header[1];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(body))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        private bool ReadFully(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends one reply message, split into packets of the agreed size.
        /// </summary>
        private void Send(byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(packetSize - 8, payload.Length - offset);
                byte[] packet = new byte[length + 8];
                packet[0] = PacketReply;
                packet[1] = (byte)(offset + length == payload.Length ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < payload.Length);
        }

        #endregion
    }
}
