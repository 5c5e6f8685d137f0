/*
 * Turns text into a keyed, checksummed binary frame and back, and saves it to or loads it from a
 * file. A frame starts with a 10-byte header: bytes 162 and 1, a big-endian count of payload
 * bytes, and a big-endian Crc32 checksum. Two scrambled bytes follow for each character, then 1 to
 * 99 random padding bytes. Each character is raised by 0 to 7 and shifted left by 0 to 3 bits,
 * both amounts taken from the previous character or, for the first, from the first key byte. Both
 * bytes are then XORed with the next key byte in turn.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

internal sealed class PayloadCodec
    {
 
        /// <summary>
        /// The constructor assigns the key passed to it, replacing this initial value.
        /// </summary>
        private string key = ResourceStrings.bpn(-838975508);

        public PayloadCodec(string key)
        {
            this.key = key;
        }

        /// <summary>
        /// Returns an empty string when the frame is shorter than the header, starts with the wrong
        /// two bytes, claims more payload than it holds, or fails the checksum. Characters are
        /// decoded before the checksum is checked, and bytes 6 to 9 of the caller's array are
        /// zeroed to rebuild the checksum input.
        /// </summary>
        public string DecodeBytes(byte[] data)
        {
            unchecked
            {
                uint length;
                uint expectedChecksum;
                int position;
                byte[] keyBytes;
                int keyIndex;
                byte value;
                byte offset;
                byte shift;
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                keyBytes = System.Text.Encoding.ASCII.GetBytes(this.key);
                keyIndex = 0;
                if (data.Length < 10)
                {
                    return string.Empty;
                }
                if (data[0] != 162)
                {
                    return string.Empty;
                }
                if (data[1] != 1)
                {
                    return string.Empty;
                }
                length = (uint)(data[2] << 24 & -16777216);
                length = checked(length + (uint)(data[3] << 16 & 16711680));
                length = checked(length + (uint)(data[4] << 8 & 65280));
                length = checked(length + (uint)(data[5] & 255));
                // Payload bytes are read in pairs, so an odd length needs one extra byte past
                // length + 10 for the last pair.
                if ((long)length + 10L + (long)(length & 1u) > (long)data.Length)
                {
                    return string.Empty;
                }
                expectedChecksum = (uint)(data[6] << 24 & -16777216);
                expectedChecksum = checked(expectedChecksum + (uint)(data[7] << 16 & 16711680));
                expectedChecksum = checked(expectedChecksum + (uint)(data[8] << 8 & 65280));
                expectedChecksum = checked(expectedChecksum + (uint)(data[9] & 255));
                position = 10;
                // This matches the encoder's starting state; the shift takes bits 3 and 4 of the
                // key byte, so it ranges from 0 to 3.
                offset = checked((byte)(keyBytes[keyIndex] & 7));
                shift = checked((byte)((keyBytes[keyIndex] & 28) >> 3));
                while (position < (long)checked(length + 10u))
                {
                    byte high = checked((byte)(data[position++] ^ keyBytes[keyIndex]));
                    byte low = checked((byte)(data[position++] ^ keyBytes[keyIndex]));
                    // For 'A' (65) with offset 3 and shift 1, the encoder stored 68 << 1 = 136
                    // inside noise; here (word >> 1) & 1023 gives 68, minus 3 gives 65, which then
                    // sets offset 1 and shift 0 for the next pair.
                    value = checked((byte)((((high << 8) | low) >> shift & 1023) - offset));
                    builder.Append((char)value);
                    offset = checked((byte)(value & 7));
                    shift = checked((byte)((value & 28) >> 3));
                    // The key index wraps around, so a key shorter than the text is reused from
                    // its start.
                    keyIndex = checked(keyIndex + 1) % keyBytes.Length;
                }
                data[6] = 0;
                data[7] = 0;
                data[8] = 0;
                data[9] = 0;
                Crc32 crc = new Crc32();
                uint actualChecksum = crc.ComputeChecksum<byte>(data);
                if (expectedChecksum != actualChecksum)
                {
                    return string.Empty;
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Returns false only when reading or decoding throws, leaving text unchanged; true with an
        /// empty text means the file was read but did not decode.
        /// </summary>
        public bool TryLoadFile(ref string text, string path)
        {
            try
            {
                byte[] data = System.IO.File.ReadAllBytes(path);
                text = this.DecodeBytes(data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The length and checksum fields start as zero placeholders and are filled in once the
        /// payload and padding exist. Noise and padding make the output differ between calls on the
        /// same text.
        /// </summary>
        public byte[] EncodeText(string text)
        {
            unchecked
            {
                List<byte> buffer = new List<byte>();
                int index;
                uint length;
                byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(this.key);
                int keyIndex = 0;
                uint checksum;
                byte output;
                byte shift;
                System.Random random = new System.Random();
                buffer.Add(162);
                buffer.Add(1);
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(0);
                keyIndex = 0;
                byte offset = checked((byte)(keyBytes[0] & 7));
                shift = checked((byte)((keyBytes[0] & 28) >> 3));
                length = default(uint);
                index = 0;
                while (index < text.Length)
                {
                    int noise = random.Next(0, 65535);
                    // The noise is masked to the bits outside the 10-bit field at this shift, so
                    // OR-ing it in cannot disturb the value the decoder extracts with >> shift &
                    // 1023.
                    int encoded = checked((int)text[index] + (int)offset) << (int)shift | noise & ~(1023 << (int)shift);
                    output = checked((byte)(encoded >> 8 & 255 ^ keyBytes[keyIndex]));
                    buffer.Add(output);
                    length = checked(length + 1u);
                    output = checked((byte)(encoded & 255 ^ keyBytes[keyIndex]));
                    buffer.Add(output);
                    length = checked(length + 1u);
                    offset = checked((byte)(text[index] & 7));
                    shift = checked((byte)((text[index] & 28) >> 3));
                    keyIndex = checked(keyIndex + 1) % keyBytes.Length;
                    index = checked(index + 1);
                }
                buffer[2] = checked((byte)(length >> 24 & 255u));
                buffer[3] = checked((byte)(length >> 16 & 255u));
                buffer[4] = checked((byte)(length >> 8 & 255u));
                buffer[5] = checked((byte)(length & 255u));
                // Padding bytes range from 0 to 254 and are left out of the length field; the
                // decoder ignores them except in the checksum.
                int paddingCount = random.Next(1, 100);
                index = 0;
                while (index < paddingCount)
                {
                    buffer.Add(checked((byte)random.Next(0, 255)));
                    index = checked(index + 1);
                }
                // The checksum is taken while bytes 6 to 9 are still zero, which is why
                // DecodeBytes zeroes them before it recomputes.
                Crc32 crc = new Crc32();
                checksum = crc.ComputeChecksum<byte>(buffer);
                buffer[6] = checked((byte)(checksum >> 24 & 255u));
                buffer[7] = checked((byte)(checksum >> 16 & 255u));
                buffer[8] = checked((byte)(checksum >> 8 & 255u));
                buffer[9] = checked((byte)(checksum & 255u));
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Encoding runs outside the try, so only the write is guarded, and a failed write returns
        /// false.
        /// </summary>
        public bool TrySaveFile(string text, string path)
        {
            byte[] data = this.EncodeText(text);
            try
            {
                System.IO.File.WriteAllBytes(path, data);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
