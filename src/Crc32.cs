using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Подсчёт контрольной суммы CRC32
/// </summary>
public sealed partial class Crc32  {
    /// <summary>
    /// Таблица значений для подсчёта
    /// </summary>
    private readonly uint[] table;

    /// <summary>
    /// Конструктор
    /// </summary>
    public Crc32()  {
        // There is one entry per byte value 0..255, built once per instance.
        table = Enumerable.Range(0, 256).Select(new Func<int, uint>(ComputeTableEntry)).ToArray();
    }


    /// <summary>
    /// Считает контрольную сумму последовательности
    /// </summary>
    /// <param name="data">Последовательность значений (каждое приводится к байту)</param>
    /// <returns>Контрольная сумма</returns>
    public uint ComputeChecksum<T>(IEnumerable<T> data)  {
        try  {
            // The register starts at all ones and is inverted at the end, so empty data gives 0.
            // Conversion errors from Convert.ToByte are rethrown as AppException.
            return ~data.Aggregate(uint.MaxValue, new Func<uint, T, uint>(UpdateChecksum<T>));
        } catch (FormatException ex)  {
            throw new AppException("Ошибка вычисления CRC32", ex);
        } catch (InvalidCastException ex)  {
            throw new AppException("Ошибка вычисления CRC32", ex);
        } catch (OverflowException ex)  {
            throw new AppException("Ошибка вычисления CRC32", ex);
        }
    }


    /// <summary>
    /// Entry of the reflected CRC-32 table (polynomial 0xEDB88320) for one byte value
    /// </summary>
    private static uint ComputeTableEntry(int index)  {
        uint entry = (uint)index;
        for (int bit = 0; bit < 8; bit++)  {
            entry = (entry & 1) != 0 ? (entry >> 1) ^ 0xEDB88320u : entry >> 1;
        }
        return entry;
    }


    /// <summary>
    /// Добавляет одно значение к контрольной сумме
    /// </summary>
    private uint UpdateChecksum<T>(uint checksum, T value)  {
        // The low byte of the register XOR the input byte selects the table entry. That entry is
        // XORed with the register shifted right by 8, since >> binds tighter than ^. Values
        // outside 0..255 throw OverflowException.
        return table[((int)checksum & 255) ^ Convert.ToByte(value)] ^ checksum >> 8;
    }
}
