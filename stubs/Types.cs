// Stand-in for the ActiveX capture control's type library, which is a Windows COM control and
// can't be had here: the device, format and collection types that src/ calls, and their errors.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ICImagingControl
{
	public enum ICImagingControlColorformats { ICRGB32 = 1, ICRGB24 = 2, ICRGB565 = 3, ICRGB555 = 4, ICY8 = 5, ICUYVY = 6 }

	public enum ExternalTransportModes { ET_MODE_NONE = 0, ET_MODE_PLAY = 0x10C8, ET_MODE_STOP = 0x10C9, ET_MODE_FREEZE = 0x10CA, ET_MODE_REWIND = 0x10CD, ET_MODE_FASTFORWARD = 0x10CC }

	public enum ICImagingControlErrors
	{
		ICERR_Success = 0, ICERR_Unknown, ICERR_Assert, ICERR_GenICam_Exception, ICERR_OutOfMemory, ICERR_FileError,
		ICERR_NoVideohardware, ICERR_InvalidParameter, ICERR_AutomationEnabled, ICERR_NoCurrentValueSet,
		ICERR_InvalidMembuffer, ICERR_ModeAlreadyActive, ICERR_NoDeviceOpened, ICERR_DeviceInvalid,
		ICERR_DeviceDriversLost, ICERR_FunctionNotAvailable, ICERR_OptionNotAvailable,
		ICERR_PropertyAutomationNotAvailable, ICERR_DeviceNotFound, ICERR_InvalidArgument,
		ICERR_OnlyAvailableInNONLive, ICERR_OnlyAvailableInLive, ICERR_ObjectNotInitialized, ICERR_NoGrabberSink,
		ICERR_SerialInvalid, ICERR_InvalidVideoFormat, ICERR_CriticalSinkError, ICERR_NoExternalTransport,
		ICERR_TimeoutExpired, ICERR_DataNoFit, ICERR_ComponentNotFound, ICERR_NoCodecs, ICERR_IncompatibleVersion,
		ICERR_ReadError, ICERR_AviCaptureRunning
	}

	static class Errors
	{
		/// <summary>The control reports every failure as a COMException carrying the error code.</summary>
		internal static COMException Fail(ICImagingControlErrors e)
		{
			return new COMException(e.ToString(), (int)e);
		}
	}

	/// <summary>A read-only collection indexed from 1, as the COM collections are.</summary>
	public class Collection<T>
	{
		internal readonly List<T> items;
		internal Collection(IEnumerable<T> list) { items = new List<T>(list); }
		public int Count { get { return items.Count; } }
		public T this[int index] { get { return items[index - 1]; } }
	}

	public class ImageBuffers : Collection<ImageBuffer>
	{
		internal ImageBuffers(IEnumerable<ImageBuffer> list, int current) : base(list) { CurrentIndex = current; }
		/// <summary>1-based index of the last filled buffer, 0 before any.</summary>
		public int CurrentIndex { get; private set; }
	}

	public interface IDevice
	{
		string Name { get; }
		bool GetSerialNumber(out string serial);
	}

	/// <summary>A simulated device: what it offers is fixed in ImagingControl.SimulatedDevices.</summary>
	public class Device : IDevice
	{
		internal string serial;
		internal VideoFormat[] formats;
		internal string[] norms = new string[0], channels = new string[0];
		internal float[] frameRates = new float[0];
		internal bool trigger, flipH, flipV, transport, signal, unplugged;
		internal readonly VCDPropertyItems properties = new VCDPropertyItems();

		internal Device(string name, string serial) { Name = name; this.serial = serial; }

		public string Name { get; private set; }

		public bool GetSerialNumber(out string serial)
		{
			serial = this.serial ?? "";
			return this.serial != null;
		}
	}

	public class VideoFormat
	{
		internal VideoFormat(string name, int width, int height, int bitsPerPixel)
		{
			Name = name; Width = width; Height = height; BitsPerPixel = bitsPerPixel;
		}
		public string Name { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public int BitsPerPixel { get; private set; }
	}

	public class VideoNorm
	{
		internal VideoNorm(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public class InputChannel
	{
		internal InputChannel(string name) { Name = name; }
		public string Name { get; private set; }
	}

	/// <summary>The device's property items; src/ calls no member of it.</summary>
	public class VCDPropertyItems
	{
	}
}
