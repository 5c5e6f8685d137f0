using System;
using System.Text;
using System.IO;

/// <summary>
/// Klasse für das Zwischenspeichern von Strings im UTF-16-Format (UnicodeEncoding). 
/// Format: 2 Bytes Länge + UTF-16-kodierte Bytes
/// </summary>
public sealed class PrefixedStringStream
{
    Stream stream;
    UnicodeEncoding encoding;

    public PrefixedStringStream(Stream stream)
    {
        this.stream = stream;
        encoding = new UnicodeEncoding();
    }

    public String ReadString()
    {
        int length = 0;

        // Länge des Strings lesen (2 Bytes)
        int lengthLowByte = stream.ReadByte();
        if (lengthLowByte < 0)
        {
            return String.Empty;
        }
        // The length prefix is big-endian: the first byte is the high byte, as WriteString writes
        // it.
        length = lengthLowByte * 256;

        // Länge des Strings lesen (2 Bytes)
        lengthLowByte = stream.ReadByte();
        if (lengthLowByte < 0)
        {
            return String.Empty;
        }
        length += lengthLowByte;

        byte[] bytes = new byte[length];
        stream.Read(bytes, 0, length);
        return encoding.GetString(bytes);
    }

    public int WriteString(String value)
    {
        try
        {

            // Länge abspeichern (2 Bytes, reicht für 64k Bytes)
            byte[] bytes = encoding.GetBytes(value);
            int length = bytes.Length;

            // Längenprüfung
            if (length > 65535)
            {
                length = 65535;
            }

            // Example: 300 encoded bytes are written as 1 (300 / 256), then 44 (300 & 255).
            stream.WriteByte((byte)(length / 256));
            stream.WriteByte((byte)(length & 255));
            // string selbst 
            stream.Write(bytes, 0, length);
            stream.Flush();

            // Rückgabe der Länge der kodierten Bytes + 2 (für Länge)
            return bytes.Length + 2;
        }
        catch
        {
            return 0;
        }
    }
}
