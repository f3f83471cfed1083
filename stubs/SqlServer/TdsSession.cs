// Part of the SQL Server stand-in: one client connection, from prelogin to the end of the stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn
{
    public class TdsSession
    {
        private const byte SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, TransactionManager = 0x0E, Login7 = 0x10, PreLogin = 0x12;

        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly string _mariaDb;
        private MySqlConnection _connection;
        private MySqlTransaction _transaction;
        private long _transactionId;

        public TdsSession(TcpClient client, string mariaDb)
        {
            _client = client;
            _stream = client.GetStream();
            _mariaDb = mariaDb;
        }

        public void Run()
        {
            try
            {
                while (ReadMessage(out var type, out var message))
                {
                    switch (type)
                    {
                        case PreLogin: Send(0x04, TdsWriter.PreLoginResponse()); break;
                        case Login7: LogIn(message); break;
                        case SqlBatch: Send(0x04, Execute(ReadBatch(message), new List<MySqlParameter>(), false)); break;
                        case Rpc: ExecuteRpc(message); break;
                        case TransactionManager: Send(0x04, ManageTransaction(message)); break;
                        case Attention: Send(0x04, new TdsWriter().Done(0xFD, 0x0020, 0).ToArray()); break;
                        default: throw new InvalidDataException("Unbekannter TDS-Pakettyp " + type);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("Sitzung beendet: " + exception.Message);
            }
            finally
            {
                _connection?.Dispose();
                _client.Dispose();
            }
        }

        /// <summary>
        /// Reads the packets of one message up to the one marked end of message.
        /// </summary>
        private bool ReadMessage(out byte type, out byte[] message)
        {
            var body = new MemoryStream();
            type = 0;
            var header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header))
                {
                    message = null;
                    return false;
                }
                type = header[0];
                var data = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(data))
                    throw new IOException("Verbindung mitten im Paket beendet");
                body.Write(data, 0, data.Length);
                // Only the end-of-message bit of the status byte is read; the reset-connection
                // bits that SQL Server acts on are ignored, so nothing of the session state is
                // reset here.
                if ((header[1] & 0x01) != 0)
                {
                    message = body.ToArray();
                    return true;
                }
            }
        }

        private bool ReadExactly(byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var count = _stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                    return false;
                read += count;
            }
            return true;
        }

        private void Send(byte type, byte[] message)
        {
            // The packet size stays 4096 whatever the client asked for in its login, and bytes 4
            // and 5, where SQL Server puts its session id, are left zero.
            const int packetSize = 4096;
            var offset = 0;
            byte packetId = 1;
            do
            {
                var length = Math.Min(packetSize - 8, message.Length - offset);
                var last = offset + length >= message.Length;
                var packet = new byte[length + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = packetId++;
                Array.Copy(message, offset, packet, 8, length);
                _stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < message.Length);
            _stream.Flush();
        }

        /// <summary>
        /// Any user and password are taken; the database named in the login is the MariaDB
        /// database used.
        /// </summary>
        private void LogIn(byte[] login)
        {
            var databaseOffset = BitConverter.ToUInt16(login, 68);
            var databaseLength = BitConverter.ToUInt16(login, 70);
            var database = databaseLength > 0 ? Encoding.Unicode.GetString(login, databaseOffset, databaseLength * 2) : "master";
            _connection = new MySqlConnection(_mariaDb + ";Database=" + database + ";AllowUserVariables=false;UseAffectedRows=false");
            _connection.Open();
            using (var command = new MySqlCommand("SET SESSION sql_mode='MSSQL'", _connection))
                command.ExecuteNonQuery();
            Send(0x04, TdsWriter.LoginResponse(database));
        }

        private static string ReadBatch(byte[] message)
        {
            var headersLength = BitConverter.ToInt32(message, 0);
            return Encoding.Unicode.GetString(message, headersLength, message.Length - headersLength);
        }

        /// <summary>
        /// Only sp_executesql is served: its first parameter is the statement, the second the
        /// declarations, the rest the values.
        /// </summary>
        private void ExecuteRpc(byte[] message)
        {
            var reader = new TdsReader(message, BitConverter.ToInt32(message, 0));
            var nameLength = reader.UInt16();
            var procedure = nameLength == 0xFFFF ? (reader.UInt16() == 10 ? "sp_executesql" : "?") : reader.UnicodeString(nameLength);
            // The option flags of the RPC request are read and dropped.
            reader.UInt16();
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                Send(0x04, new TdsWriter().Error("Prozedur wird vom Stand-in nicht unterstützt: " + procedure).Done(0xFE, 0x0002, 0).ToArray());
                return;
            }

            string statement = null;
            var parameters = new List<MySqlParameter>();
            var index = 0;
            while (!reader.AtEnd)
            {
                var name = reader.UnicodeString(reader.Byte());
                // The status flags of each parameter are dropped, so output parameters are treated
                // as inputs and no values are returned for them, unlike on SQL Server.
                reader.Byte();
                var value = reader.ParameterValue();
                if (index == 0)
                    statement = (string)value;
                else if (index > 1)
                    parameters.Add(new MySqlParameter(name, value ?? DBNull.Value));
                index++;
            }
            Send(0x04, Execute(statement, parameters, true));
        }

        private byte[] Execute(string sql, List<MySqlParameter> parameters, bool inProcedure)
        {
            var writer = new TdsWriter();
            var doneToken = inProcedure ? (byte)0xFF : (byte)0xFD;
            try
            {
                using (var command = new MySqlCommand(SqlTranslator.Translate(sql), _connection, _transaction))
                {
                    command.Parameters.AddRange(parameters.ToArray());
                    using (var dataReader = command.ExecuteReader())
                    {
                        do
                        {
                            if (dataReader.FieldCount > 0)
                            {
                                var rows = writer.ResultSet(dataReader);
                                writer.Done(doneToken, 0x0011, rows);
                            }
                        } while (dataReader.NextResult());
                        if (dataReader.RecordsAffected >= 0)
                            writer.Done(doneToken, 0x0011, dataReader.RecordsAffected, CommandOf(sql));
                    }
                }
            }
            catch (MySqlException exception)
            {
                writer.Error(exception.Message).Done(doneToken, 0x0003, 0);
            }
            if (inProcedure)
                writer.ReturnStatus(0).Done(0xFE, 0x0000, 0);
            else
                writer.Done(0xFD, 0x0000, 0);
            return writer.ToArray();
        }

        private static ushort CommandOf(string sql)
        {
            var statement = sql.TrimStart().ToUpperInvariant();
            return statement.StartsWith("INSERT") ? (ushort)0xC3 : statement.StartsWith("DELETE") ? (ushort)0xC4 : (ushort)0xC5;
        }

        /// <summary>
        /// Begin, commit and rollback from SqlTransaction; the descriptor handed back is a running
        /// number.
        /// </summary>
        private byte[] ManageTransaction(byte[] message)
        {
            var request = BitConverter.ToUInt16(message, BitConverter.ToInt32(message, 0));
            var writer = new TdsWriter();
            switch (request)
            {
                case 5:
                    // The isolation level and the name that a begin request may carry are not
                    // read, so the transaction runs at MariaDB's default isolation.
                    _transaction = _connection.BeginTransaction();
                    writer.TransactionChange(8, ++_transactionId, true);
                    break;
                case 7:
                case 8:
                    if (request == 7) _transaction?.Commit(); else _transaction?.Rollback();
                    _transaction = null;
                    writer.TransactionChange((byte)(request + 2), _transactionId, false);
                    break;
                default:
                    writer.Error("Transaktionsanforderung wird vom Stand-in nicht unterstützt: " + request);
                    break;
            }
            return writer.Done(0xFD, 0x0000, 0).ToArray();
        }
    }
}
