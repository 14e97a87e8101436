/*
 * Puts the capture control from the ICImagingControl namespace (aliased Capture) inside a WinForms
 * Control and exposes it through the wrapper's own events, properties and methods. The constructor
 * adds one inner control as a child that fills the wrapper, then subscribes to each of its events.
 * Each of those events is raised again with the wrapper as sender, and any bare values are packed
 * into the small argument classes declared here. Almost every property and method simply forwards
 * to the inner control. The two enum-typed properties convert between the BRARERIX.Imaging enums
 * and the inner control's enums by numeric value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Capture = global::ICImagingControl;

namespace AxICImagingControl
{
	/// <summary>
	/// Handler types for the re-raised events. Each gets the wrapper, not the inner control, as
	/// sender, and one of the argument classes below.
	/// </summary>
	public delegate void _IICImagingControlEvents_ImageAvailableEventHandler(object sender, _IICImagingControlEvents_ImageAvailableEvent e);
	public delegate void _IICImagingControlEvents_OverlayUpdateEventHandler(object sender, _IICImagingControlEvents_OverlayUpdateEvent e);
	public delegate void _IICImagingControlEvents_OnHScrollEventHandler(object sender, _IICImagingControlEvents_OnHScrollEvent e);
	public delegate void _IICImagingControlEvents_OnVScrollEventHandler(object sender, _IICImagingControlEvents_OnVScrollEvent e);
	public delegate void _IICImagingControlEvents_MouseDownEventHandler(object sender, _IICImagingControlEvents_MouseDownEvent e);
	public delegate void _IICImagingControlEvents_MouseMoveEventHandler(object sender, _IICImagingControlEvents_MouseMoveEvent e);
	public delegate void _IICImagingControlEvents_MouseUpEventHandler(object sender, _IICImagingControlEvents_MouseUpEvent e);

	/// <summary>
	/// bufferIndex is copied unchanged from the single int the inner control's ImageAvailable event
	/// passes. The wrapper does not check it against ImageBuffers.
	/// </summary>
	public class _IICImagingControlEvents_ImageAvailableEvent
	{
		public int bufferIndex;
		public _IICImagingControlEvents_ImageAvailableEvent(int bufferIndex) { this.bufferIndex = bufferIndex; }
	}

	/// <summary>
	/// Both times are passed through exactly as the inner control's OverlayUpdate event gives them,
	/// with no unit conversion.
	/// </summary>
	public class _IICImagingControlEvents_OverlayUpdateEvent
	{
		public double sampleStartTime, sampleEndTime;
		public _IICImagingControlEvents_OverlayUpdateEvent(double sampleStartTime, double sampleEndTime)
		{
			this.sampleStartTime = sampleStartTime;
			this.sampleEndTime = sampleEndTime;
		}
	}

	/// <summary>
	/// Each scroll event carries two positions, x then y, in the order the inner control passes
	/// them, not only the position that moved.
	/// </summary>
	public class _IICImagingControlEvents_OnHScrollEvent
	{
		public int xPos, yPos;
		public _IICImagingControlEvents_OnHScrollEvent(int xPos, int yPos) { this.xPos = xPos; this.yPos = yPos; }
	}

	public class _IICImagingControlEvents_OnVScrollEvent
	{
		public int xPos, yPos;
		public _IICImagingControlEvents_OnVScrollEvent(int xPos, int yPos) { this.xPos = xPos; this.yPos = yPos; }
	}

	/// <summary>
	/// button and shift are bit masks passed through unchanged. They are not converted to
	/// MouseButtons or Keys.
	/// </summary>
	public class _IICImagingControlEvents_MouseDownEvent
	{
		public int button, shift, xPos, yPos;
		public _IICImagingControlEvents_MouseDownEvent(int button, int shift, int xPos, int yPos) { this.button = button; this.shift = shift; this.xPos = xPos; this.yPos = yPos; }
	}

	public class _IICImagingControlEvents_MouseMoveEvent
	{
		public int button, shift, xPos, yPos;
		public _IICImagingControlEvents_MouseMoveEvent(int button, int shift, int xPos, int yPos) { this.button = button; this.shift = shift; this.xPos = xPos; this.yPos = yPos; }
	}

	public class _IICImagingControlEvents_MouseUpEvent
	{
		public int button, shift, xPos, yPos;
		public _IICImagingControlEvents_MouseUpEvent(int button, int shift, int xPos, int yPos) { this.button = button; this.shift = shift; this.xPos = xPos; this.yPos = yPos; }
	}

	/// <summary>
	/// Hosts the capture control's window and forwards to it. It derives from Control, not AxHost,
	/// because Mono's AxHost cannot make its window.
	/// </summary>
	public class AxICImagingControl : Control, ISupportInitialize
	{
		/// <summary>
		/// The single inner control that every member forwards to. It is readonly and created with
		/// the wrapper, so the event subscriptions made in the constructor stay attached for the
		/// wrapper's whole life. Because it sits in Controls, disposing the wrapper also disposes
		/// it.
		/// </summary>
		readonly Capture.ImagingControl ocx = new Capture.ImagingControl { Dock = DockStyle.Fill };

		/// <summary>
		/// The mouse events carry an Event suffix, which keeps them apart from Control's own
		/// MouseDown, MouseMove and MouseUp. Clicks land on the child that fills the wrapper, so
		/// they arrive through these events rather than the inherited ones.
		/// </summary>
		public event EventHandler DeviceLost;
		public event _IICImagingControlEvents_ImageAvailableEventHandler ImageAvailable;
		public event _IICImagingControlEvents_OverlayUpdateEventHandler OverlayUpdate;
		public event _IICImagingControlEvents_OnHScrollEventHandler OnHScroll;
		public event _IICImagingControlEvents_OnVScrollEventHandler OnVScroll;
		public event _IICImagingControlEvents_MouseDownEventHandler MouseDownEvent;
		public event _IICImagingControlEvents_MouseMoveEventHandler MouseMoveEvent;
		public event _IICImagingControlEvents_MouseUpEventHandler MouseUpEvent;

		/// <summary>
		/// The child is added first, so the inner control has its parent before the event lambdas
		/// are attached. The lambdas are never detached, which is harmless here because the wrapper
		/// owns the inner control.
		/// </summary>
		public AxICImagingControl()
		{
			Controls.Add(ocx);
			// DeviceLost passes the inner control's EventArgs on unchanged; only the sender is
			// swapped for the wrapper.
			ocx.DeviceLost += (s, e) => { if (DeviceLost != null) DeviceLost(this, e); };
			// The remaining inner events hand over bare values, so each raise builds a new
			// argument object. When nobody subscribes to the wrapper's event, the null check skips
			// building it.
			ocx.ImageAvailable += i => { if (ImageAvailable != null) ImageAvailable(this, new _IICImagingControlEvents_ImageAvailableEvent(i)); };
			ocx.OverlayUpdate += (start, end) => { if (OverlayUpdate != null) OverlayUpdate(this, new _IICImagingControlEvents_OverlayUpdateEvent(start, end)); };
			ocx.OnHScroll += (x, y) => { if (OnHScroll != null) OnHScroll(this, new _IICImagingControlEvents_OnHScrollEvent(x, y)); };
			ocx.OnVScroll += (x, y) => { if (OnVScroll != null) OnVScroll(this, new _IICImagingControlEvents_OnVScrollEvent(x, y)); };
			ocx.MouseDownEvent += (b, s, x, y) => { if (MouseDownEvent != null) MouseDownEvent(this, new _IICImagingControlEvents_MouseDownEvent(b, s, x, y)); };
			ocx.MouseMoveEvent += (b, s, x, y) => { if (MouseMoveEvent != null) MouseMoveEvent(this, new _IICImagingControlEvents_MouseMoveEvent(b, s, x, y)); };
			ocx.MouseUpEvent += (b, s, x, y) => { if (MouseUpEvent != null) MouseUpEvent(this, new _IICImagingControlEvents_MouseUpEvent(b, s, x, y)); };
		}

		/// <summary>
		/// OcxState is only stored and read back; it is never handed to the inner control.
		/// BeginInit and EndInit do nothing, because every setter below acts on the inner control
		/// at once, so there is nothing to defer or apply in a batch.
		/// </summary>
		public AxHost.State OcxState { get; set; }
		public void BeginInit() { }
		public void EndInit() { }

		/// <summary>
		/// From here on, each member calls the same-named member of ocx with no check of its own.
		/// Any exception the inner control throws, for example on a missing device or a live-only
		/// restriction, reaches the caller unchanged.
		/// </summary>
		public string Device { get { return ocx.Device; } set { ocx.Device = value; } }
		/// <summary>
		/// Collection and item types are the inner control's own Capture types, not
		/// BRARERIX.Imaging types. Code that enumerates devices, formats, norms, channels or rates
		/// therefore depends on the Capture namespace.
		/// </summary>
		public Capture.Collection<Capture.Device> Devices { get { return ocx.Devices; } }
		public bool DeviceValid { get { return ocx.DeviceValid; } }
		public string VideoFormat { get { return ocx.VideoFormat; } set { ocx.VideoFormat = value; } }
		public Capture.Collection<Capture.VideoFormat> VideoFormats { get { return ocx.VideoFormats; } }
		public bool VideoNormAvailable { get { return ocx.VideoNormAvailable; } }
		public string VideoNorm { get { return ocx.VideoNorm; } set { ocx.VideoNorm = value; } }
		public Capture.Collection<Capture.VideoNorm> VideoNorms { get { return ocx.VideoNorms; } }
		public bool InputChannelAvailable { get { return ocx.InputChannelAvailable; } }
		public string InputChannel { get { return ocx.InputChannel; } set { ocx.InputChannel = value; } }
		public Capture.Collection<Capture.InputChannel> InputChannels { get { return ocx.InputChannels; } }
		public bool DeviceFrameRateAvailable { get { return ocx.DeviceFrameRateAvailable; } }
		public float DeviceFrameRate { get { return ocx.DeviceFrameRate; } set { ocx.DeviceFrameRate = value; } }
		public Capture.Collection<float> DeviceFrameRates { get { return ocx.DeviceFrameRates; } }
		public bool DeviceTriggerAvailable { get { return ocx.DeviceTriggerAvailable; } }
		public bool DeviceTrigger { get { return ocx.DeviceTrigger; } set { ocx.DeviceTrigger = value; } }
		public bool DeviceFlipHorizontalAvailable { get { return ocx.DeviceFlipHorizontalAvailable; } }
		public bool DeviceFlipHorizontal { get { return ocx.DeviceFlipHorizontal; } set { ocx.DeviceFlipHorizontal = value; } }
		public bool DeviceFlipVerticalAvailable { get { return ocx.DeviceFlipVerticalAvailable; } }
		public bool DeviceFlipVertical { get { return ocx.DeviceFlipVertical; } set { ocx.DeviceFlipVertical = value; } }
		public bool ExternalTransportAvailable { get { return ocx.ExternalTransportAvailable; } }
		/// <summary>
		/// The value is cast by number in both directions, with no mapping by name. The two
		/// ExternalTransportModes enums must therefore keep the same numeric values: if value 2
		/// means different modes in each, the wrong mode is set with no error.
		/// </summary>
		public BRARERIX.Imaging.ExternalTransportModes ExternalTransportMode
		{
			get { return (BRARERIX.Imaging.ExternalTransportModes)ocx.ExternalTransportMode; }
			set { ocx.ExternalTransportMode = (Capture.ExternalTransportModes)value; }
		}
		public bool SignalDetectedAvailable { get { return ocx.SignalDetectedAvailable; } }
		public bool SignalDetected { get { return ocx.SignalDetected; } }
		/// <summary>
		/// Returned as the inner control's own object, so changes made through it act on the inner
		/// control directly.
		/// </summary>
		public Capture.VCDPropertyItems VCDPropertyItems { get { return ocx.VCDPropertyItems; } }
		public float DeviceCurrentActualFrameRate { get { return ocx.DeviceCurrentActualFrameRate; } }
		public int DeviceCountOfFramesDropped { get { return ocx.DeviceCountOfFramesDropped; } }
		public int DeviceCountOfFramesNotDropped { get { return ocx.DeviceCountOfFramesNotDropped; } }
		public double ReferenceTimeStart { get { return ocx.ReferenceTimeStart; } }
		public double ReferenceTimeCurrent { get { return ocx.ReferenceTimeCurrent; } }

		/// <summary>
		/// The saved state string is produced and read only by the inner control; the wrapper
		/// neither parses nor checks it. openDev is passed through as given.
		/// </summary>
		public string SaveDeviceState() { return ocx.SaveDeviceState(); }
		public void LoadDeviceState(string state, bool openDev) { ocx.LoadDeviceState(state, openDev); }
		public void SaveDeviceStateToFile(string filename) { ocx.SaveDeviceStateToFile(filename); }
		public void LoadDeviceStateFromFile(string filename, bool openDev) { ocx.LoadDeviceStateFromFile(filename, openDev); }
		public void ShowPropertyDialog() { ocx.ShowPropertyDialog(); }
		public void ShowDeviceSettingsDialog() { ocx.ShowDeviceSettingsDialog(); }

		/// <summary>
		/// Live start, stop and pause are forwarded with no bookkeeping here. LiveVideoRunning
		/// always reflects the inner control, even when live video was started through another
		/// member such as AviStartCapture.
		/// </summary>
		public bool LiveVideoRunning { get { return ocx.LiveVideoRunning; } }
		public void LiveStart() { ocx.LiveStart(); }
		public void LiveStop() { ocx.LiveStop(); }
		public bool LivePause { get { return ocx.LivePause; } set { ocx.LivePause = value; } }
		public bool LiveDisplay { get { return ocx.LiveDisplay; } set { ocx.LiveDisplay = value; } }
		public bool LiveDisplayDefault { get { return ocx.LiveDisplayDefault; } set { ocx.LiveDisplayDefault = value; } }
		/// <summary>
		/// The display rectangle and zoom are stored by the inner control. The wrapper keeps no
		/// copy, so reading right after a write returns whatever the inner control accepted.
		/// </summary>
		public int LiveDisplayLeft { get { return ocx.LiveDisplayLeft; } set { ocx.LiveDisplayLeft = value; } }
		public int LiveDisplayTop { get { return ocx.LiveDisplayTop; } set { ocx.LiveDisplayTop = value; } }
		public int LiveDisplayWidth { get { return ocx.LiveDisplayWidth; } set { ocx.LiveDisplayWidth = value; } }
		public int LiveDisplayHeight { get { return ocx.LiveDisplayHeight; } set { ocx.LiveDisplayHeight = value; } }
		public float LiveDisplayZoomFactor { get { return ocx.LiveDisplayZoomFactor; } set { ocx.LiveDisplayZoomFactor = value; } }
		public bool ScrollbarsEnabled { get { return ocx.ScrollbarsEnabled; } set { ocx.ScrollbarsEnabled = value; } }
		public void Display() { ocx.Display(); }
		/// <summary>
		/// The buffer must be one of the inner control's ImageBuffer objects, such as an item of
		/// ImageBuffers; no conversion is done here.
		/// </summary>
		public void DisplayImageBuffer(Capture.ImageBuffer buffer) { ocx.DisplayImageBuffer(buffer); }

		public Capture.ImageBuffers ImageBuffers { get { return ocx.ImageBuffers; } }
		public int ImageWidth { get { return ocx.ImageWidth; } }
		public int ImageHeight { get { return ocx.ImageHeight; } }
		public int ImageBitsPerPixel { get { return ocx.ImageBitsPerPixel; } }
		public int ImageRingBufferSize { get { return ocx.ImageRingBufferSize; } set { ocx.ImageRingBufferSize = value; } }
		/// <summary>
		/// Cast by number in both directions, like ExternalTransportMode. The two colour-format
		/// enums must keep matching numeric values for a format to mean the same thing on both
		/// sides.
		/// </summary>
		public BRARERIX.Imaging.ICImagingControlColorformats MemoryCurrentGrabberColorformat
		{
			get { return (BRARERIX.Imaging.ICImagingControlColorformats)ocx.MemoryCurrentGrabberColorformat; }
			set { ocx.MemoryCurrentGrabberColorformat = (Capture.ICImagingControlColorformats)value; }
		}
		/// <summary>
		/// The snap and save calls block or fail as the inner control decides. count and filename
		/// go through unchanged, and the timeout is whatever MemorySnapTimeout holds on the inner
		/// control.
		/// </summary>
		public int MemorySnapTimeout { get { return ocx.MemorySnapTimeout; } set { ocx.MemorySnapTimeout = value; } }
		public void MemorySnapImage() { ocx.MemorySnapImage(); }
		public void MemorySnapImageSequence(int count) { ocx.MemorySnapImageSequence(count); }
		public void MemorySaveImage(string filename) { ocx.MemorySaveImage(filename); }
		public void MemorySaveImageSequence(int count, string filename) { ocx.MemorySaveImageSequence(count, filename); }
		public bool LiveCaptureContinuous { get { return ocx.LiveCaptureContinuous; } set { ocx.LiveCaptureContinuous = value; } }
		public bool LiveCaptureLastImage { get { return ocx.LiveCaptureLastImage; } set { ocx.LiveCaptureLastImage = value; } }
		public bool LiveCapturePause { get { return ocx.LiveCapturePause; } set { ocx.LiveCapturePause = value; } }

		/// <summary>
		/// compressor is passed as a name string. It has to match the Name of one of the
		/// AviCompressors entries as the inner control checks it.
		/// </summary>
		public Capture.Collection<Capture.AviCompressor> AviCompressors { get { return ocx.AviCompressors; } }
		public void AviStartCapture(string filename, string compressor) { ocx.AviStartCapture(filename, compressor); }
		public void AviStopCapture() { ocx.AviStopCapture(); }

		/// <summary>
		/// The overlay bitmap is the inner control's own object. OverlayUpdateEventEnable decides,
		/// on the inner control, whether the OverlayUpdate event re-raised above fires at all.
		/// </summary>
		public Capture.OverlayBitmap OverlayBitmap { get { return ocx.OverlayBitmap; } }
		public bool OverlayUpdateEventEnable { get { return ocx.OverlayUpdateEventEnable; } set { ocx.OverlayUpdateEventEnable = value; } }
	}
}
