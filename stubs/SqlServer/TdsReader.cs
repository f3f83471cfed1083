// Part of the SQL Server stand-in: reads the parameters of an RPC request (TYPE_INFO and value).
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    public class TdsReader
    {
        private readonly byte[] _data;
        private int _position;

        public TdsReader(byte[] data, int position)
        {
            _data = data;
            _position = position;
        }

        public bool AtEnd => _position >= _data.Length;

        public byte Byte() => _data[_position++];

        public ushort UInt16()
        {
            var value = BitConverter.ToUInt16(_data, _position);
            _position += 2;
            return value;
        }

        private byte[] Bytes(int count)
        {
            var value = new byte[count];
            Array.Copy(_data, _position, value, 0, count);
            _position += count;
            return value;
        }

        public string UnicodeString(int characters) => Encoding.Unicode.GetString(Bytes(characters * 2));

        /// <summary>
        /// The parameter types that SqlClient sends for this program's values; null for SQL NULL.
        /// </summary>
        public object ParameterValue()
        {
            var type = Byte();
            switch (type)
            {
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                {
                    var unicode = type == 0xE7 || type == 0xEF;
                    var maxLength = UInt16();
                    // The five skipped bytes are the collation, which is not used: varchar values
                    // (0xA7, 0xAF) are always decoded as Latin-1, where SQL Server would take the
                    // code page from that collation.
                    Bytes(5);
                    var bytes = maxLength == 0xFFFF ? PartiallyLengthPrefixed() : ShortLengthPrefixed();
                    return bytes == null ? null : (unicode ? Encoding.Unicode : Encoding.Latin1).GetString(bytes);
                }
                case 0x63: case 0x23:
                {
                    Bytes(4);
                    Bytes(5);
                    Bytes(Byte());
                    var length = BitConverter.ToInt32(Bytes(4), 0);
                    return length < 0 ? null : (type == 0x63 ? Encoding.Unicode : Encoding.Latin1).GetString(Bytes(length));
                }
                case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    Byte();
                    var length = Byte();
                    if (length == 0)
                        return null;
                    var value = Bytes(length);
                    switch (type)
                    {
                        case 0x26: return length == 8 ? BitConverter.ToInt64(value, 0) : length == 4 ? BitConverter.ToInt32(value, 0) : length == 2 ? BitConverter.ToInt16(value, 0) : (object)value[0];
                        case 0x68: return value[0] != 0;
                        case 0x6D: return length == 8 ? BitConverter.ToDouble(value, 0) : BitConverter.ToSingle(value, 0);
                        default: return length == 8
                            ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(value, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(value, 4) / 0.3))
                            : new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(value, 0)).AddMinutes(BitConverter.ToUInt16(value, 2));
                    }
                }
                case 0x2A:
                {
                    var scale = Byte();
                    var length = Byte();
                    if (length == 0)
                        return null;
                    var value = Bytes(length);
                    var timeLength = length - 3;
                    long time = 0;
                    for (var i = timeLength - 1; i >= 0; i--)
                        time = (time << 8) | value[i];
                    var days = value[timeLength] | (value[timeLength + 1] << 8) | (value[timeLength + 2] << 16);
                    return new DateTime(1, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
                }
                case 0x24:
                {
                    Byte();
                    var length = Byte();
                    return length == 0 ? null : (object)new Guid(Bytes(length));
                }
                case 0xA5:
                {
                    UInt16();
                    return ShortLengthPrefixed();
                }
                default:
                    // Any other type, such as decimal or numeric, throws here and ends the whole
                    // session in TdsSession.Run, where SQL Server would accept it as a parameter.
                    throw new InvalidDataException("Parametertyp wird vom Stand-in nicht unterstützt: 0x" + type.ToString("X2"));
            }
        }

        private byte[] ShortLengthPrefixed()
        {
            var length = UInt16();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] PartiallyLengthPrefixed()
        {
            var totalLength = BitConverter.ToUInt64(Bytes(8), 0);
            if (totalLength == ulong.MaxValue)
                return null;
            var value = new MemoryStream();
            int chunkLength;
            while ((chunkLength = BitConverter.ToInt32(Bytes(4), 0)) > 0)
                value.Write(Bytes(chunkLength), 0, chunkLength);
            return value.ToArray();
        }
    }
}
