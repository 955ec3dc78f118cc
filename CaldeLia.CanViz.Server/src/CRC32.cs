namespace CaldeLia.CanViz.Server {

    /// <summary>
    /// computes a crc32 hash over streams of bytes
    /// </summary>
    public class CRC32 {
        private static readonly uint[] table;

        static CRC32() {
            uint poly = 0xedb88320u;
            table = new uint[256];
            for (uint i = 0; i < table.Length; ++i) {
                uint temp = i;
                for (int j = 8; j > 0; j--) {
                    if ((temp & 1) == 1)
                        temp = (temp >> 1) ^ poly;
                    else
                        temp >>= 1;
                }
                table[i] = temp;
            }
        }
        private uint crc = 0xffffffff;

        /// <summary>
        /// gets computed crc32 checksum
        /// </summary>
        public uint Value => ~crc;

        /// <summary>
        /// add new byte to the hash
        /// </summary>
        /// <param name="value">byte to add</param>
        public void Update(byte value) {
            byte index = (byte)((crc & 0xff) ^ value);
            crc = (crc >> 8) ^ table[index];
        }
    }
}
