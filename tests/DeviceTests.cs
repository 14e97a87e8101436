/*
 * Exercises device handling on the simulated camera, video converter and camcorder. It covers
 * opening and closing by name, the settings each kind of device does or does not offer, live
 * video, signal detection, saved device state and unplugging. Each control lives in a using block,
 * so it is disposed before the next one opens a device. Failures are checked through Helpers.Fails
 * for both error code and exact message. The camera has frame rates, trigger and flips; the
 * converter has norms, input channels and a signal; the camcorder has external transport.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static BRARERIX.Imaging.Tests.Helpers;
using Err = ICImagingControl.ICImagingControlErrors;

namespace BRARERIX.Imaging.Tests
{
	public class DeviceTests
	{
		[Fact]
		public void ChoosingADeviceOpensAndClosesIt()
		{
			using (ICImagingControl ic = new ICImagingControl())
			{
				// Device objects come from the device list without any device being open.
				Device camera = ic.Devices.First(d => d.Name == Camera);
				string serial;
				Assert.True(camera.GetSerialNumber(out serial));
				Assert.NotEqual("", serial);
				// The converter reports no serial number, so GetSerialNumber returns false.
				Assert.False(ic.Devices.First(d => d.Name == Converter).GetSerialNumber(out serial));
				Assert.False(ic.DeviceValid);
				// Device accepts a Device object as well as a name; both forms open the device.
				ic.Device = camera;
				Assert.True(ic.DeviceValid);
				Assert.Equal(Camera, ic.Device);
				Fails(Err.ICERR_DeviceNotFound, "Device not found", () => ic.Device = "No Such Camera");
				// The empty name closes the open device, leaving DeviceValid false.
				ic.Device = "";
				Assert.False(ic.DeviceValid);
			}
		}

		[Fact]
		public void ConfiguringFollowsWhatTheDeviceHas()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				// Index 1 is a larger format than index 0, as the width check below confirms.
				VideoFormat large = ic.VideoFormats[1];
				ic.VideoFormat = large;
				Assert.Equal(large.Width, ic.ImageWidth);
				Assert.Equal(large.Height, ic.ImageHeight);
				Assert.NotEqual(ic.VideoFormats[0].Width, ic.ImageWidth);
				// Changing the grabber colour format alone changes ImageBitsPerPixel, here to 8
				// for Y8.
				ic.MemoryCurrentGrabberColorformat = ICImagingControlColorformats.ICY8;
				Assert.Equal(8, ic.ImageBitsPerPixel);
				// A format string the device does not list is rejected even though it is well
				// formed.
				Fails(Err.ICERR_InvalidVideoFormat, "Video format is invalid", () => ic.VideoFormat = "RGB8 (1x1)");
				ic.DeviceFrameRate = ic.DeviceFrameRates[1];
				Assert.Equal(ic.DeviceFrameRates[1], ic.DeviceFrameRate);
				Fails(Err.ICERR_InvalidParameter, "One of the passed params is invalid", () => ic.DeviceFrameRate = 1234);
				// Chained assignment sets all three at once; the camera offers each of them.
				ic.DeviceTrigger = ic.DeviceFlipHorizontal = ic.DeviceFlipVertical = true;
				Assert.True(ic.DeviceTrigger && ic.DeviceFlipHorizontal && ic.DeviceFlipVertical);
				// The camera has none of these options, so setting them fails with
				// OptionNotAvailable, or with NoExternalTransport for the transport mode.
				Assert.False(ic.VideoNormAvailable || ic.InputChannelAvailable || ic.ExternalTransportAvailable);
				Fails(Err.ICERR_OptionNotAvailable, "Option is not available", () => ic.VideoNorm = "PAL_B");
				Fails(Err.ICERR_OptionNotAvailable, "Option is not available", () => ic.InputChannel = "Composite");
				Fails(Err.ICERR_NoExternalTransport, "No external transport available", () => ic.ExternalTransportMode = ExternalTransportModes.ET_MODE_PLAY);
				Assert.NotNull(ic.VCDPropertyItems);
			}
			using (ICImagingControl ic = Open(Converter))
			{
				Assert.False(ic.DeviceFrameRateAvailable || ic.DeviceTriggerAvailable || ic.DeviceFlipHorizontalAvailable || ic.DeviceFlipVerticalAvailable);
				ic.VideoNorm = ic.VideoNorms[1];
				Assert.Equal(ic.VideoNorms[1].Name, ic.VideoNorm);
				ic.InputChannel = ic.InputChannels[1];
				Assert.Equal(ic.InputChannels[1].Name, ic.InputChannel);
				// A channel name the converter does not list is an invalid parameter, not an
				// unavailable option.
				Fails(Err.ICERR_InvalidParameter, "One of the passed params is invalid", () => ic.InputChannel = "HDMI");
				Fails(Err.ICERR_OptionNotAvailable, "Option is not available", () => ic.DeviceTrigger = true);
			}
			using (ICImagingControl ic = Open(Camcorder))
			{
				ic.ExternalTransportMode = ExternalTransportModes.ET_MODE_PLAY;
				Assert.Equal(ExternalTransportModes.ET_MODE_PLAY, ic.ExternalTransportMode);
			}
			using (ICImagingControl ic = new ICImagingControl())
				Fails(Err.ICERR_NoDeviceOpened, "No device opened", () => ic.VideoFormat = "RGB32 (320x240)");
		}

		[Fact]
		public void LiveVideoMakesMovingFramesInTheWindow()
		{
			using (ICImagingControl ic = new ICImagingControl())
			{
				Fails(Err.ICERR_NoDeviceOpened, "No device opened", () => ic.LiveStart());
				ic.Device = Camera;
				ic.LiveStart();
				Assert.True(ic.LiveVideoRunning);
				// The video format cannot change while live video runs.
				Fails(Err.ICERR_OnlyAvailableInNONLive, "Method is not available in live mode", () => ic.VideoFormat = ic.VideoFormats[1]);
				// Pump keeps messages flowing so frames arrive; it returns false if five frames
				// have not come within its default five seconds.
				Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped >= 5));
				Assert.InRange(ic.DeviceCurrentActualFrameRate, 5, 40);
				Assert.True(ic.ReferenceTimeCurrent > ic.ReferenceTimeStart);
				// Samples the window's picture; the next comparison needs at least one newer frame
				// drawn first.
				System.Drawing.Color first = Picture(ic).GetPixel(10, 10);
				int frames = ic.DeviceCountOfFramesNotDropped;
				Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped > frames));
				Assert.NotEqual(first, Picture(ic).GetPixel(10, 10));
				// Red follows x: flipping horizontally turns the left edge red.
				Assert.True(Picture(ic).GetPixel(0, 10).R < 16);
				ic.LiveStop();
				ic.DeviceFlipHorizontal = true;
				ic.LiveStart();
				frames = ic.DeviceCountOfFramesNotDropped;
				Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped > frames));
				Assert.True(Picture(ic).GetPixel(0, 10).R > 240);
				ic.LivePause = true;
				// Waits briefly before sampling, so the reference pixel is taken after pausing;
				// the longer wait below must then leave it unchanged.
				Pump(50);
				System.Drawing.Color paused = Picture(ic).GetPixel(10, 10);
				Pump(200);
				Assert.Equal(paused, Picture(ic).GetPixel(10, 10));
				ic.LiveStop();
				Assert.False(ic.LiveVideoRunning);
				// In trigger mode with no trigger sent, live video delivers no frames, so the
				// count stays 0.
				ic.DeviceTrigger = true;
				ic.LiveStart();
				Pump(300);
				Assert.Equal(0, ic.DeviceCountOfFramesNotDropped);
			}
		}

		[Fact]
		public void SignalIsDetectedWhileLiveOnADeviceThatHasIt()
		{
			using (ICImagingControl ic = Open(Converter))
			{
				Assert.False(ic.SignalDetected);
				ic.LiveStart();
				Assert.True(ic.SignalDetected);
			}
			// The camera has no signal detection, so even reading SignalDetected throws; ToString
			// makes that read a statement the Action lambda can hold.
			using (ICImagingControl ic = Open(Camera))
				Fails(Err.ICERR_OptionNotAvailable, "Option is not available", () => ic.SignalDetected.ToString());
		}

		[Fact]
		public void SavedStateRestoresTheDevice()
		{
			// The state is kept both as a string and in a temporary file for the checks below.
			string state, file = Path.GetTempFileName();
			using (ICImagingControl ic = Open(Camera))
			{
				ic.VideoFormat = ic.VideoFormats[1];
				ic.DeviceFrameRate = 15;
				ic.DeviceFlipVertical = true;
				state = ic.DeviceState;
				ic.SaveDeviceStateToFile(file);
			}
			using (ICImagingControl ic = new ICImagingControl())
			{
				// Loaded without opening, the state opens its device at the next LiveStart.
				ic.LoadDeviceState(state, false);
				Assert.False(ic.DeviceValid);
				ic.LiveStart();
				// 640 is the width of the larger format saved above, showing that LiveStart
				// applied the saved format.
				Assert.Equal(640, ic.ImageWidth);
			}
			using (ICImagingControl ic = new ICImagingControl())
			{
				// Assigning DeviceState opens the device and restores format, frame rate and flip
				// in one step.
				ic.DeviceState = state;
				Assert.Equal(Camera, ic.Device);
				Assert.Equal(640, ic.ImageWidth);
				Assert.Equal(15, ic.DeviceFrameRate);
				Assert.True(ic.DeviceFlipVertical);
				ic.Device = Converter;
				// Loading from the file replaces the open converter, and saving again gives back
				// the exact same string.
				ic.LoadDeviceStateFromFile(file, true);
				Assert.Equal(state, ic.SaveDeviceState());
				// A malformed state string, a missing file and a file in a missing folder each
				// fail with their own code.
				Fails(Err.ICERR_InvalidParameter, "One of the passed params is invalid", () => ic.LoadDeviceState("<DeviceState>", true));
				Fails(Err.ICERR_ReadError, "Read error", () => ic.LoadDeviceStateFromFile(file + ".missing", true));
				Fails(Err.ICERR_FileError, "Error occured while trying to write to the specified file", () => ic.SaveDeviceStateToFile(Path.Combine(file + ".missing", "state.xml")));
			}
			File.Delete(file);
		}

		[Fact]
		public void UnpluggingAnOpenDeviceLosesIt()
		{
			using (ICImagingControl ic = Open(Camcorder))
			{
				int lost = 0;
				// Counts DeviceLost calls; the check right after UnplugDevice shows the event is
				// raised before that call returns.
				ic.DeviceLost += (s, e) => lost++;
				ic.LiveStart();
				// Removes the camcorder from the simulated devices, as the device list check below
				// shows.
				global::ICImagingControl.ImagingControl.UnplugDevice(Camcorder);
				Assert.Equal(1, lost);
				Assert.False(ic.LiveVideoRunning);
				Assert.False(ic.DeviceValid);
				Assert.DoesNotContain(ic.Devices, d => d.Name == Camcorder);
				Fails(Err.ICERR_DeviceInvalid, "Device is invalid", () => ic.LiveStart());
			}
		}
	}
}
