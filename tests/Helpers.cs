/*
 * Shared support for the tests. It holds the names of the simulated devices, message pumping while
 * waiting for frames, access to the control's inner window and its picture, scripted answers to
 * modal dialogs, control tree search, and checks of failure code and message.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRARERIX.Imaging.Tests
{
	static class Helpers
	{
		internal const string Camera = "Simulated Camera", Converter = "Simulated Video Converter", Camcorder = "Simulated Camcorder";

		/// <summary>Pumps messages until the condition holds; false when it did not within the time.</summary>
		internal static bool Pump(Func<bool> until, int milliseconds = 5000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!until())
			{
				// The time is checked only after the condition fails, so a condition true at once
				// returns true with no pumping.
				if (watch.ElapsedMilliseconds > milliseconds) return false;
				Application.DoEvents();
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>
		/// The condition never holds, so this always pumps for the full time.
		/// </summary>
		internal static void Pump(int milliseconds) { Pump(() => false, milliseconds); }

		internal static ICImagingControl Open(string device)
		{
			ICImagingControl ic = new ICImagingControl();
			ic.Device = device;
			return ic;
		}

		/// <summary>The capture control's window, as the user sees it.</summary>
		internal static Control Window(ICImagingControl ic) { return ic.Controls[0].Controls[0]; }

		internal static Bitmap Picture(ICImagingControl ic)
		{
			Control w = Window(ic);
			Bitmap bmp = new Bitmap(w.Width, w.Height);
			w.DrawToBitmap(bmp, new Rectangle(0, 0, w.Width, w.Height));
			return bmp;
		}

		/// <summary>Answers the next modal dialog, as a user would, once it is shown.</summary>
		internal static void Answer(Action<Form> answer)
		{
			// A Windows Forms timer ticks on the UI thread, and still ticks while a modal dialog
			// runs its own message loop.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
				if (dialog == null) return;
				// Disposed before answering, so the timer answers one dialog only.
				timer.Dispose();
				answer(dialog);
			};
			timer.Start();
		}

		internal static IEnumerable<T> All<T>(Control parent) where T : Control
		{
			// Descends depth-first and yields each control's descendants before the control
			// itself; parent itself is never included.
			return parent.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T ? new[] { (T)c } : new T[0]));
		}

		internal static void Fails(global::ICImagingControl.ICImagingControlErrors error, string message, Action action)
		{
			ICException e = Assert.Throws<ICException>(action);
			Assert.Equal((int)error, e.ErrorCode);
			Assert.Equal(message, e.Message);
		}
	}
}
