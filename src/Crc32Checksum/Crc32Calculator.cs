/*
 * Computes a CRC-32 over a byte array or over text encoded to bytes, and returns the value as a
 * string. Both entry points fill a shared 256-entry lookup table on first use. They then run a
 * table-driven reflected update that starts from all ones and inverts the result at the end. The
 * value is formatted with a resource-supplied format string and then reordered in two-character
 * groups. A CRC-16 table is also filled when the algorithm argument differs from another resource
 * string.
 */
using System.Security.Cryptography;
using System.Text;

namespace Crc32Checksum
{
    class Crc32Calculator
    {
        private static ushort[] crc16Table;

        /// <summary>
        /// Builds each entry by shifting the byte value right eight times and XORing in the
        /// reflected polynomial 0x8408 whenever the low bit was set.
        /// </summary>
        private static void EnsureCrc16Table()
        {
            // The null check means the table is built only once and then shared by every later
            // call.
            if (crc16Table != null) { return; }
            crc16Table = new ushort[256];
            for (ushort index = 0; index < 256; index++)
            {
                ushort value = index;
                for (int bit = 0; bit < 8; bit++)
                {
                    if (value % 2 == 0) { value >>= 1; }
                    else { value = (ushort)(value >> 1 ^ 0x8408); }
                }
                crc16Table[index] = value;
            }
        }

        private static uint[] crcTable;

        /// <summary>
        /// Builds the CRC-32 entries the same way with 0xedb88320. Index 0 stays 0 because no bit
        /// is ever set.
        /// </summary>
        private static void EnsureCrcTable()
        {
            if (crcTable != null) { return; }
            crcTable = new uint[256];
            for (uint index = 0; index < 256; index++)
            {
                uint value = index;
                for (int bit = 0; bit < 8; bit++)
                    if (value % 2 == 1) { value = (value >> 1 ^ 0xedb88320); } else { value >>= 1; }
                crcTable[index] = value;
            }
        }

        private static string FormatCrcValue(uint value)
        {
            // The formatted text must have at least eight characters, or the Substring calls below
            // throw.
            string hex = value.ToString(ResourceStrings.GetString(94));
            string reversed = "";
            // Positions 6, 4, 2 and 0 emit the last pair first, so "AABBCCDD" becomes "DDCCBBAA".
            for (int position = 6; position >= 0; position -= 2)
            {
                reversed += hex.Substring(position, 2);
            }
            return reversed;
        }

        public static string ComputeChecksum(object data, string algorithm = "CRC32")
        {
            uint crc = 0xffffffff;
            byte current; uint result;
            if (algorithm != ResourceStrings.GetString(102))
            {
                EnsureCrc16Table();
            }
            EnsureCrcTable();
            // The cast throws if data is not a byte array, and a null array throws at Length.
            byte[] bytes = (byte[])data;
            for (int index = 0; index < bytes.Length; index++)
            {
                current = bytes[index];
                // Because & binds tighter than ^, this is (crc >> 8 masked to 24 bits) XOR the
                // table entry picked by the low byte of crc XOR input.
                crc = crc >> 8 & 0xffffff ^ crcTable[(crc ^ current) & 0xff];
            }
            // Empty input leaves crc at 0xffffffff, so the result is 0.
            result = crc ^ 0xffffffff;
            return FormatCrcValue(result);
        }

        public static string ComputeTextChecksum(object data, string algorithm = "CRC32", Encoding encoding = null)
        {
            uint crc = 0xffffffff;
            if (algorithm != ResourceStrings.GetString(102))
            {
                EnsureCrc16Table();
            }
            EnsureCrcTable();
            // The checksum depends on the encoding, so the same text can give different values
            // under different encodings.
            if (encoding == null) { encoding = Encoding.Default; }
            byte[] bytes = encoding.GetBytes((string)data);
            for (int index = 0; index < bytes.Length; index++)
            {
                byte current = bytes[index];
                crc = crc >> 8 & 0xffffff ^ crcTable[(crc ^ current) & 0xff];
            }
            uint result = crc ^ 0xffffffff;
            return FormatCrcValue(result);
        }
    }
}
