// Stand-in for the ActiveX capture control and its camera, which can't be had here (a Windows COM
// control and a device): the control's window, with simulated devices that really make frames.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace ICImagingControl
{
	public partial class ImagingControl : Control
	{
		static VideoFormat Format(string colors, int width, int height, int bits)
		{
			return new VideoFormat(string.Format("{0} ({1}x{2})", colors, width, height), width, height, bits);
		}

		/// <summary>The simulated devices; UnplugDevice takes one away for the rest of the process.</summary>
		static readonly Device[] simulated =
		{
			new Device("Simulated Camera", "46210133") { formats = new[] { Format("RGB32", 320, 240, 32), Format("RGB32", 640, 480, 32) },
				frameRates = new[] { 30f, 15f, 7.5f }, trigger = true, flipH = true, flipV = true },
			new Device("Simulated Video Converter", null) { formats = new[] { Format("UYVY", 384, 288, 16), Format("UYVY", 768, 576, 16) },
				norms = new[] { "PAL_B", "NTSC_M" }, channels = new[] { "Composite", "S-Video" }, signal = true },
			new Device("Simulated Camcorder", "DV0815") { formats = new[] { Format("RGB24", 360, 240, 24), Format("RGB24", 720, 480, 24) },
				transport = true },
		};
		static readonly System.Collections.Generic.List<ImagingControl> instances = new System.Collections.Generic.List<ImagingControl>();
		static readonly Stopwatch clock = Stopwatch.StartNew();

		Device device;
		bool lost, live, flipH, flipV, trigger;
		VideoFormat format;
		string norm, channel, pendingState;
		float frameRate;
		ExternalTransportModes transport;
		ICImagingControlColorformats colorformat = ICImagingControlColorformats.ICRGB24;
		Timer timer;
		int frameNumber, framesMeasured;
		double firstFrameTime, lastFrameTime, referenceTimeStart;
		/// <summary>The current frame, top-down, one 0xRRGGBB int a pixel, and the picture shown in the window.</summary>
		int[] frame;
		Bitmap shown;

		public event EventHandler DeviceLost;

		public ImagingControl()
		{
			LiveDisplay = OverlayUpdateEventEnable = LiveCaptureLastImage = true;
			AddScrollBars();
			instances.Add(this);
		}

		protected override void Dispose(bool disposing)
		{
			LiveStop();
			instances.Remove(this);
			base.Dispose(disposing);
		}

		static COMException Fail(ICImagingControlErrors e) { return Errors.Fail(e); }

		/// <summary>The open device; fails when none is open or it was lost.</summary>
		Device OpenDevice()
		{
			if (device == null) throw Fail(ICImagingControlErrors.ICERR_NoDeviceOpened);
			if (lost) throw Fail(ICImagingControlErrors.ICERR_DeviceInvalid);
			return device;
		}

		/// <summary>The open device, after checking that it offers the setting.</summary>
		Device Option(Func<Device, bool> available, ICImagingControlErrors missing = ICImagingControlErrors.ICERR_OptionNotAvailable)
		{
			if (!available(OpenDevice())) throw Fail(missing);
			return device;
		}

		bool Has(Func<Device, bool> available) { return DeviceValid && available(device); }

		void NotLive()
		{
			if (live) throw Fail(ICImagingControlErrors.ICERR_OnlyAvailableInNONLive);
		}

		/// <summary>Unplugs a simulated device: controls that have it open lose it.</summary>
		public static void UnplugDevice(string name)
		{
			Device d = simulated.First(x => x.Name == name);
			d.unplugged = true;
			foreach (ImagingControl c in instances.Where(c => c.device == d).ToArray())
			{
				c.LiveStop();
				c.lost = true;
				if (c.DeviceLost != null) c.DeviceLost(c, EventArgs.Empty);
			}
		}

		#region Devices and their settings
		/// <summary>
		/// Lists the fixed simulated table minus unplugged entries, unlike the real control, which
		/// lists the capture devices actually attached.
		/// </summary>
		public Collection<Device> Devices { get { return new Collection<Device>(simulated.Where(d => !d.unplugged)); } }

		public string Device
		{
			get { return device == null ? "" : device.Name; }
			set
			{
				NotLive();
				Device d = value == "" ? null : simulated.FirstOrDefault(x => x.Name == value && !x.unplugged);
				if (d == null && value != "") throw Fail(ICImagingControlErrors.ICERR_DeviceNotFound);
				device = d;
				lost = false;
				if (d == null) return;
				format = d.formats[0];
				norm = d.norms.FirstOrDefault();
				channel = d.channels.FirstOrDefault();
				frameRate = d.frameRates.Length > 0 ? d.frameRates[0] : NormFrameRate();
				flipH = flipV = trigger = false;
				transport = ExternalTransportModes.ET_MODE_NONE;
			}
		}

		float NormFrameRate() { return norm != null && norm.StartsWith("PAL") ? 25f : 30f; }

		public bool DeviceValid { get { return device != null && !lost; } }

		public string VideoFormat
		{
			get { OpenDevice(); return format.Name; }
			set
			{
				NotLive();
				format = OpenDevice().formats.FirstOrDefault(f => f.Name == value) ?? throw Fail(ICImagingControlErrors.ICERR_InvalidVideoFormat);
			}
		}

		public Collection<VideoFormat> VideoFormats { get { return new Collection<VideoFormat>(OpenDevice().formats); } }

		public bool VideoNormAvailable { get { return Has(d => d.norms.Length > 0); } }

		public string VideoNorm
		{
			get { Option(d => d.norms.Length > 0); return norm; }
			set
			{
				NotLive();
				norm = Option(d => d.norms.Length > 0).norms.FirstOrDefault(n => n == value) ?? throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
				frameRate = NormFrameRate();
			}
		}

		public Collection<VideoNorm> VideoNorms { get { return new Collection<VideoNorm>(OpenDevice().norms.Select(n => new VideoNorm(n))); } }

		public bool InputChannelAvailable { get { return Has(d => d.channels.Length > 0); } }

		public string InputChannel
		{
			get { Option(d => d.channels.Length > 0); return channel; }
			set
			{
				NotLive();
				channel = Option(d => d.channels.Length > 0).channels.FirstOrDefault(n => n == value) ?? throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
			}
		}

		public Collection<InputChannel> InputChannels { get { return new Collection<InputChannel>(OpenDevice().channels.Select(n => new InputChannel(n))); } }

		public bool DeviceFrameRateAvailable { get { return Has(d => d.frameRates.Length > 0); } }

		public float DeviceFrameRate
		{
			get { OpenDevice(); return frameRate; }
			set
			{
				NotLive();
				if (!Option(d => d.frameRates.Length > 0).frameRates.Contains(value)) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
				frameRate = value;
			}
		}

		public Collection<float> DeviceFrameRates { get { return new Collection<float>(OpenDevice().frameRates); } }

		public bool DeviceTriggerAvailable { get { return Has(d => d.trigger); } }
		public bool DeviceTrigger
		{
			get { Option(d => d.trigger); return trigger; }
			set { Option(d => d.trigger); trigger = value; }
		}

		public bool DeviceFlipHorizontalAvailable { get { return Has(d => d.flipH); } }
		public bool DeviceFlipHorizontal
		{
			get { Option(d => d.flipH); return flipH; }
			set { Option(d => d.flipH); flipH = value; }
		}

		public bool DeviceFlipVerticalAvailable { get { return Has(d => d.flipV); } }
		public bool DeviceFlipVertical
		{
			get { Option(d => d.flipV); return flipV; }
			set { Option(d => d.flipV); flipV = value; }
		}

		public bool ExternalTransportAvailable { get { return Has(d => d.transport); } }
		public ExternalTransportModes ExternalTransportMode
		{
			get { Option(d => d.transport, ICImagingControlErrors.ICERR_NoExternalTransport); return transport; }
			set
			{
				Option(d => d.transport, ICImagingControlErrors.ICERR_NoExternalTransport);
				if (!Enum.IsDefined(typeof(ExternalTransportModes), value)) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
				transport = value;
			}
		}

		public bool SignalDetectedAvailable { get { return Has(d => d.signal); } }
		/// <summary>
		/// In this stub this reports whether live video is running. In the real control it reports
		/// whether the input actually has a video signal.
		/// </summary>
		public bool SignalDetected { get { Option(d => d.signal); return live; } }

		public VCDPropertyItems VCDPropertyItems { get { return OpenDevice().properties; } }

		public int ImageWidth { get { OpenDevice(); return format.Width; } }
		public int ImageHeight { get { OpenDevice(); return format.Height; } }

		public ICImagingControlColorformats MemoryCurrentGrabberColorformat
		{
			get { return colorformat; }
			set
			{
				NotLive();
				if (!Enum.IsDefined(typeof(ICImagingControlColorformats), value)) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
				colorformat = value;
			}
		}

		public int ImageBitsPerPixel { get { return Pixels.Bits(colorformat); } }
		#endregion

		#region Live video
		public bool LiveVideoRunning { get { return live; } }
		public bool LivePause { get; set; }

		public void LiveStart()
		{
			if (device == null && pendingState != null) LoadDeviceState(pendingState, true);
			OpenDevice();
			if (live) return;
			live = true;
			referenceTimeStart = ReferenceTimeCurrent;
			framesMeasured = 0;
			DeviceCountOfFramesDropped = DeviceCountOfFramesNotDropped = 0;
			timer = new Timer { Interval = Math.Max(1, (int)(1000 / frameRate)) };
			// With trigger on, this stub makes no frames at all, because nothing here ever fires a
			// trigger. In the real control, trigger mode waits for the device's trigger signal
			// instead.
			timer.Tick += delegate { if (!trigger) NextFrame(); };
			timer.Start();
		}

		public void LiveStop()
		{
			if (!live) return;
			timer.Dispose();
			live = false;
			StopCapture();
		}

		public double ReferenceTimeCurrent { get { return clock.Elapsed.TotalSeconds; } }
		public double ReferenceTimeStart { get { return referenceTimeStart; } }
		public int DeviceCountOfFramesDropped { get; private set; }
		public int DeviceCountOfFramesNotDropped { get; private set; }

		public float DeviceCurrentActualFrameRate
		{
			get { return framesMeasured < 2 ? 0 : (float)((framesMeasured - 1) / (lastFrameTime - firstFrameTime)); }
		}

		/// <summary>Makes the next frame of the test pattern: red and green follow the position, blue moves from frame to frame.</summary>
		void NextFrame()
		{
			int w = format.Width, h = format.Height, n = frameNumber++;
			if (frame == null || frame.Length != w * h) frame = new int[w * h];
			for (int y = 0; y < h; y++)
			{
				int sy = flipV ? h - 1 - y : y;
				for (int x = 0; x < w; x++)
				{
					int sx = flipH ? w - 1 - x : x;
					// Frames here are a computed test pattern, not captured images. For w = 320, x
					// = 319 gives red 255 and x = 0 gives red 0, before any flip.
					frame[y * w + x] = (sx * 255 / (w - 1)) << 16 | (sy * 255 / (h - 1)) << 8 | ((sx + sy + n * 8) & 255);
				}
			}
			double start = ReferenceTimeCurrent;
			lastFrameTime = start;
			if (framesMeasured++ == 0) firstFrameTime = start;
			FrameReady(start, start + 1.0 / frameRate);
			if (LiveDisplay && !LivePause) Show(frame, w, h);
		}
		#endregion

		#region Device state
		public string SaveDeviceState()
		{
			Device d = OpenDevice();
			return new XElement("DeviceState",
				new XElement("Device", d.Name),
				new XElement("VideoFormat", format.Name),
				d.norms.Length > 0 ? new XElement("VideoNorm", norm) : null,
				d.channels.Length > 0 ? new XElement("InputChannel", channel) : null,
				d.frameRates.Length > 0 ? new XElement("FrameRate", frameRate.ToString(CultureInfo.InvariantCulture)) : null,
				d.flipH ? new XElement("FlipHorizontal", flipH) : null,
				d.flipV ? new XElement("FlipVertical", flipV) : null,
				d.trigger ? new XElement("Trigger", trigger) : null).ToString();
		}

		/// <summary>Restores a saved state; with openDev false it is checked and kept, and the next LiveStart opens it.</summary>
		public void LoadDeviceState(string state, bool openDev)
		{
			XElement x;
			try { x = XElement.Parse(state); }
			catch (XmlException) { throw Fail(ICImagingControlErrors.ICERR_InvalidParameter); }
			string name = (string)x.Element("Device");
			if (x.Name != "DeviceState" || name == null) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
			if (!openDev)
			{
				pendingState = state;
				return;
			}
			pendingState = null;
			Device = name;
			VideoFormat = (string)x.Element("VideoFormat") ?? VideoFormat;
			if (x.Element("VideoNorm") != null) VideoNorm = (string)x.Element("VideoNorm");
			if (x.Element("InputChannel") != null) InputChannel = (string)x.Element("InputChannel");
			if (x.Element("FrameRate") != null) DeviceFrameRate = float.Parse((string)x.Element("FrameRate"), CultureInfo.InvariantCulture);
			if (x.Element("FlipHorizontal") != null) DeviceFlipHorizontal = (bool)x.Element("FlipHorizontal");
			if (x.Element("FlipVertical") != null) DeviceFlipVertical = (bool)x.Element("FlipVertical");
			if (x.Element("Trigger") != null) DeviceTrigger = (bool)x.Element("Trigger");
		}

		public void SaveDeviceStateToFile(string filename)
		{
			string state = SaveDeviceState();
			FileOp(() => File.WriteAllText(filename, state), ICImagingControlErrors.ICERR_FileError);
		}

		public void LoadDeviceStateFromFile(string filename, bool openDev)
		{
			string state = null;
			FileOp(() => state = File.ReadAllText(filename), ICImagingControlErrors.ICERR_ReadError);
			LoadDeviceState(state, openDev);
		}

		/// <summary>Runs a file operation, reporting a file that can't be used with the given error.</summary>
		internal static void FileOp(Action action, ICImagingControlErrors error)
		{
			try { action(); }
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				throw Fail(error);
			}
		}
		#endregion
	}
}
