// Stand-in for FTDI's D2XX .NET wrapper (FTD2XX_NET.dll), which needs the vendor's native driver
// and is served by no package registry. It holds only the members the program calls and drives no
// hardware: it finds no FTDI device attached, so the program always takes its serial-port path.
using System.Threading;

namespace FTD2XX_NET
{
	public class FTDI
	{
		public enum FT_STATUS
		{
			FT_OK,
			FT_INVALID_HANDLE,
			FT_DEVICE_NOT_FOUND,
			FT_DEVICE_NOT_OPENED
		}

		public class FT_PURGE
		{
			public const uint FT_PURGE_RX = 1u;

			public const uint FT_PURGE_TX = 2u;
		}

		public class FT_EVENTS
		{
			public const uint FT_EVENT_RXCHAR = 1u;
		}

		public class FT_DEVICE_INFO_NODE
		{
			public string SerialNumber;
		}

		/// <summary>
		/// No device is ever opened, since none is attached.
		/// </summary>
		public bool IsOpen
		{
			get { return false; }
		}

		public FT_STATUS GetNumberOfDevices(ref uint devcount)
		{
			devcount = 0u;
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
		{
			return devicelist.Length == 0 ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_FOUND;
		}

		public FT_STATUS OpenBySerialNumber(string serialnumber)
		{
			return FT_STATUS.FT_DEVICE_NOT_FOUND;
		}

		public FT_STATUS GetCOMPort(out string ComPortName)
		{
			ComPortName = string.Empty;
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}

		public FT_STATUS Close()
		{
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS SetBaudRate(uint BaudRate)
		{
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}

		public FT_STATUS SetEventNotification(uint eventmask, EventWaitHandle eventhandle)
		{
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}

		public FT_STATUS Write(string dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
		{
			numBytesWritten = 0u;
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}

		public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
		{
			RxQueue = 0u;
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}

		public FT_STATUS Read(out string dataBuffer, uint numBytesToRead, ref uint numBytesRead)
		{
			dataBuffer = string.Empty;
			numBytesRead = 0u;
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}

		public FT_STATUS Purge(uint purgemask)
		{
			return FT_STATUS.FT_DEVICE_NOT_OPENED;
		}
	}
}
