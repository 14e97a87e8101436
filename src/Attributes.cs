/*
 * Supplies design-time support for an imaging control: type converters that fill property-grid
 * drop-downs from the control's current lists of devices, video formats, norms, input channels and
 * frame rates; an exception type that turns COM error codes into readable messages; and two modal
 * editors that open the control's dialogs. Every converter and editor casts the edited component
 * to ICImagingControl, so they work only on properties of that control. The shared base converter
 * marks the lists as supported and exclusive, and each subclass builds its list fresh on every
 * call from the control's live state.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

namespace BRARERIX.Imaging
{
	#region ICBaseMethodConverter

	/// <summary>
	/// Base for the drop-down converters; it only declares that a fixed list exists, and each
	/// subclass supplies the entries through GetStandardValues.
	/// </summary>
	class ICBaseMethodConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning true makes the list exclusive, so the property grid limits the user to the
		/// listed entries instead of free text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
	}
	#endregion

	#region DeviceConverter

	class DeviceConverter : ICBaseMethodConverter
	{
		/// <summary>
		/// Builds the device list each time the drop-down opens, so newly attached devices show up
		/// without restarting the designer.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if( context != null )
			{
				// The cast throws InvalidCastException if the converter is attached to a property
				// of any other component type.
				ICImagingControl icBase = (ICImagingControl)context.Instance;
				ArrayList list = new ArrayList();
				// The empty entry goes first, so the list always has at least one item even when
				// no device is present.
				list.Add("");
				foreach (Device dev in icBase.Devices)
				{
					list.Add(dev.Name);
				}
				return new TypeConverter.StandardValuesCollection(list);
			}
			// With no context there is no component to read from, so no standard values are
			// offered.
			return null;
		}
	}
	#endregion

	#region VideoFormatConverter

	class VideoFormatConverter : ICBaseMethodConverter
	{
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if( context != null )
			{
				ICImagingControl icBase = (ICImagingControl)context.Instance;
				ArrayList list = new ArrayList();
				// No placeholder is added here, so the drop-down is empty when the control reports
				// no formats.
				foreach (VideoFormat format in icBase.VideoFormats)
				{
					list.Add(format.Name);
				}
				return new TypeConverter.StandardValuesCollection(list);
			}
			return null;
		}
	}
	#endregion

	#region VideoNormConverter

	class VideoNormConverter : ICBaseMethodConverter
	{
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if( context != null )
			{
				ICImagingControl icBase = (ICImagingControl)context.Instance;
				ArrayList list = new ArrayList();
				// When norms are unavailable the only entry is "n/a", and because the list is
				// exclusive that is the only choice shown.
				if (icBase.VideoNormAvailable)
				{
					foreach (VideoNorm norm in icBase.VideoNorms)
					{
						list.Add(norm.Name);
					}
				}
				else
				{
					list.Add("n/a");
				}
				return new TypeConverter.StandardValuesCollection(list);
			}
			return null;
		}
	}
	#endregion

	#region InputChannelConverter

	class InputChannelConverter : ICBaseMethodConverter
	{
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if( context != null )
			{
				ICImagingControl icBase = (ICImagingControl)context.Instance;
				ArrayList list = new ArrayList();
				// Same pattern as the norm list: a single "n/a" entry stands in when input
				// channels are unavailable.
				if (icBase.InputChannelAvailable)
				{
					foreach (InputChannel channel in icBase.InputChannels)
					{
						list.Add(channel.Name);
					}
				}
				else
				{
					list.Add("n/a");
				}
				return new TypeConverter.StandardValuesCollection(list);
			}
			return null;
		}
	}

	#endregion

	#region DeviceFrameRateConverter

	/// <summary>
	/// Besides listing rates, this converter turns the chosen string back into a float so the
	/// property receives a numeric value.
	/// </summary>
	class DeviceFrameRateConverter : ICBaseMethodConverter
	{
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if( context != null )
			{
				ICImagingControl icBase = (ICImagingControl)context.Instance;
				ArrayList list = new ArrayList();
				bool addDeviceFrameRate = false;
				float frameRate = 0.0f;
				// Reading the current rate can throw; the exception is swallowed, the flag stays
				// false and frameRate stays 0, so only the device's rates are listed.
				try
				{
					frameRate = icBase.DeviceFrameRate;
					addDeviceFrameRate = true;
				}
				catch( Exception )
				{
				}
				// The current rate is appended only if it is not already among the device rates,
				// compared by exact float equality. Example: rates 30 and 15 with current 25 gives
				// "30", "15", "25"; with current 15 the list is just "30", "15".
				foreach (float freq in icBase.DeviceFrameRates)
				{
					// Convert.ToString formats with the current thread culture, matching
					// float.Parse in ConvertFrom, which also uses the current culture rather than
					// the culture argument.
					list.Add(Convert.ToString(freq));
					if( freq == frameRate )
						addDeviceFrameRate = false;
				}
				if( addDeviceFrameRate ) list.Add(Convert.ToString(frameRate));

				return new TypeConverter.StandardValuesCollection(list);
			}
			return null;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) 
			{ 
				return true; 
			} 
			return base.CanConvertFrom(context, sourceType); 
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,object value)
		{
			if (value.GetType() == typeof(string)) 
			{ 
				// Text that is not a number makes float.Parse throw FormatException, which the
				// property grid reports to the user.
				return float.Parse((string)value);
			} 
			return base.ConvertFrom(context, culture, value); 
		}

	}

	#endregion


	#region ICException

	/// <summary>
	/// Wraps a COM error from the control in an exception whose message is taken from a fixed table
	/// of descriptions.
	/// </summary>
	public class ICException : System.Exception
	{
		#region enum converter
		
		/// <summary>
		/// Converts an enum member to its underlying integer so it can be compared with the COM
		/// ErrorCode.
		/// </summary>
		internal static int EnumToInt(Enum e)
		{
			return Convert.ToInt32(e);
		}

		#endregion

		#region error code lookup table
		/// <summary>
		/// Tests ErrorCode against each error enum value in turn and returns the first match. Two
		/// pairs of codes share one message, and any code not in the table falls back to the COM
		/// exception's own message.
		/// </summary>
		static string GetErrorDesc(System.Runtime.InteropServices.COMException e)
		{
			if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_Success) == e.ErrorCode )
				return "No error";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_Unknown) == e.ErrorCode )
				return "Unknown error occured";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_Assert) == e.ErrorCode ||
				EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_GenICam_Exception) == e.ErrorCode )
				return "Internal error";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_OutOfMemory) == e.ErrorCode )
				return "Out of memory";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_FileError) == e.ErrorCode )
				return "Error occured while trying to write to the specified file";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_NoVideohardware) == e.ErrorCode )
				return "No video hardware found";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_InvalidParameter) == e.ErrorCode )
				return "One of the passed params is invalid";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_AutomationEnabled) == e.ErrorCode )
				return "Could not set value, cause automation is enbaled";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_NoCurrentValueSet) == e.ErrorCode )
				return "No current value set";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_InvalidMembuffer) == e.ErrorCode )
				return "Invalid Membuffer";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_ModeAlreadyActive) == e.ErrorCode )
				return "Mode already active";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_NoDeviceOpened) == e.ErrorCode )
				return "No device opened";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_DeviceInvalid) == e.ErrorCode )
				return "Device is invalid";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_DeviceDriversLost) == e.ErrorCode )
				return "Device installation seams to be corrupted";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_FunctionNotAvailable) == e.ErrorCode ||
				EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_OptionNotAvailable) == e.ErrorCode )
				return "Option is not available";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_PropertyAutomationNotAvailable) == e.ErrorCode )
				return "Automation is not available for the property.";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_DeviceNotFound) == e.ErrorCode )
				return "Device not found";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_InvalidArgument) == e.ErrorCode )
				return "Invalid parameter passed to function";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_OnlyAvailableInNONLive) == e.ErrorCode )
				return "Method is not available in live mode";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_OnlyAvailableInLive) == e.ErrorCode )
				return "Method is only available in live mode";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_ObjectNotInitialized) == e.ErrorCode )
				return "Object is not initialized";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_NoGrabberSink) == e.ErrorCode )
				return "No frame grabber sink set";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_SerialInvalid) == e.ErrorCode )
				return "Serial number invalid";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_InvalidVideoFormat) == e.ErrorCode )
				return "Video format is invalid";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_CriticalSinkError) == e.ErrorCode )
				return "Unexpected sinkformat change encountered occured";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_NoExternalTransport) == e.ErrorCode )
				return "No external transport available";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_TimeoutExpired) == e.ErrorCode )
				return "Timeout expired";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_DataNoFit) == e.ErrorCode )
				return "Passed data does not fit to the compressor";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_ComponentNotFound) == e.ErrorCode )
				return "Component of the base library not found";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_NoCodecs) == e.ErrorCode )
				return "No codecs found in the system";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_IncompatibleVersion) == e.ErrorCode )
				return "Incompatible version";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_ReadError) == e.ErrorCode )
				return "Read error";
			else if( EnumToInt(global::ICImagingControl.ICImagingControlErrors.ICERR_AviCaptureRunning) == e.ErrorCode )
				return "Avi capture mode currently running";
			else
				return e.Message;
		}
		#endregion

		/// <summary>
		/// The COM exception becomes InnerException, which the ErrorCode property depends on.
		/// </summary>
		public ICException(System.Runtime.InteropServices.COMException e)
			: base(GetErrorDesc(e), e)
		{

		}

		/// <summary>
		/// Recovers the raw COM code by casting InnerException; the only constructor always sets it
		/// to a COMException, so the cast holds.
		/// </summary>
		public int ErrorCode
		{
			get
			{
				return ((System.Runtime.InteropServices.COMException)InnerException).ErrorCode;
			}
		}
	}
	#endregion

	#region ICNetControl_UIEditor

	/// <summary>
	/// Editor whose ellipsis button opens the control's device settings dialog.
	/// </summary>
	public class ICNetControl_UIEditor : UITypeEditor
	{
		public ICNetControl_UIEditor()
		{
		}

		/// <summary>
		/// The value is returned unchanged; the dialog changes the control directly, and
		/// OnComponentChanged tells the designer the component was modified so the change is kept.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				ICImagingControl icBase = ((ICImagingControl)(context.Instance));
                icBase.ShowDeviceSettingsDialog();
				context.OnComponentChanged();
			}			
			return value; 
		}

		/// <summary>
		/// Modal style gives the property an ellipsis button that calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}
	}

	#endregion

	#region ICNetControl_UIVCDEditor

	/// <summary>
	/// Editor that opens the control's property dialog, running live video around it.
	/// </summary>
	public class ICNetControl_UIVCDEditor : UITypeEditor
	{
		public ICNetControl_UIVCDEditor()
		{
		}

		/// <summary>
		/// Live mode is started before the property dialog and stopped after it, and each step runs
		/// only when a valid device is open.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
                ICImagingControl icBase = ((ICImagingControl)(context.Instance));
				// Any failure to start live video is ignored so the dialog still opens.
				try
				{
					if (icBase.DeviceValid)
					{
						icBase.LiveStart();
					}
				}
				catch (Exception)
				{
				}
                icBase.ShowPropertyDialog();
				// Stopping is also attempted when starting failed; its exceptions are ignored in
				// the same way, so OnComponentChanged is still reached.
				try
				{
					if (icBase.DeviceValid)
					{
						icBase.LiveStop();
					}
				}
				catch (Exception)
				{
				}
				context.OnComponentChanged();
			}			
			return value; 
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}
	}

	#endregion

}
