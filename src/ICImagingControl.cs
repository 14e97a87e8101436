namespace BRARERIX.Imaging
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using global::ICImagingControl;

	/// <summary>
	/// Represents the DirectX IC Imaging Control
	/// </summary>
	[ToolboxBitmap(typeof(ICImagingControl), "ic163248_c16.ico")]
	public class ICImagingControl : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
	{


		/// <summary>
		/// Event source for the DeviceLost event
		/// </summary>
		/// <param name="sender">Originator of the event</param>
		/// <param name="e">Argument to the Event</param>
		public delegate void DeviceLostHandler(object sender, System.EventArgs e);

		/// <summary>
		/// Raised when the video capture device is lost
		/// </summary>
		public event DeviceLostHandler DeviceLost;

		/// <summary>
		/// Event source for the ImageAvailable event
		/// </summary>
		/// <param name="sender">Originator of the event</param>
		/// <param name="e">Argument to the Event</param>
		public delegate void ImageAvailableHandler(object sender, ImageAvailableEventArgs e);

		/// <summary>
		/// Raised when a new image has been copied into the ring buffer
		/// </summary>
		public event ImageAvailableHandler ImageAvailable;

		/// <summary>
		/// Provides data for the ImageAvailable Event 
		/// </summary>
		public sealed class ImageAvailableEventArgs: System.EventArgs
		{
			/// <summary>
			/// Last filled Buffer number 
			/// </summary>
			public readonly int bufferIndex;
			

			internal ImageAvailableEventArgs( int bufIdx )
			{
				bufferIndex=bufIdx;
			}


		};

		

		/// <summary>
		/// Event source for the OverlayUpdate event
		/// </summary>
		/// <param name="sender">Originator of the event</param>
		/// <param name="e">Argument to the Event</param>
		public delegate void OverlayUpdateHandler(object sender, OverlayUpdateEventArgs e);

		/// <summary>
		/// Raised when the overlay can be drawn for the current sample
		/// </summary>
		public event OverlayUpdateHandler OverlayUpdate;

		/// <summary>
		/// Provides data for the OverlayUpdate Event 
		/// </summary>
		public sealed class OverlayUpdateEventArgs: System.EventArgs
		{
			/// <summary>
			/// OverlayBitmap instance
			/// </summary>
			public readonly OverlayBitmap overlay;

			/// <summary>
			/// Start of the associated sample
			/// </summary>
			public readonly double sampleStartTime;

			/// <summary>
			/// End of the associated sample
			/// </summary>
			public readonly double sampleEndTime;
			

			internal OverlayUpdateEventArgs( OverlayBitmap ovp, double SampleStart, double SampleEnd)
			{
				overlay = ovp;
				sampleStartTime=SampleStart;
				sampleEndTime=SampleEnd;
			}


		};

		

		/// <summary>
		/// Event source for the OnHScroll and OnVScroll event
		/// </summary>
		/// <param name="sender">Originator of the event</param>
		/// <param name="e">Argument to the Event</param>
		public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);

		/// <summary>
		/// Raised when the display is scrolled horizontally
		/// </summary>
		public event ScrollEventHandler OnHScroll;

		/// <summary>
		/// Raised when the display is scrolled vertically
		/// </summary>
		public event ScrollEventHandler OnVScroll;

		/// <summary>
		/// Provides data for the OnVScroll and OnHScroll Event 
		/// </summary>
		public sealed class ScrollEventArgs: System.EventArgs
		{
			/// <summary>
			/// Logical X Position
			/// </summary>
			public readonly int XPos;

			/// <summary>
			/// Logical Y Position
			/// </summary>
			public readonly int YPos;

			internal ScrollEventArgs( int x, int y)
			{
				XPos = x;
				YPos = y;
			}
		};

		

		/// <summary>
		/// Event source for the MouseDown, MouseUp and MouseMove event
		/// </summary>
		/// <param name="sender">Originator of the event</param>
		/// <param name="e">Argument to the Event</param>
		public delegate void MouseEventHandler(object sender, MouseEventArgs e);

		/// <summary>
		/// Raised when a mouse button is pressed over the display
		/// </summary>
		public new event MouseEventHandler MouseDown;

		/// <summary>
		/// Raised when a mouse button is released over the display
		/// </summary>
		public new event MouseEventHandler MouseUp;

		/// <summary>
		/// Raised when the mouse is moved over the display
		/// </summary>
		public new event MouseEventHandler MouseMove;

		/// <summary>
		/// Provides data for the MouseDown, MouseUp and MouseMove Event 
		/// </summary>
		public sealed class MouseEventArgs: System.EventArgs
		{
			/// <summary>
			/// Determines what is the mouse button, incase more than one buttons are pressed
			/// </summary>
			public readonly MouseButtons Button;
			/// <summary>
			/// Is the SHIFT, CTRL and ALT keys pressed
			/// </summary>
			public readonly Keys ModifierKeys;
			/// <summary>
			/// Mouse Position (Mouse Button Down, MouseMove)
			/// </summary>
			public readonly int x;
			/// <summary>
			/// Mouse Position (Mouse Button Down, MouseMove)
			/// </summary>
			public readonly int y;
			
			internal MouseEventArgs(int b, int s, int x, int y)
			{
			
				Button = new MouseButtons();
				if ((b & 0x01) != 0)
					Button |= MouseButtons.Left;
				if ((b & 0x02) != 0)
					Button |= MouseButtons.Right;
				if ((b & 0x04) != 0)
					Button |= MouseButtons.Middle;

				ModifierKeys = new Keys();
				if ((s & 0x01) != 0)
					ModifierKeys |= Keys.Shift;
				if ((s & 0x02) != 0)
					ModifierKeys |= Keys.Control;
				if ((s & 0x04) != 0)
					ModifierKeys |= Keys.Alt;

				this.x = x;
				this.y = y;

			}

		};


	 

		

		/// <summary>
		/// Default consructor - Builds a new instance of the class
		/// </summary>
		public ICImagingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			axICImagingControl1.DeviceLost += new EventHandler(this.OnDeviceLost);
		
			axICImagingControl1.ImageAvailable +=new AxICImagingControl._IICImagingControlEvents_ImageAvailableEventHandler(this.axICImagingControl1_ImageAvailable);
			axICImagingControl1.OverlayUpdate+=new AxICImagingControl._IICImagingControlEvents_OverlayUpdateEventHandler(this.axICImagingControl1_OverlayUpdate);
			
			axICImagingControl1.OnHScroll+=new AxICImagingControl._IICImagingControlEvents_OnHScrollEventHandler(this.axICImagingControl1_OnHScroll);
			axICImagingControl1.OnVScroll+=new AxICImagingControl._IICImagingControlEvents_OnVScrollEventHandler(this.axICImagingControl1_OnVScroll);
			
			
			axICImagingControl1.MouseDownEvent+= new AxICImagingControl._IICImagingControlEvents_MouseDownEventHandler(this.axICImagingControl1_MouseDownEvent);
			axICImagingControl1.MouseMoveEvent+= new AxICImagingControl._IICImagingControlEvents_MouseMoveEventHandler(this.axICImagingControl1_MouseMoveEvent);
			axICImagingControl1.MouseUpEvent+= new AxICImagingControl._IICImagingControlEvents_MouseUpEventHandler(this.axICImagingControl1_MouseUpEvent);
			
		}

		#region Event Triggering Functions

		/// <summary>
		/// Event triggering function for the DeviceLost Event
		/// </summary>
		/// <param name="sender">The OnDeviceLost triggers that event.</param>
		/// <param name="e">Any parameters necessary are packed into e.</param>
		private void OnDeviceLost(object sender, System.EventArgs e)
		{
			if (DeviceLost != null)
				DeviceLost(this, EventArgs.Empty);
		}

		/// <summary>
		/// Event triggering function for the ImageAvailable Event 
		/// </summary>
		/// <param name="sender">The ImageAvailable triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_ImageAvailable(object sender, AxICImagingControl._IICImagingControlEvents_ImageAvailableEvent e)
		{
			if (ImageAvailable != null)
				this.ImageAvailable(this, new ImageAvailableEventArgs(e.bufferIndex-1));
		}

		/// <summary>
		/// Event triggering function for the OverlayUpdate Event 
		/// </summary>
		/// <param name="sender">The OverlayUpdate triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_OverlayUpdate(object sender, AxICImagingControl._IICImagingControlEvents_OverlayUpdateEvent e)
		{
			if (OverlayUpdate != null)
				this.OverlayUpdate(this, new OverlayUpdateEventArgs(this.OverlayBitmap, e.sampleStartTime, e.sampleEndTime ));
		}

		/// <summary>
		/// Event triggering function for the OnHScroll Event 
		/// </summary>
		/// <param name="sender">The OnHScroll triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_OnHScroll(object sender, AxICImagingControl._IICImagingControlEvents_OnHScrollEvent e)
		{
			if (OnHScroll != null)
				this.OnHScroll(this,new ScrollEventArgs( e.xPos, e.yPos ));
		}
    
		/// <summary>
		/// Event triggering function for the OnVScroll Event 
		/// </summary>
		/// <param name="sender">The OnVScroll triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_OnVScroll(object sender, AxICImagingControl._IICImagingControlEvents_OnVScrollEvent e)
		{
			if (OnVScroll!=null)
				this.OnVScroll(this, new ScrollEventArgs( e.xPos, e.yPos ) );
		}

		  
		/// <summary>
		/// Event triggering function for the MouseDown Event 
		/// </summary>
		/// <param name="sender">The MouseDown triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_MouseDownEvent(object sender, AxICImagingControl._IICImagingControlEvents_MouseDownEvent e)
		{
			if (MouseDown!=null)
				this.MouseDown(this, new MouseEventArgs( e.button, e.shift, e.xPos, e.yPos ));
		}

		/// <summary>
		/// Event triggering function for the MouseMove Event 
		/// </summary>
		/// <param name="sender">The MouseMove triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_MouseMoveEvent(object sender, AxICImagingControl._IICImagingControlEvents_MouseMoveEvent e)
		{
			if (MouseMove!=null)
				this.MouseMove(this, new MouseEventArgs( e.button, e.shift, e.xPos, e.yPos ) );
		}

		/// <summary>
		/// Event triggering function for the MouseUp Event 
		/// </summary>
		/// <param name="sender">The MouseUp triggers that event</param>
		/// <param name="e">Any parameters necessary are packed into e</param>
		private void axICImagingControl1_MouseUpEvent(object sender, AxICImagingControl._IICImagingControlEvents_MouseUpEvent e)
		{
			if (MouseUp!=null)
				this.MouseUp(this, new MouseEventArgs( e.button, e.shift, e.xPos, e.yPos ));
		}

		#endregion
		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		
		#region UserControl Designer Code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ICImagingControl));
            this.axICImagingControl1 = new AxICImagingControl.AxICImagingControl();
            ((System.ComponentModel.ISupportInitialize)(this.axICImagingControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axICImagingControl1
            // 
            this.axICImagingControl1.Enabled = true;
            this.axICImagingControl1.Location = new System.Drawing.Point(0, 0);
            this.axICImagingControl1.Name = "axICImagingControl1";
            this.axICImagingControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axICImagingControl1.OcxState")));
            this.axICImagingControl1.Size = new System.Drawing.Size(200, 200);
            this.axICImagingControl1.TabIndex = 0;
            // 
            // ICImagingControl
            // 
            this.Controls.Add(this.axICImagingControl1);
            this.Name = "ICImagingControl";
            this.Size = new System.Drawing.Size(200, 200);
            ((System.ComponentModel.ISupportInitialize)(this.axICImagingControl1)).EndInit();
            this.ResumeLayout(false);

		}
	


		
		bool m_bIntialising=false;
		public void BeginInit()
		{
			m_bIntialising=true;

		}

		public void EndInit()
		{
			m_bIntialising=false;
		}

		protected override void OnResize( System.EventArgs e )
		{
			base.OnResize (e);
			axICImagingControl1.Size=this.Size;
		}
		#endregion

		internal AxICImagingControl.AxICImagingControl axICImagingControl1;
		#endregion
			

		#region Device Properties

		/// <summary>
		/// Device Property
		/// </summary>
		[Browsable(true), Category("Device"),
		DefaultValue(""),
		RefreshProperties(RefreshProperties.All),
		Editor(typeof(ICNetControl_UIEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string DeviceState
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.SaveDeviceState();
				}
				catch (COMException ex)
				{
					if (this.DesignMode||m_bIntialising)
						return "";
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				if (value=="")
				{
					axICImagingControl1.Device="";
					return;
				}
				try
				{
					axICImagingControl1.LoadDeviceState( value,true );
				}
				catch (COMException ex)
				{
					if (this.DesignMode||m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				} 
				catch (Exception)
				{
					if (this.DesignMode)
						throw new Exception("Please do not edit this property manually.");
					if (m_bIntialising)
						return;
					throw;
				}
			}
		}
		
		/// <summary>
		/// Device Property
		/// </summary>
		[Browsable(true), Category("Device"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.All),
		Editor(typeof(ICNetControl_UIEditor),typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(DeviceConverter)),
		ReadOnlyAttribute(true)]
		public string  Device
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.Device;
				} 
				catch (COMException ex)
				{
					if (this.DesignMode)
						return "";
					throw new ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.Device = value;
				}
				catch (COMException ex)
				{
					if (this.DesignMode||m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// Devices Property
		/// </summary>
		[Browsable(false)]
		public Device[] Devices
		{
			get 
			{ 
				Device[] v = new Device[axICImagingControl1.Devices.Count];
				for (int i=1; i<=axICImagingControl1.Devices.Count; i++)
				{
					v[i-1] = new Device(axICImagingControl1.Devices[i]);
				}
				return v;

			}
		}

		/// <summary>
		/// LiveVideoRunning Property
		/// </summary>
		[Browsable(false)]
		public bool LiveVideoRunning
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveVideoRunning;
				} 
				catch (COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// LiveStart Method
		/// </summary>
		public void LiveStart()
		{
			try
			{
				axICImagingControl1.LiveStart();
			} catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// LiveStop Method
		/// </summary>
		public void LiveStop()
		{
			try
			{
				axICImagingControl1.LiveStop();
			} catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}
		/// <summary>
		/// DeviceDisplay Method
		/// </summary>
		public void Display()
		{
			try
			{
				axICImagingControl1.Display();
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}
		#endregion

		

		#region AVI


		

		/// <summary>
		/// StartAviCapture Method
		/// </summary>
		public void AviStartCapture( string filename, AviCompressor aviComp)
		{
			AviStartCapture(filename, aviComp.Name);
		}

		/// <summary>
		/// StartAviCapture Method
		/// </summary>
		public void AviStartCapture( string filename, string AviCompressorName)
		{
			try
			{
				axICImagingControl1.AviStartCapture(filename,AviCompressorName);
			} 
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// StopAviCapture Method
		/// </summary>
		public void AviStopCapture()
		{
			try
			{
				axICImagingControl1.AviStopCapture();
			} 
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		#endregion

		
		

		/// <summary>
		/// AviCompressors Property
		/// </summary>
		[Browsable(false)]
		public AviCompressor[] AviCompressors
		{
			get 
			{ 
				AviCompressor[] v= new AviCompressor[axICImagingControl1.AviCompressors.Count];
				for (int i=1;i<=axICImagingControl1.AviCompressors.Count;i++)
				{
					v[i-1] = new AviCompressor(axICImagingControl1.AviCompressors[i]);
				}
				return v;
			}
		}
		#region More Device Properties
		/// <summary>
		/// "DeviceFrameRateAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool DeviceFrameRateAvailable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceFrameRateAvailable;
				} 
				catch (COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "DeviceFrameRate" Property
		/// </summary>
		[Category("Device"),
		EditorAttribute(typeof(ICNetControl_UIEditor),typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(DeviceFrameRateConverter)),
		ReadOnlyAttribute(true)]
		public float DeviceFrameRate
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceFrameRate;
				} 
				catch (COMException ex)
				{
					if (this.DesignMode)
						return 0;
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				if (value>0)
					if (this.DeviceFrameRateAvailable)
					{
						if (value!= this.DeviceFrameRate)
						{
							try
							{
								axICImagingControl1.DeviceFrameRate=value;
							}
							catch (COMException ex)
							{
								if (this.m_bIntialising)
									return;
								throw new Imaging.ICException(ex);
							}
						}
					}
			}
		}

		private bool ShouldSerializeDeviceFrameRate()
		{
			return false;
		}
		/// <summary>
		/// "DeviceFrameRates" Property
		/// </summary>
		[Browsable(false)]
		public float[] DeviceFrameRates
		{
			get { 
				try
				{
					float[] v = new float[axICImagingControl1.DeviceFrameRates.Count];
					for (int i=1;i<=axICImagingControl1.DeviceFrameRates.Count;i++)
					{
						v[i-1] = axICImagingControl1.DeviceFrameRates[i];
					}
					return v;
				}
				catch (COMException ex )
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "InputChannelAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool InputChannelAvailable
		{
			get 
			{
				try
				{
					return axICImagingControl1.InputChannelAvailable;
				}
				catch ( COMException ex )
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "InputChannel" Property
		/// </summary>
		[Category("Device"),
		Editor(typeof(ICNetControl_UIEditor),typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(InputChannelConverter)),
		ReadOnlyAttribute(true)]
		public string  InputChannel
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.InputChannel;
				}
				catch ( COMException ex )
				{
					if (this.DesignMode)
						return "n/a";
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				if (value!="n/a")
				{
					try
					{
						axICImagingControl1.InputChannel=value;
					}
					catch ( COMException ex )
					{
						if (this.m_bIntialising)
							return;
						throw new Imaging.ICException(ex);
					}
				}
			}
		}

		private bool ShouldSerializeInputChannel()
		{
			return false;
		}
		/// <summary>
		/// "InputChannels" Property
		/// </summary>
		[Browsable(false)]
		public InputChannel[] InputChannels
		{
			get { 
				try 
				{
					InputChannel[] v = new InputChannel[axICImagingControl1.InputChannels.Count];

					for (int i=1;i<=axICImagingControl1.InputChannels.Count;i++)
					{
						v[i-1] = new InputChannel( axICImagingControl1.InputChannels[i]);
					}
					return v;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "VideoNormAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool VideoNormAvailable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.VideoNormAvailable;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}


		/// <summary>
		/// "VideoNorm" Property
		/// </summary>
		[Category("Device"),
		EditorAttribute(typeof(ICNetControl_UIEditor),typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(VideoNormConverter)),
		ReadOnlyAttribute(true),
		RefreshProperties(RefreshProperties.All)]
		public string  VideoNorm
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.VideoNorm;
				} 
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return "n/a";
					else
						throw new Imaging.ICException(ex);
				} 
				catch (Exception ex)
				{
					if (this.DesignMode||this.m_bIntialising)
						return "n/a";
					else
						throw new Exception("n/a",ex);

				}
			}
			set 
			{
				if (value!="n/a")
				{
					try
					{
						axICImagingControl1.VideoNorm=value;
					} 
					catch ( COMException ex)
					{
						throw new Imaging.ICException(ex);
					}
				}
			}
		}

		private bool ShouldSerializeVideoNorm()
		{
			return false;
		}
		/// <summary>
		/// "VideoNorms" Property
		/// </summary>
		[Browsable(false)]
		public VideoNorm[] VideoNorms
		{
			get { 
				try 
				{
					VideoNorm[] v = new VideoNorm[axICImagingControl1.VideoNorms.Count];

					for (int i=1;i<=axICImagingControl1.VideoNorms.Count;i++)
					{
						v[i-1]  = new VideoNorm( axICImagingControl1.VideoNorms[i]);
					}
					return v;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			} 
		}

		/// <summary>
		/// "VideoFormat" Property
		/// </summary>
		[Category("Device"),
		EditorAttribute(typeof(ICNetControl_UIEditor),typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(VideoFormatConverter)),
		ReadOnlyAttribute(true)]
		public string VideoFormat
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.VideoFormat;
				}
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return "n/a";
					throw new Imaging.ICException(ex);
				}

			}
			set 
			{
				if (value!="n/a")
				{
					try
					{
						axICImagingControl1.VideoFormat = value;
					}
					catch ( COMException ex)
					{
						if (this.m_bIntialising)
							return;
						throw new Imaging.ICException(ex);
					}
				}
			}
		}

		private bool ShouldSerializeVideoFormat()
		{
			return false;
		}

		/// <summary>
		/// "VideoFormats" Property
		/// </summary>
		[Browsable(false)]
		public VideoFormat[] VideoFormats
		{
			get { 
				try 
				{
					VideoFormat[] v = new VideoFormat[axICImagingControl1.VideoFormats.Count];

					for (int i=1;i<=axICImagingControl1.VideoFormats.Count;i++)
					{
						v[i-1]  = new VideoFormat( axICImagingControl1.VideoFormats[i] );
					}
					return v;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		#endregion
		#region More Frame Grabber Properties
		/// <summary>
		/// ImageBuffers Property
		/// </summary>
		[Browsable(false)]
		public ImageBuffer[] ImageBuffers
		{
			get 
			{ 
				try 
				{
					ImageBuffer[] v = new ImageBuffer[axICImagingControl1.ImageBuffers.Count];
					for (int i=1;i<=axICImagingControl1.ImageBuffers.Count;i++)
					{
						v[i-1] = new ImageBuffer(this, axICImagingControl1.ImageBuffers[i]);
					}
					
					return v;
				}
				catch (COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "ImageWidth" Property
		/// </summary>
		[Browsable(false)]
		public int ImageWidth
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ImageWidth;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}

		}
		/// <summary>
		/// "ImageHeight" Property
		/// </summary>
		[Browsable(false)]
		public int ImageHeight
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ImageHeight;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "ImageBitsPerPixel" Property
		/// </summary>
		[Browsable(false)]
		public int ImageBitsPerPixel
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ImageBitsPerPixel;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "ImageRingBufferSize" Property
		/// </summary>
		[Browsable(true),Category("Video Control Properties"),
		DefaultValue(4)]
		public int ImageRingBufferSize
		{
			get 
			{ 
				
				try
				{
					int i = axICImagingControl1.ImageRingBufferSize;
					return (i==0) ? 4 : i;
				} 
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return 4;
					else
						throw new Imaging.ICException(ex);
				}
				
			}
			set 
			{
				try
				{
					axICImagingControl1.ImageRingBufferSize = value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "ImageActiveBuffer" Property
		/// </summary>
		[Browsable(false)]
		public ImageBuffer ImageActiveBuffer
		{
			get 
			{ 
				int nb=0;
				try
				{
					nb = axICImagingControl1.ImageBuffers.CurrentIndex;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
				return this.ImageBuffers[nb-1];
			}

		}
		#endregion

		#region Even More Frame Grabber Related Properties
		/// <summary>
		/// "MemorySnapTimeout" Property
		/// </summary>
		[Category("Video Control Properties"),
		Browsable(true),
		DefaultValue(-1)]
		public int MemorySnapTimeout
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.MemorySnapTimeout;
				} 
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return -1;
					else
						throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.MemorySnapTimeout = value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		#endregion

		#region More Frame Grabber Related Methods

		/// <summary>
		/// MemorySnapImage Method
		/// </summary>
		public void MemorySnapImage()
		{
			try
			{
				axICImagingControl1.MemorySnapImage();
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// MemorySnapImageSequence Method
		/// </summary>
		/// <param name="imageCount">The image count.</param>
		public void MemorySnapImageSequence(int imageCount)
		{
			try
			{
				axICImagingControl1.MemorySnapImageSequence(imageCount);
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// MemorySaveImage Method
		/// </summary>
		/// <param name="filename">The filename.</param>
		public void MemorySaveImage(string filename)
		{
			try
			{
				axICImagingControl1.MemorySaveImage(filename);
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// MemorySaveImageSequence Method
		/// </summary>
		/// <param name="len">The image count.</param>
		/// <param name="filename">The filename.</param>
		public void MemorySaveImageSequence(int len, string filename)
		{
			try
			{
				axICImagingControl1.MemorySaveImageSequence(len, filename);
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}


		/// <summary>
		/// DisplayImageBuffer Method
		/// </summary>
		/// <param name="buf">The buffer to draw.</param>
		public void DisplayImageBuffer(ImageBuffer buf)
		{
			try
			{
				axICImagingControl1.DisplayImageBuffer(buf.m_ImageBuffer);
			}
			catch ( COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}
		#endregion
		#region Even More Frame Grabber Related Properties
		/// <summary>
		/// "LiveDisplayZoomFactor" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),
		DefaultValue(1.0f)]
		public float LiveDisplayZoomFactor
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplayZoomFactor;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.LiveDisplayZoomFactor = value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "ScrollbarsEnabled" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),DefaultValue(false)]
		public bool ScrollbarsEnabled
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ScrollbarsEnabled;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.ScrollbarsEnabled = value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "OverlayUpdateEventEnable" Property
		/// </summary>
		[Category("Video Control Properties"),
		Browsable(true),DefaultValue(true)]
		public bool OverlayUpdateEventEnable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.OverlayUpdateEventEnable;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.OverlayUpdateEventEnable = value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveDisplay" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),DefaultValue(true)]
		public bool LiveDisplay
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplay;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.LiveDisplay = value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveDisplayDefault" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),DefaultValue(true)]
		public bool LiveDisplayDefault
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplayDefault;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.LiveDisplayDefault = value;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveDisplayTop" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),DefaultValue(0)]
		public int LiveDisplayTop
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplayTop;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.LiveDisplayTop = value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveDisplayHeight" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),DefaultValue(0)]
		public int LiveDisplayHeight
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplayHeight;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{			
				try
				{
					axICImagingControl1.LiveDisplayHeight = value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveDisplayLeft" Property
		/// </summary>
		[Category("Control Properties"),Browsable(true),DefaultValue(0)]
		public int LiveDisplayLeft
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplayLeft;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.LiveDisplayLeft = value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveDisplayWidth" Property
		/// </summary>
		[Category("Control Properties"),
		Browsable(true),DefaultValue(0)]
		public int LiveDisplayWidth
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveDisplayWidth;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{	
				try
				{	
					axICImagingControl1.LiveDisplayWidth = value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveCaptureContinuous" Property
		/// </summary>
		[Category("Video Control Properties"),
		Browsable(true),DefaultValue(false)]
		public bool LiveCaptureContinuous
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveCaptureContinuous;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.LiveCaptureContinuous = value;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveCaptureLastImage" Property
		/// </summary>
		[Category("Video Control Properties"),
		Browsable(true),DefaultValue(true)]
		public bool LiveCaptureLastImage
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveCaptureLastImage;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{	
				try
				{	
					axICImagingControl1.LiveCaptureLastImage = value;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "LiveCapturePause" Property
		/// </summary>
		[Category("Video Control Properties"),
		Browsable(true),DefaultValue(false)]
		public bool LiveCapturePause
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.LiveCapturePause;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{		
				try
				{	
					axICImagingControl1.LiveCapturePause = value;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		#endregion

		#region Other Device Properties
		/// <summary>
		/// "DeviceTriggerAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool DeviceTriggerAvailable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceTriggerAvailable;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "DeviceTrigger" Property
		/// </summary>
		[Browsable(true), Category("Device"),
		DefaultValue(false)]
		public bool DeviceTrigger
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceTrigger;
				}
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return false;
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.DeviceTrigger=value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}

		private bool ShouldSerializeDeviceTrigger()
		{
			return DeviceTriggerAvailable;
		}
		/// <summary>
		/// "DeviceFlipHorizontalAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool DeviceFlipHorizontalAvailable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceFlipHorizontalAvailable;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		/// <summary>
		/// "DeviceFlipHorizontal" Property
		/// </summary>
		[Category("Device"),
		Browsable(true), DefaultValue(false)]
		public bool DeviceFlipHorizontal
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceFlipHorizontal;
				} 
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return false;
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.DeviceFlipHorizontal=value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}

		private bool ShouldSerializeDeviceFlipHorizontal()
		{
			return DeviceFlipHorizontalAvailable;
		}
		/// <summary>
		/// "DeviceFlipVerticalAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool DeviceFlipVerticalAvailable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceFlipVerticalAvailable;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "DeviceFlipVertical" Property
		/// </summary>
		[Browsable(true), Category("Device"),
		DefaultValue(false)]
		public bool DeviceFlipVertical
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceFlipVertical;
				} 
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return false;
					else
						throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.DeviceFlipVertical=value;
				}
				catch ( COMException ex)
				{
					if (this.m_bIntialising)
						return;
					throw new Imaging.ICException(ex);
				}
			}
		}

		private bool ShouldSerializeDeviceFlipVertical()
		{
			return DeviceFlipVerticalAvailable;
		}
		/// <summary>
		/// "DeviceValid" Property
		/// </summary>
		[Browsable(false)]
		public bool DeviceValid
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceValid;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "DeviceCurrentActualFrameRate" Property
		/// </summary>
		[Browsable(false)]
		public float DeviceCurrentActualFrameRate
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceCurrentActualFrameRate;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "ExternalTransportAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool ExternalTransportAvailable
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ExternalTransportAvailable;
				}
				catch ( COMException ex)
				{
					if (this.DesignMode)
						return false;
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "ExternalTransportMode" Property
		/// </summary>
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExternalTransportModes ExternalTransportMode
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ExternalTransportMode;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.ExternalTransportMode=value;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		private bool ShouldSerializeExternalTransportMode()
		{
			return ExternalTransportAvailable;
		}

		/// <summary>
		/// "MemoryCurrentGrabberColorformat" Property
		/// </summary>
		[Browsable(true), DefaultValue(ICImagingControlColorformats.ICRGB24),
		Category("Video Control Properties")]
		public ICImagingControlColorformats MemoryCurrentGrabberColorformat
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.MemoryCurrentGrabberColorformat;
				} 
				catch (COMException ex)
				{
					if (this.DesignMode)
						return ICImagingControlColorformats.ICRGB24;
					throw new Imaging.ICException(ex);
				}
				catch (Exception e)
				{
					if (this.DesignMode)
						return ICImagingControlColorformats.ICRGB24;
					throw e;
				}
			}
			set 
			{
				try
				{
					axICImagingControl1.MemoryCurrentGrabberColorformat=value;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "MemoryPixelFormat" Property
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public System.Drawing.Imaging.PixelFormat MemoryPixelFormat
		{
			get 
			{ 
				if ( MemoryCurrentGrabberColorformat == ICImagingControlColorformats.ICRGB32)
					return System.Drawing.Imaging.PixelFormat.Format32bppRgb;
				else
					if ( MemoryCurrentGrabberColorformat == ICImagingControlColorformats.ICRGB24)
					return System.Drawing.Imaging.PixelFormat.Format24bppRgb;
				else
					if (MemoryCurrentGrabberColorformat == ICImagingControlColorformats.ICRGB565)
					return System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
				else
					if (MemoryCurrentGrabberColorformat == ICImagingControlColorformats.ICRGB555)
					return System.Drawing.Imaging.PixelFormat.Format16bppRgb555;
				else
					if (MemoryCurrentGrabberColorformat == ICImagingControlColorformats.ICY8)
					return System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
				else
					if (MemoryCurrentGrabberColorformat == ICImagingControlColorformats.ICUYVY)
					throw new ArgumentException("UYVY is not defined as a PixelFormat in GDI+.");
				else	
					throw new ArgumentException("Cannot convert the ICImagingControlColorformat to a PixelFormat");

			}
			set 
			{
				if (System.Drawing.Imaging.PixelFormat.Format32bppRgb == value)
					MemoryCurrentGrabberColorformat = ICImagingControlColorformats.ICRGB32; 
				else
					if (System.Drawing.Imaging.PixelFormat.Format24bppRgb == value)
					MemoryCurrentGrabberColorformat = ICImagingControlColorformats.ICRGB24;
				else
					if (System.Drawing.Imaging.PixelFormat.Format16bppRgb565 == value)
					MemoryCurrentGrabberColorformat = ICImagingControlColorformats.ICRGB565;
				else
					if (System.Drawing.Imaging.PixelFormat.Format16bppRgb555 == value)
					MemoryCurrentGrabberColorformat = ICImagingControlColorformats.ICRGB555;
				else
					if (System.Drawing.Imaging.PixelFormat.Format8bppIndexed == value)
					MemoryCurrentGrabberColorformat = ICImagingControlColorformats.ICY8;
				else
					throw new ArgumentException("The passed PixelFormat cannot be converted to a Colorformat.");

			}
		}


		/// <summary>
		/// "ReferenceTimeCurrent" Property
		/// </summary>
		[Browsable(false)]
		public System.Double ReferenceTimeCurrent
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ReferenceTimeCurrent;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "ReferenceTimeStart" Property
		/// </summary>
		[Browsable(false)]
		public System.Double ReferenceTimeStart
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.ReferenceTimeStart;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "VCDPropertyItems" Property
		/// </summary>
		[Browsable(true), Category("Device"),
		Editor(typeof(ICNetControl_UIVCDEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public VCDPropertyItems VCDPropertyItems
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.VCDPropertyItems;
				} 
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "LivePause" Property
		/// </summary>
		[Browsable(true), Category("Video Control Properties"),
		DefaultValue(false)]
		public bool LivePause
		{
			get { 
				return axICImagingControl1.LivePause;
			}
			set {
				axICImagingControl1.LivePause = value;
			}
		}


		/// <summary>
		/// "SignalDetectedAvailable" Property
		/// </summary>
		[Browsable(false)]
		public bool SignalDetectedAvailable
		{
			get {
				try
				{
					return axICImagingControl1.SignalDetectedAvailable;
				}
				catch ( COMException ex )
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "SignalDetected" Property
		/// </summary>
		[Browsable(false),
		Category("Device")]
		public bool SignalDetected
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.SignalDetected;
				}
				catch ( COMException ex)
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "DeviceCountOfFramesDropped" Property
		/// </summary>
		[Browsable(false)]
		public int DeviceCountOfFramesDropped
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceCountOfFramesDropped;
				} 
				catch ( COMException ex )
				{
					throw new Imaging.ICException(ex);
				}
			}
		}

		/// <summary>
		/// "DeviceCountOfFramesNotDropped" Property
		/// </summary>
		[Browsable(false)]
		public int  DeviceCountOfFramesNotDropped
		{
			get 
			{ 
				try
				{
					return axICImagingControl1.DeviceCountOfFramesNotDropped;
				} 
				catch ( COMException ex )
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		#endregion


		#region Device Related Methods



		/// <summary>
		/// ShowPropertyDialog Method
		/// </summary>
		public void ShowPropertyDialog()
		{
			try
			{
				axICImagingControl1.ShowPropertyDialog();
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// ShowDeviceSettingsDialog Method
		/// </summary>
		public void ShowDeviceSettingsDialog()
		{
			try
			{
				axICImagingControl1.ShowDeviceSettingsDialog();
			} 
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}


		/// <summary>
		/// LoadDeviceState Method
		/// </summary>
		/// <param name="state">The State to load.</param>
		/// <param name="OpenDev">Load and open immediatly or later.</param>
		public void LoadDeviceState( string state, bool OpenDev )
		{
			try
			{
				axICImagingControl1.LoadDeviceState( state, OpenDev );
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			} 
		}

		/// <summary>
		/// SaveDeviceState Method
		/// </summary>
		public string SaveDeviceState()
		{
			try
			{
				return axICImagingControl1.SaveDeviceState();
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// LoadDeviceStateFromFile Method
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="OpenDev">Load and open immediatly or later.</param>
		public void LoadDeviceStateFromFile( string filename, bool OpenDev )
		{
			try
			{
				axICImagingControl1.LoadDeviceStateFromFile( filename, OpenDev );
			} 
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}

		/// <summary>
		/// SaveDeviceStateToFile Method
		/// </summary>
		/// <param name="filename">The Filename.</param>
		public void SaveDeviceStateToFile( string filename )
		{
			try
			{
				axICImagingControl1.SaveDeviceStateToFile( filename );
			}
			catch (COMException ex)
			{
				throw new Imaging.ICException(ex);
			}
		}
		#endregion
		#region Other Stuff

		/// <summary>
		/// "OverlayBitmap" Property
		/// </summary>
		[Browsable(false)]
		public OverlayBitmap OverlayBitmap
		{
			get 
			{ 
				try
				{
					return new OverlayBitmap(axICImagingControl1.OverlayBitmap);
				}
				catch ( COMException ex )
				{
					throw new Imaging.ICException(ex);
				}
			}
		}
		#endregion

	}
}
