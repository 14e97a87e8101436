using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static BRARERIX.Imaging.Tests.Helpers;
using Err = ICImagingControl.ICImagingControlErrors;

namespace BRARERIX.Imaging.Tests
{
	public class DesignerTests
	{
		/// <summary>What a property grid hands a converter or an editor.</summary>
		class Context : ITypeDescriptorContext
		{
			/// <summary>
			/// Counts OnComponentChanged calls; the editor tests read it to see how many changes
			/// the edits reported.
			/// </summary>
			public int Changed;
			public Context(object instance) { Instance = instance; }
			public IContainer Container { get { return null; } }
			public object Instance { get; private set; }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public void OnComponentChanged() { Changed++; }
			/// <summary>
			/// Always agrees to the change, so no edit is refused here.
			/// </summary>
			public bool OnComponentChanging() { return true; }
			/// <summary>
			/// Offers no services: every service type gets null.
			/// </summary>
			public object GetService(Type serviceType) { return null; }
		}

		static string[] Values(ICImagingControl ic, string property)
		{
			// Looks the property up by name and asks its converter for the standard values, with
			// this control as the context's Instance. Each value is turned into a string, so lists
			// of names and of numbers compare alike.
			return TypeDescriptor.GetProperties(ic)[property].Converter.GetStandardValues(new Context(ic)).Cast<object>().Select(Convert.ToString).ToArray();
		}

		[Fact]
		public void PropertiesOfferTheOpenDevicesValues()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				// The Device list starts with an empty entry, the choice of no device, before the
				// device names.
				Assert.Equal(new[] { "" }.Concat(ic.Devices.Select(d => d.Name)), Values(ic, "Device"));
				Assert.Equal(ic.VideoFormats.Select(f => f.Name), Values(ic, "VideoFormat"));
				// A camera has no norms or input channels, so both lists hold the single entry
				// "n/a".
				Assert.Equal(new[] { "n/a" }, Values(ic, "VideoNorm"));
				Assert.Equal(new[] { "n/a" }, Values(ic, "InputChannel"));
				Assert.Equal(ic.DeviceFrameRates.Select(Convert.ToString), Values(ic, "DeviceFrameRate"));
				ic.Device = Converter;
				Assert.Equal(ic.VideoNorms.Select(n => n.Name), Values(ic, "VideoNorm"));
				Assert.Equal(ic.InputChannels.Select(n => n.Name), Values(ic, "InputChannel"));
				// The converter's rate is fixed by its norm and is not among DeviceFrameRates, so it joins the list.
				Assert.Empty(ic.DeviceFrameRates);
				Assert.Equal(new[] { Convert.ToString(ic.DeviceFrameRate) }, Values(ic, "DeviceFrameRate"));
			}
		}

		[Fact]
		public void DeviceSettingsDialogAppliesOnlyOnOk()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				Context context = new Context(ic);
				// Answer is armed before EditValue because EditValue blocks while the dialog is
				// modal; this answer picks the converter and then cancels.
				Answer(d => { All<ComboBox>(d).First().SelectedItem = Converter; ((Button)d.CancelButton).PerformClick(); });
				new ICNetControl_UIEditor().EditValue(context, context, null);
				Assert.Equal(Camera, ic.Device);
				// Finds the format box by its items rather than by its position among the boxes.
				Answer(d => { All<ComboBox>(d).First(b => b.Items.Contains(ic.VideoFormats[1].Name)).SelectedIndex = 1; ((Button)d.AcceptButton).PerformClick(); });
				new ICNetControl_UIEditor().EditValue(context, context, null);
				Assert.Equal(ic.VideoFormats[1].Name, ic.VideoFormat);
				Answer(d =>
				{
					ComboBox[] boxes = All<ComboBox>(d).ToArray();
					boxes.First().SelectedItem = Converter;
					boxes.First(b => b.Items.Contains("NTSC_M")).SelectedItem = "NTSC_M";
					((Button)d.AcceptButton).PerformClick();
				});
				new ICNetControl_UIEditor().EditValue(context, context, null);
				Assert.Equal(Converter, ic.Device);
				Assert.Equal("NTSC_M", ic.VideoNorm);
				// The count spans all three EditValue runs, the cancelled one included.
				Assert.Equal(3, context.Changed);
			}
		}

		[Fact]
		public void PropertyDialogRunsLiveAndSetsTheDevicesProperties()
		{
			using (ICImagingControl ic = new ICImagingControl())
			{
				Fails(Err.ICERR_NoDeviceOpened, "No device opened", () => ic.ShowPropertyDialog());
				ic.Device = Camera;
				Context context = new Context(ic);
				bool liveWhileShown = false;
				Answer(d =>
				{
					// Sampled inside the dialog, since live video is stopped again once the editor
					// returns.
					liveWhileShown = ic.LiveVideoRunning;
					All<CheckBox>(d).First(c => c.Text == "Flip Horizontal").Checked = true;
					((Button)d.AcceptButton).PerformClick();
				});
				new ICNetControl_UIVCDEditor().EditValue(context, context, null);
				Assert.True(liveWhileShown);
				Assert.False(ic.LiveVideoRunning);
				Assert.True(ic.DeviceFlipHorizontal);
				Assert.Equal(1, context.Changed);
			}
		}

		[Fact]
		public void DeviceStateIsRestoredWhileInitialising()
		{
			string state;
			using (ICImagingControl ic = Open(Converter))
				state = ic.DeviceState;
			using (ICImagingControl ic = new ICImagingControl())
			{
				ic.BeginInit();
				ic.DeviceState = state;
				ic.EndInit();
				Assert.Equal(Converter, ic.Device);
				ic.BeginInit();
				// Neither an unknown device nor text that is no state throws during
				// initialisation, and the device from the earlier EndInit stays open.
				ic.DeviceState = state.Replace(Converter, "Unplugged Camera");
				ic.DeviceState = "not a state";
				ic.EndInit();
				Assert.Equal(Converter, ic.Device);
			}
		}
	}
}
