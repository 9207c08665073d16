/*
 * Stand-in for SQL Server: the TDS 7.4 messages that the approval database's client (Mono's
 * System.Data.SqlClient) sends and reads: prelogin (no encryption, MARS off), login, SQL batches,
 * RPC calls of sp_executesql with typed parameters, transaction requests, result sets, row counts and
 * errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    public enum ColumnType { SmallInt, Int, Bit, Decimal, DateTime, NVarChar, Float }

    public class Column
    {
        public string Name;
        public ColumnType Type;
        public byte Precision = 19, Scale;
    }

    /// <summary>Reads client messages (packets joined up to end of message) and writes server replies.</summary>
    public class TdsStream
    {
        private readonly NetworkStream _stream;
        public TdsStream(NetworkStream stream) { _stream = stream; }

        /// <summary>The next message: its type and payload; null at the end of the connection.</summary>
        public (byte Type, byte[] Payload)? Read()
        {
            var payload = new MemoryStream();
            byte type = 0;
            while (true)
            {
                var header = ReadExactly(8);
                if (header == null) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = ReadExactly(length - 8);
                if (body == null) return null;
                payload.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return (type, payload.ToArray());
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = _stream.Read(buffer, done, count - done);
                if (n == 0) return null;
                done += n;
            }
            return buffer;
        }

        /// <summary>Sends a reply message as packets of type 4 (tabular result).</summary>
        public void Write(byte[] payload)
        {
            // Packets are at most 4096 bytes whatever size the client asked for at login, the size
            // the login reply reports.
            const int max = 4096 - 8;
            int offset = 0;
            byte id = 1;
            do
            {
                int size = Math.Min(max, payload.Length - offset);
                bool last = offset + size >= payload.Length;
                var packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                // The session id in bytes four and five stays zero, unlike SQL Server, which puts
                // the connection's id there.
                packet[6] = id++;
                Buffer.BlockCopy(payload, offset, packet, 8, size);
                _stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < payload.Length);
        }
    }

    /// <summary>Builds the tokens of a reply.</summary>
    public class TokenWriter
    {
        public const byte DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly MemoryStream _out = new MemoryStream();
        private readonly BinaryWriter _w;

        public TokenWriter() { _w = new BinaryWriter(_out, Encoding.Unicode); }
        public byte[] ToArray() => _out.ToArray();

        private void BVarChar(string s) { _w.Write((byte)s.Length); _w.Write(Encoding.Unicode.GetBytes(s)); }
        private void UsVarChar(string s) { _w.Write((ushort)s.Length); _w.Write(Encoding.Unicode.GetBytes(s)); }

        private void EnvChange(byte type, Action<BinaryWriter> values)
        {
            var body = new MemoryStream();
            var bw = new BinaryWriter(body);
            bw.Write(type);
            values(bw);
            _w.Write((byte)0xE3);
            _w.Write((ushort)body.Length);
            _w.Write(body.ToArray());
        }

        private static void BVarChar(BinaryWriter w, string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        private static void BVarByte(BinaryWriter w, byte[] b) { w.Write((byte)b.Length); w.Write(b); }

        public void Login(string database, byte[] tdsVersion)
        {
            EnvChange(1, w => { BVarChar(w, database); BVarChar(w, "master"); });
            EnvChange(7, w => { BVarByte(w, Collation); BVarByte(w, new byte[0]); });
            EnvChange(2, w => { BVarChar(w, "us_english"); BVarChar(w, ""); });
            EnvChange(4, w => { BVarChar(w, "4096"); BVarChar(w, "4096"); });
            var ack = new MemoryStream();
            var aw = new BinaryWriter(ack);
            aw.Write((byte)1);
            aw.Write(tdsVersion);
            BVarChar(aw, "Microsoft SQL Server");
            aw.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            _w.Write((byte)0xAD);
            _w.Write((ushort)ack.Length);
            _w.Write(ack.ToArray());
        }

        public void BeginTransaction(byte[] descriptor) => EnvChange(8, w => { BVarByte(w, descriptor); BVarByte(w, new byte[0]); });
        public void EndTransaction(bool commit, byte[] descriptor) => EnvChange((byte)(commit ? 9 : 10), w => { BVarByte(w, new byte[0]); BVarByte(w, descriptor); });

        /// <summary>
        /// State, class and line are fixed at 1, 16 and 1, where SQL Server reports the failing
        /// line and a class that depends on the error.
        /// </summary>
        public void Error(int number, string message)
        {
            var body = new MemoryStream();
            var bw = new BinaryWriter(body);
            bw.Write(number);
            bw.Write((byte)1);
            bw.Write((byte)16);
            bw.Write((ushort)message.Length); bw.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(bw, "SQLSTANDIN");
            BVarChar(bw, "");
            bw.Write(1);
            _w.Write((byte)0xAA);
            _w.Write((ushort)body.Length);
            _w.Write(body.ToArray());
        }

        public void Done(byte token, int status, ushort command, long count)
        {
            _w.Write(token);
            _w.Write((ushort)status);
            _w.Write(command);
            _w.Write(count);
        }

        public void ReturnStatus(int value) { _w.Write((byte)0x79); _w.Write(value); }

        public void Metadata(IList<Column> columns)
        {
            _w.Write((byte)0x81);
            _w.Write((ushort)columns.Count);
            foreach (var c in columns)
            {
                _w.Write(0u);
                // Every column is flagged only nullable, unlike SQL Server, which also marks
                // identity, updatable and not-null columns.
                _w.Write((ushort)0x0001);
                switch (c.Type)
                {
                    case ColumnType.SmallInt: _w.Write((byte)0x26); _w.Write((byte)2); break;
                    case ColumnType.Int: _w.Write((byte)0x26); _w.Write((byte)4); break;
                    case ColumnType.Bit: _w.Write((byte)0x68); _w.Write((byte)1); break;
                    case ColumnType.Float: _w.Write((byte)0x6D); _w.Write((byte)8); break;
                    case ColumnType.DateTime: _w.Write((byte)0x6F); _w.Write((byte)8); break;
                    // Every decimal is declared and sent in 17 bytes, where SQL Server's length
                    // follows the precision, from 5 to 17.
                    case ColumnType.Decimal: _w.Write((byte)0x6A); _w.Write((byte)17); _w.Write(c.Precision); _w.Write(c.Scale); break;
                    // Every text column is declared nvarchar of 8000 bytes, never nvarchar(max),
                    // whatever its length in the table, unlike SQL Server.
                    default: _w.Write((byte)0xE7); _w.Write((ushort)8000); _w.Write(Collation); break;
                }
                BVarChar(c.Name);
            }
        }

        public void Row(IList<Column> columns, object[] values)
        {
            _w.Write((byte)0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                var v = values[i];
                var c = columns[i];
                if (v == null)
                {
                    if (c.Type == ColumnType.NVarChar) _w.Write((ushort)0xFFFF); else _w.Write((byte)0);
                    continue;
                }
                switch (c.Type)
                {
                    case ColumnType.SmallInt: _w.Write((byte)2); _w.Write(Convert.ToInt16(v)); break;
                    case ColumnType.Int: _w.Write((byte)4); _w.Write(Convert.ToInt32(v)); break;
                    case ColumnType.Bit: _w.Write((byte)1); _w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
                    case ColumnType.Float: _w.Write((byte)8); _w.Write(Convert.ToDouble(v)); break;
                    case ColumnType.DateTime:
                        var d = (DateTime)v;
                        _w.Write((byte)8);
                        _w.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays);
                        _w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    case ColumnType.Decimal:
                        var scaled = Math.Round((decimal)v, c.Scale);
                        for (int s = 0; s < c.Scale; s++) scaled *= 10;
                        var bits = decimal.GetBits(decimal.Truncate(scaled));
                        _w.Write((byte)17);
                        _w.Write((byte)(scaled < 0 ? 0 : 1));
                        _w.Write(bits[0]); _w.Write(bits[1]); _w.Write(bits[2]); _w.Write(0);
                        break;
                    default:
                        var text = Encoding.Unicode.GetBytes((string)v);
                        _w.Write((ushort)text.Length);
                        _w.Write(text);
                        break;
                }
            }
        }

        public static byte[] PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS (off), terminator
            var data = new List<byte[]> { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var ms = new MemoryStream();
            int offset = data.Count * 5 + 1;
            for (byte i = 0; i < data.Count; i++)
            {
                ms.WriteByte(i);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(data[i].Length >> 8)); ms.WriteByte((byte)data[i].Length);
                offset += data[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (var d in data) ms.Write(d, 0, d.Length);
            return ms.ToArray();
        }
    }

    /// <summary>Reads the parts of client messages: login fields, headers, RPC parameters.</summary>
    public class PayloadReader
    {
        private readonly byte[] _b;
        public int Position;
        public PayloadReader(byte[] b, int position = 0) { _b = b; Position = position; }
        public bool AtEnd => Position >= _b.Length;

        public byte Byte() => _b[Position++];
        public ushort UShort() { var v = BitConverter.ToUInt16(_b, Position); Position += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(_b, Position); Position += 4; return v; }
        public long Long() { var v = BitConverter.ToInt64(_b, Position); Position += 8; return v; }
        public byte[] Bytes(int n) { var v = new byte[n]; Buffer.BlockCopy(_b, Position, v, 0, n); Position += n; return v; }
        public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
        public string BVarChar() => Unicode(Byte());
        /// <summary>
        /// The headers, the transaction descriptor among them, are skipped; every request runs in
        /// the session's one transaction, unlike SQL Server, which binds it by that descriptor.
        /// </summary>
        public void SkipAllHeaders() { Position += BitConverter.ToInt32(_b, Position); }

        /// <summary>A login field given by its offset and length (in characters) at the given place.</summary>
        public string LoginField(int at) => Encoding.Unicode.GetString(_b, BitConverter.ToUInt16(_b, at), BitConverter.ToUInt16(_b, at + 2) * 2);

        /// <summary>Reads one RPC parameter: its name and value.</summary>
        public (string Name, object Value) Parameter()
        {
            string name = BVarChar();
            Byte(); // status flags
            byte type = Byte();
            switch (type)
            {
                case 0xE7: case 0xA7: case 0xEF: case 0xAF:
                {
                    ushort max = UShort();
                    Bytes(5);
                    // Non-Unicode text is read as UTF-8 whatever the skipped collation bytes say,
                    // unlike SQL Server, which uses the collation's code page.
                    var enc = (type == 0xE7 || type == 0xEF) ? Encoding.Unicode : Encoding.UTF8;
                    if (max == 0xFFFF) return (name, Plp(enc));
                    ushort len = UShort();
                    return (name, len == 0xFFFF ? null : enc.GetString(Bytes(len)));
                }
                case 0x63: case 0x23:
                {
                    Int(); Bytes(5);
                    int len = Int();
                    return (name, len < 0 ? null : (type == 0x63 ? Encoding.Unicode : Encoding.UTF8).GetString(Bytes(len)));
                }
                case 0x26:
                {
                    Byte();
                    byte len = Byte();
                    switch (len)
                    {
                        case 0: return (name, null);
                        case 1: return (name, (long)Byte());
                        case 2: return (name, (long)BitConverter.ToInt16(Bytes(2), 0));
                        case 4: return (name, (long)Int());
                        default: return (name, Long());
                    }
                }
                case 0x68: { Byte(); byte len = Byte(); return (name, len == 0 ? null : (object)(long)Byte()); }
                case 0x6D: { Byte(); byte len = Byte(); return (name, len == 0 ? null : (object)(len == 4 ? BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0))); }
                case 0x6A: case 0x6C:
                {
                    Byte(); Byte(); byte scale = Byte();
                    byte len = Byte();
                    if (len == 0) return (name, null);
                    bool positive = Byte() == 1;
                    var raw = Bytes(len - 1);
                    var ints = new int[4];
                    // Only the low twelve bytes are kept, so a value wider than a .NET decimal is
                    // cut, unlike SQL Server's 38 digits.
                    for (int i = 0; i < raw.Length / 4 && i < 3; i++) ints[i] = BitConverter.ToInt32(raw, i * 4);
                    return (name, new decimal(ints[0], ints[1], ints[2], !positive, scale));
                }
                case 0x6F:
                {
                    Byte();
                    byte len = Byte();
                    if (len == 0) return (name, null);
                    if (len == 4) { var days = UShort(); var minutes = UShort(); return (name, new DateTime(1900, 1, 1).AddDays(days).AddMinutes(minutes)); }
                    int d = Int(); uint ticks = (uint)Int();
                    return (name, new DateTime(1900, 1, 1).AddDays(d).AddMilliseconds(Math.Round(ticks / 0.3)));
                }
                case 0x38: return (name, (long)Int());
                case 0x34: return (name, (long)BitConverter.ToInt16(Bytes(2), 0));
                case 0x30: return (name, (long)Byte());
                case 0x32: return (name, (long)Byte());
                // Any other type, uniqueidentifier, varbinary or datetime2 among them, throws
                // here, unlike SQL Server, which takes them.
                default: throw new NotSupportedException($"Parameter type 0x{type:X2} is not supported by the stand-in.");
            }
        }

        private string Plp(Encoding enc)
        {
            ulong total = (ulong)Long();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int chunk = Int();
                if (chunk == 0) break;
                ms.Write(Bytes(chunk), 0, chunk);
            }
            return enc.GetString(ms.ToArray());
        }
    }
}
