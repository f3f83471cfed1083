// Part of the SQL Server stand-in: the tokens of the server's answers (TDS 7.4, little-endian).
using System;
using System.IO;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn
{
    public class TdsWriter
    {
        /// <summary>
        /// SQL_Latin1_General_CP1_CI_AS: SqlClient sends varchar parameters in its code page 1252.
        /// </summary>
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream _buffer = new MemoryStream();

        public byte[] ToArray() => _buffer.ToArray();

        /// <summary>
        /// Version 15.0, encryption not supported, so the login and all that follows go in plain
        /// text.
        /// </summary>
        public static byte[] PreLoginResponse()
        {
            byte[] version = { 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00 };
            var writer = new TdsWriter();
            const int options = 4, headerLength = options * 5 + 1;
            var dataOffset = headerLength;
            foreach (var (token, length) in new (byte, int)[] { (0x00, 6), (0x01, 1), (0x02, 1), (0x04, 1) })
            {
                writer.Byte(token).Byte((byte)(dataOffset >> 8)).Byte((byte)dataOffset).Byte((byte)(length >> 8)).Byte((byte)length);
                dataOffset += length;
            }
            writer.Byte(0xFF).Bytes(version).Byte(0x02).Byte(0x00).Byte(0x00);
            return writer.ToArray();
        }

        public static byte[] LoginResponse(string database)
        {
            var writer = new TdsWriter();
            writer.EnvironmentChange(1, w => w.BVarChar(database).BVarChar("master"));
            writer.EnvironmentChange(7, w => w.Byte((byte)Collation.Length).Bytes(Collation).Byte(0));
            writer.EnvironmentChange(4, w => w.BVarChar("4096").BVarChar("4096"));
            var loginAck = new TdsWriter().Byte(0x01).Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }).BVarChar("Microsoft SQL Server").Bytes(new byte[] { 0x0F, 0x00, 0x07, 0xD0 }).ToArray();
            writer.Byte(0xAD).UInt16(loginAck.Length).Bytes(loginAck);
            return writer.Done(0xFD, 0x0000, 0).ToArray();
        }

        public TdsWriter TransactionChange(byte type, long descriptor, bool begin)
        {
            var value = BitConverter.GetBytes(descriptor);
            return EnvironmentChange(type, w => begin ? w.Byte(8).Bytes(value).Byte(0) : w.Byte(0).Byte(8).Bytes(value));
        }

        private TdsWriter EnvironmentChange(byte type, Func<TdsWriter, TdsWriter> values)
        {
            var body = values(new TdsWriter().Byte(type)).ToArray();
            return Byte(0xE3).UInt16(body.Length).Bytes(body);
        }

        /// <summary>
        /// Column metadata and rows of the current result; returns the number of rows.
        /// </summary>
        public long ResultSet(MySqlDataReader reader)
        {
            var kinds = new char[reader.FieldCount];
            Byte(0x81).UInt16(reader.FieldCount);
            for (var i = 0; i < reader.FieldCount; i++)
            {
                // Bigint and bit columns go out as 4-byte int and decimal columns as float, where
                // SQL Server would keep bigint, bit and decimal types; every column is flagged
                // nullable (0x0009).
                kinds[i] = KindOf(reader.GetFieldType(i));
                UInt32(0).UInt16(0x0009);
                switch (kinds[i])
                {
                    case 'i': Byte(0x26).Byte(4); break;
                    case 'f': Byte(0x6D).Byte(8); break;
                    case 'd': Byte(0x6F).Byte(8); break;
                    default: Byte(0xE7).UInt16(8000).Bytes(Collation); break;
                }
                BVarChar(reader.GetName(i));
            }

            long rows = 0;
            while (reader.Read())
            {
                Byte(0xD1);
                for (var i = 0; i < reader.FieldCount; i++)
                    Value(kinds[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
                rows++;
            }
            return rows;
        }

        private static char KindOf(Type type)
        {
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(sbyte) || type == typeof(byte)
                || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(bool))
                return 'i';
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return 'f';
            return type == typeof(DateTime) ? 'd' : 's';
        }

        private void Value(char kind, object value)
        {
            if (value == null)
            {
                if (kind == 's') UInt16(0xFFFF); else Byte(0);
                return;
            }
            switch (kind)
            {
                case 'i': Byte(4).Bytes(BitConverter.GetBytes(Convert.ToInt32(value))); break;
                case 'f': Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); break;
                case 'd':
                    var dateTime = (DateTime)value;
                    var days = (int)(dateTime.Date - new DateTime(1900, 1, 1)).TotalDays;
                    var ticks = (uint)Math.Round(dateTime.TimeOfDay.TotalMilliseconds * 0.3);
                    Byte(8).Bytes(BitConverter.GetBytes(days)).UInt32(ticks);
                    break;
                default:
                    var text = Encoding.Unicode.GetBytes(value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    UInt16(text.Length).Bytes(text);
                    break;
            }
        }

        /// <summary>
        /// SqlClient counts the rows of a DONE as affected rows only when its command is not SELECT
        /// (0xC1); 0xC3, 0xC4 and 0xC5 are INSERT, DELETE and UPDATE.
        /// </summary>
        public TdsWriter Done(byte token, ushort status, long rowCount, ushort command = 0xC1)
        {
            return Byte(token).UInt16(status).UInt16(command).Bytes(BitConverter.GetBytes(rowCount));
        }

        public TdsWriter ReturnStatus(int status)
        {
            return Byte(0x79).Bytes(BitConverter.GetBytes(status));
        }

        public TdsWriter Error(string message)
        {
            var body = new TdsWriter().UInt32(50000).Byte(1).Byte(16).UsVarChar(message).BVarChar("SqlServerStandIn").BVarChar("").UInt32(1).ToArray();
            Console.WriteLine("Fehler: " + message);
            return Byte(0xAA).UInt16(body.Length).Bytes(body);
        }

        private TdsWriter Byte(byte value)
        {
            _buffer.WriteByte(value);
            return this;
        }

        private TdsWriter Bytes(byte[] value)
        {
            _buffer.Write(value, 0, value.Length);
            return this;
        }

        private TdsWriter UInt16(int value) => Bytes(BitConverter.GetBytes((ushort)value));

        private TdsWriter UInt32(uint value) => Bytes(BitConverter.GetBytes(value));

        private TdsWriter BVarChar(string value) => Byte((byte)value.Length).Bytes(Encoding.Unicode.GetBytes(value));

        private TdsWriter UsVarChar(string value) => UInt16(value.Length).Bytes(Encoding.Unicode.GetBytes(value));
    }
}
