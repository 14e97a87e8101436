// Stand-in for the ActiveX capture control (see ImagingControl.cs): its plain modal dialogs for
// the device settings and the device's properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ICImagingControl
{
	public partial class ImagingControl
	{
		/// <summary>Lets the user pick the device and its format, norm, input channel and frame rate; OK applies them.</summary>
		public void ShowDeviceSettingsDialog()
		{
			ComboBox devices = Dialog.Choice(Devices.items.Select(d => d.Name), Device);
			ComboBox formats = Dialog.Choice(), norms = Dialog.Choice(), channels = Dialog.Choice(), rates = Dialog.Choice();
			Func<Device> chosen = () => simulated.First(d => d.Name == (string)devices.SelectedItem);
			EventHandler refill = delegate
			{
				Device d = chosen();
				bool open = d == device;
				Dialog.Fill(formats, d.formats.Select(f => f.Name), open ? format.Name : null);
				Dialog.Fill(norms, d.norms, open ? norm : null);
				Dialog.Fill(channels, d.channels, open ? channel : null);
				Dialog.Fill(rates, d.frameRates.Select(r => r.ToString(CultureInfo.InvariantCulture)), open ? frameRate.ToString(CultureInfo.InvariantCulture) : null);
			};
			devices.SelectedIndexChanged += refill;
			if (devices.Items.Count > 0) refill(devices, EventArgs.Empty);
			if (!Dialog.Show("Device Settings", new Label { Text = "Device" }, devices, new Label { Text = "Video Format" }, formats,
				new Label { Text = "Video Norm" }, norms, new Label { Text = "Input Channel" }, channels, new Label { Text = "Frame Rate" }, rates)
				|| devices.SelectedItem == null)
				return;
			bool wasLive = live;
			LiveStop();
			Device = chosen().Name;
			VideoFormat = (string)formats.SelectedItem;
			if (norms.Enabled) VideoNorm = (string)norms.SelectedItem;
			if (channels.Enabled) InputChannel = (string)channels.SelectedItem;
			if (rates.Enabled) DeviceFrameRate = float.Parse((string)rates.SelectedItem, CultureInfo.InvariantCulture);
			if (wasLive) LiveStart();
		}

		/// <summary>The open device's properties: the flips and the trigger, where it has them; OK applies them.</summary>
		public void ShowPropertyDialog()
		{
			Device d = OpenDevice();
			CheckBox h = new CheckBox { Text = "Flip Horizontal", Checked = flipH, Enabled = d.flipH, AutoSize = true };
			CheckBox v = new CheckBox { Text = "Flip Vertical", Checked = flipV, Enabled = d.flipV, AutoSize = true };
			CheckBox t = new CheckBox { Text = "Trigger", Checked = trigger, Enabled = d.trigger, AutoSize = true };
			if (!Dialog.Show(d.Name + " Properties", h, v, t)) return;
			if (d.flipH) flipH = h.Checked;
			if (d.flipV) flipV = v.Checked;
			if (d.trigger) trigger = t.Checked;
		}
	}

	static class Dialog
	{
		internal static ComboBox Choice(IEnumerable<string> items = null, string current = null)
		{
			ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
			Fill(box, items ?? new string[0], current);
			return box;
		}

		/// <summary>Fills a drop-down list and selects current, else the first item; an empty list is disabled.</summary>
		internal static void Fill(ComboBox box, IEnumerable<string> items, string current)
		{
			box.Items.Clear();
			box.Items.AddRange(items.ToArray());
			box.Enabled = box.Items.Count > 0;
			box.SelectedIndex = box.Items.Count == 0 ? -1 : Math.Max(0, box.Items.IndexOf(current ?? ""));
		}

		/// <summary>Shows a modal dialog of the given fields with OK and Cancel; true on OK.</summary>
		internal static bool Show(string title, params Control[] fields)
		{
			using (Form form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
				ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
			{
				FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				panel.Controls.AddRange(fields);
				panel.Controls.Add(ok);
				panel.Controls.Add(cancel);
				form.Controls.Add(panel);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				return form.ShowDialog() == DialogResult.OK;
			}
		}
	}
}
