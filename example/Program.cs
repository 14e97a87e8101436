namespace Example
{
	using System;
	using System.Windows.Forms;
	using BRARERIX.Imaging;

	static class Program
	{
		/// <summary>Puts the camera control on a form, opens the first device and starts live video.</summary>
		[STAThread]
		static void Main()
		{
			Form form = new Form { Text = "Live video", ClientSize = new System.Drawing.Size(640, 480) };
			ICImagingControl ic = new ICImagingControl { Dock = DockStyle.Fill };
			form.Controls.Add(ic);
			ic.Device = ic.Devices[0];
			ic.LiveStart();
			Application.Run(form);
		}
	}
}
