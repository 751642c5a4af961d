/*
 * Bridges control-system signals to a VoIPComponent, which controls a VoIP endpoint, in both
 * directions. In one direction, button inputs and the dial-string input become calls on the
 * component. Most buttons go through Control with a key and a value, and the rest call dedicated
 * methods such as Clear or AutoAnswerOn. In the other direction, the component's events arrive on
 * the ON...UPDATE handlers, which write the digital, analog and string outputs.
 * LogosSimplSharpInitialize creates the component and LogosSplusInitialize builds and wires every
 * signal. FunctionMain then clears the outputs, subscribes the eight event handlers and only after
 * that calls Configure with the three parameters.
 */
using System;
using System.Linq;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp.CrestronIO;
using RALRAREX.DCP555.CommLIB.Support;
using RALRAREX.DCP555.CommLIB.Components;

namespace UserModule_RALRAREX_DCP_555_VOIP_CONTROL_V1_0
{
	/// <summary>
	/// Module class that owns every signal, the single VoIPComponent instance and the handlers that
	/// connect them; all state lives in these fields and the component.
	/// </summary>
	public class UserModuleClass_RALRAREX_DCP_555_VOIP_CONTROL_V1_0 : SplusObject
	{
		// DigitalInput declarations.  If the port number is an array member then set the digital input
		//    properties using the digital input member array named DigitalInputs 
		DigitalInput REDIAL;
		/// <summary>
		/// HOLD, RESUME, ANSWER, DIAL, HANGUP and BACKSPACE, like REDIAL, get change handlers, so
		/// both the press and the release reach the component; the remaining inputs react to push
		/// only.
		/// </summary>
		DigitalInput HOLD;
		DigitalInput RESUME;
		DigitalInput ANSWER;
		DigitalInput DIAL;
		DigitalInput HANGUP;
		DigitalInput KEY_STAR;
		DigitalInput KEY_POUND;
		DigitalInput CLEAR;
		DigitalInput BACKSPACE;
		DigitalInput AUTOANSWER_ON;
		DigitalInput AUTOANSWER_OFF;
		DigitalInput AUTOANSWER_TOGGLE;
		DigitalInput DND_ON;
		DigitalInput DND_OFF;
		DigitalInput DND_TOGGLE;
		/// <summary>
		/// Ten keypad digit inputs addressed as KEYPAD[1] through KEYPAD[10]; LogosSplusInitialize
		/// builds them and their position decides which digit value is sent.
		/// </summary>
		InOutArray<DigitalInput> KEYPAD;

		/// <summary>
		/// Digital input port numbers 0 to 15; KEYPAD__DigitalInput__ is the base port, and the ten
		/// keypad inputs take 16 through 25.
		/// </summary>
		const uint REDIAL__DigitalInput__ = 0;
		const uint HOLD__DigitalInput__ = 1;
		const uint RESUME__DigitalInput__ = 2;
		const uint ANSWER__DigitalInput__ = 3;
		const uint DIAL__DigitalInput__ = 4;
		const uint HANGUP__DigitalInput__ = 5;
		const uint KEY_STAR__DigitalInput__ = 6;
		const uint KEY_POUND__DigitalInput__ = 7;
		const uint CLEAR__DigitalInput__ = 8;
		const uint BACKSPACE__DigitalInput__ = 9;
		const uint AUTOANSWER_ON__DigitalInput__ = 10;
		const uint AUTOANSWER_OFF__DigitalInput__ = 11;
		const uint AUTOANSWER_TOGGLE__DigitalInput__ = 12;
		const uint DND_ON__DigitalInput__ = 13;
		const uint DND_OFF__DigitalInput__ = 14;
		const uint DND_TOGGLE__DigitalInput__ = 15;
		const uint KEYPAD__DigitalInput__ = 16;

		// DigitalOutput declarations.  If the port number is an array member then set the digital output
		//    properties using the digital output member array named DigitalOutputs 
		DigitalOutput IS_INITIALIZED;
		/// <summary>
		/// Feedback outputs are driven only by the component's event handlers and by the reset in
		/// FunctionMain.
		/// </summary>
		DigitalOutput IS_REGISTERED;
		DigitalOutput AUTOANSWER_IS_ON;
		DigitalOutput AUTOANSWER_IS_OFF;
		DigitalOutput DND_IS_ON;
		DigitalOutput DND_IS_OFF;
		DigitalOutput INCOMING_CALL;

		/// <summary>
		/// Digital output port numbers 0 to 6, a numbering separate from the inputs.
		/// </summary>
		const uint IS_INITIALIZED__DigitalOutput__ = 0;
		const uint IS_REGISTERED__DigitalOutput__ = 1;
		const uint AUTOANSWER_IS_ON__DigitalOutput__ = 2;
		const uint AUTOANSWER_IS_OFF__DigitalOutput__ = 3;
		const uint DND_IS_ON__DigitalOutput__ = 4;
		const uint DND_IS_OFF__DigitalOutput__ = 5;
		const uint INCOMING_CALL__DigitalOutput__ = 6;

		// StringInput declarations.  If the port number is an array member then set the StringInput
		//    properties using the StringInput member array named StringInputs 
		StringInput DIAL_STRING;

		/// <summary>
		/// The single serial input uses port 0 in the analog/serial input numbering.
		/// </summary>
		const uint DIAL_STRING__AnalogSerialInput__ = 0;

		// StringOutput declarations.  If the port number is an array member then set the StringOutput
		//    properties using the StringOutput member array named StringOutputs 
		StringOutput CALL_STATE_TEXT;
		StringOutput CALLERID;
		StringOutput CURRENT_DIAL_STRING;

		/// <summary>
		/// String outputs are numbered 1 to 3 because CALL_STATE takes 0 in the same analog/serial
		/// output numbering, declared below.
		/// </summary>
		const uint CALL_STATE_TEXT__AnalogSerialOutput__ = 1;
		const uint CALLERID__AnalogSerialOutput__ = 2;
		const uint CURRENT_DIAL_STRING__AnalogSerialOutput__ = 3;

		// AnalogOutput declarations.  If the port number is an array member then set the AnalogOutput
		//    properties using the AnalogOutput member array named AnalogOutputs 
		AnalogOutput CALL_STATE;

		const uint CALL_STATE__AnalogSerialOutput__ = 0;

		/// <summary>
		/// The one component this module drives; it is created in LogosSimplSharpInitialize and
		/// must exist before FunctionMain subscribes to its events.
		/// </summary>
		VoIPComponent MYCOMPONENT;

		// UShortParameter Declarations
		UShortParameter INDEX;
		/// <summary>
		/// INDEX, RINGS and COMMAND_PROCESSOR_ID are read once, in FunctionMain, and passed to
		/// Configure.
		/// </summary>
		UShortParameter RINGS;
		UShortParameter COMMAND_PROCESSOR_ID;

		/// <summary>
		/// Parameter numbers 10 to 12, registered in m_ParameterList by LogosSplusInitialize.
		/// </summary>
		const uint INDEX__Parameter__ = 10;
		const uint RINGS__Parameter__ = 11;
		const uint COMMAND_PROCESSOR_ID__Parameter__ = 12;

		// SIMPL# CLASS and STRUCTURE definitions
		public class __CEvent__ : CEvent      // Class to implement Critical Sections
		{
			public __CEvent__() {}
			public void Close() { base.Close(); }
			/// <summary>
			/// Reset, Set and Wait turn the base class's bool results into 1 for true and 0 for
			/// false.
			/// </summary>
			public int Reset() { return base.Reset() ? 1 : 0; }
			public int Set() { return base.Set() ? 1 : 0; }
			public int Wait(int timeOutInMs) { return base.Wait(timeOutInMs) ? 1 : 0; }
		}
		public class __CMutex__ : CMutex      // Class to implement Critical Sections
		{
			public __CMutex__() {}
			public void Close() { base.Close(); }
			public void ReleaseMutex() { base.ReleaseMutex(); }
			/// <summary>
			/// WaitForMutex likewise reports success as 1 and failure as 0.
			/// </summary>
			public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
		}
		/// <summary>
		/// Returns 1 when obj is null and 0 otherwise.
		/// </summary>
		public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
		// Myriad of places use this pattern to shortcircuit and lock a whole function from being run twice simultaneously.
		static CCriticalSection g_criticalSection = new CCriticalSection();

		/// <summary>
		/// Handles the component's call-state event by copying the numeric payload to CALL_STATE
		/// and deriving INCOMING_CALL from it. For example, payload 3 sets CALL_STATE to 3 and
		/// INCOMING_CALL to 1, and payload 0 sets both to 0. There is no catch block, so an
		/// exception raised here leaves the method after ObjectFinallyHandler runs.
		/// </summary>
		public void ONCALLSTATEUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			// Each component event handler starts with this delegate-thread context before it
			// touches any output.
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 120;
			// The payload is already a 16-bit value, so the cast keeps every value unchanged.
			CALL_STATE  .Value = (ushort) ( ARGS.Payload ) ; 
			__context__.SourceCodeLine = 121;
			// Call state 3 raises INCOMING_CALL, and every other state lowers it.
			if ( Functions.TestForTrue  ( ( Functions.BoolToInt (CALL_STATE  .Value == 3))) ) 
				{
				__context__.SourceCodeLine = 122;
				INCOMING_CALL  .Value = (ushort) ( 1 ) ; 
				}
			
			else 
				{
				__context__.SourceCodeLine = 124;
				INCOMING_CALL  .Value = (ushort) ( 0 ) ; 
				}
			
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
		    
	/// <summary>
	/// Passes the component's call-state text through to CALL_STATE_TEXT as received.
	/// </summary>
	public void ONCALLSTATETEXTUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.StringEventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 127;
			CALL_STATE_TEXT  .UpdateValue ( ARGS.Payload  ) ; 
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// Passes the caller-ID string from the component straight to CALLERID.
	/// </summary>
	public void ONCALLERIDUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.StringEventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 132;
			CALLERID  .UpdateValue ( ARGS.Payload  ) ; 
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// Mirrors the component's current dial string onto CURRENT_DIAL_STRING, so digits sent by the
	/// keypad handlers show up here once the component reports them.
	/// </summary>
	public void ONDIALSTRINGUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.StringEventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 137;
			CURRENT_DIAL_STRING  .UpdateValue ( ARGS.Payload  ) ; 
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// Drives the auto-answer on/off pair from the payload. A payload of 1 gives on=1, off=0, and a
	/// payload of 0 gives on=0, off=1. Any other value, such as 2, lowers both outputs.
	/// </summary>
	public void ONAUTOANSWERUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 142;
			// Each output is tested against its own value instead of one being set to the inverse
			// of the other, which is why an unexpected payload can lower both.
			AUTOANSWER_IS_ON  .Value = (ushort) ( Functions.BoolToInt( ARGS.Payload == 1 ) ) ; 
			__context__.SourceCodeLine = 143;
			AUTOANSWER_IS_OFF  .Value = (ushort) ( Functions.BoolToInt( ARGS.Payload == 0 ) ) ; 
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// Same on/off pattern as auto-answer. Payload 1 raises DND_IS_ON, 0 raises DND_IS_OFF, and
	/// anything else leaves both low.
	/// </summary>
	public void ONDONOTDISTURBUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 148;
			DND_IS_ON  .Value = (ushort) ( Functions.BoolToInt( ARGS.Payload == 1 ) ) ; 
			__context__.SourceCodeLine = 149;
			DND_IS_OFF  .Value = (ushort) ( Functions.BoolToInt( ARGS.Payload == 0 ) ) ; 
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// The payload goes unchanged to IS_REGISTERED, with no test against 1.
	/// </summary>
	public void ONREGISTEREDUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 154;
			IS_REGISTERED  .Value = (ushort) ( ARGS.Payload ) ; 
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// Copies the initialized flag to IS_INITIALIZED and, while that output reads true, asks the
	/// component to apply its auto-answer ring setting. Each such event calls SetAutoAnswerRings
	/// again, so repeated initialized events resend it.
	/// </summary>
	public void ONINITIALIZEDUPDATE (object __sender__, RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
		{
		object __sender = __sender__;
		try
		{
			SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
			__context__.SourceCodeLine = 159;
			IS_INITIALIZED  .Value = (ushort) ( ARGS.Payload ) ; 
			__context__.SourceCodeLine = 161;
			// The test reads the output just written, so the component is touched only after
			// IS_INITIALIZED has been raised.
			if ( Functions.TestForTrue  ( ( IS_INITIALIZED  .Value)  ) ) 
				{
				__context__.SourceCodeLine = 162;
				MYCOMPONENT . SetAutoAnswerRings ( ) ; 
				}
			
			
		}
		finally { ObjectFinallyHandler(); }
		
		}
	    
	/// <summary>
	/// Sends the Redial key with the input's current level, 1 on press and 0 on release, because
	/// the handler is attached to OnDigitalChange.
	/// </summary>
	object REDIAL_OnChange_0 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		// The Redial starting value in every handler below is only a placeholder, and each handler
		// replaces it before the Control call.
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 169;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Redial) ; 
		__context__.SourceCodeLine = 171;
		// The second Control argument carries the button level here, while the keypad handlers use
		// the same argument for a digit value.
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( REDIAL  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Sends the Hold key with the current level on both edges.
	/// </summary>
	object HOLD_OnChange_1 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 177;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Hold) ; 
		__context__.SourceCodeLine = 179;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( HOLD  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Sends the Resume key with the current level on both edges.
	/// </summary>
	object RESUME_OnChange_2 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 185;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Resume) ; 
		__context__.SourceCodeLine = 187;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( RESUME  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Sends the Answer key with the current level on both edges.
	/// </summary>
	object ANSWER_OnChange_3 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 193;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Answer) ; 
		__context__.SourceCodeLine = 195;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( ANSWER  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Sends the Dial key with the current level. The number dialed is whatever the component
	/// holds, filled by DIAL_STRING or by the keypad handlers.
	/// </summary>
	object DIAL_OnChange_4 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 201;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Dial) ; 
		__context__.SourceCodeLine = 203;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( DIAL  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Sends the Hangup key with the current level on both edges.
	/// </summary>
	object HANGUP_OnChange_5 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 209;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Hangup) ; 
		__context__.SourceCodeLine = 211;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( HANGUP  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Sends the Delete key for the BACKSPACE input, so press and release each reach the component
	/// with levels 1 and 0.
	/// </summary>
	object BACKSPACE_OnChange_6 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 217;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Delete) ; 
		__context__.SourceCodeLine = 219;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( BACKSPACE  .Value ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Shared push handler for all ten keypad inputs. It works out which one fired and sends that
	/// digit as a Key value.
	/// </summary>
	object KEYPAD_OnPush_7 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		ushort LOCAL_INDEX = 0;
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 227;
		// The array is addressed from 1, so subtracting 1 maps KEYPAD[1] to 0 and KEYPAD[10] to 9,
		// giving the digit values 0 to 9 that star (10) and pound (11) follow.
		LOCAL_INDEX = (ushort) ((GetLastModifiedArrayIndex( __SignalEventArg__ )  - 1)) ; 
		__context__.SourceCodeLine = 229;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Key) ; 
		__context__.SourceCodeLine = 231;
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( LOCAL_INDEX ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Shared release handler for the keypad, star and pound inputs. It sends one fixed Key value,
	/// whichever input was released.
	/// </summary>
	object KEYPAD_OnRelease_8 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 237;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Key) ; 
		__context__.SourceCodeLine = 239;
		// 12 lies outside the 0 to 11 range that pushes send, so the component can tell a release
		// from any key press.
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( 12 ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Push-only handler; the matching release is served by KEYPAD_OnRelease_8.
	/// </summary>
	object KEY_STAR_OnPush_17 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 282;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Key) ; 
		__context__.SourceCodeLine = 284;
		// Star follows the ten digits on the keypad, so its push sends 10.
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( 10 ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	object KEY_POUND_OnPush_18 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		VoIPKeys LOCAL_KEY = VoIPKeys.Redial;
		
		 
		__context__.SourceCodeLine = 290;
		LOCAL_KEY = (VoIPKeys) (VoIPKeys.Key) ; 
		__context__.SourceCodeLine = 292;
		// Pound follows star, so its push sends 11.
		MYCOMPONENT . Control ( LOCAL_KEY , (ushort) ( 11 ) ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Clears the component's dial entry on push; the new dial string comes back through
	/// ONDIALSTRINGUPDATE.
	/// </summary>
	object CLEAR_OnPush_9 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 244;
		MYCOMPONENT . Clear ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Forwards the whole DIAL_STRING contents, which are capped at 255 characters by the
	/// StringInput built in LogosSplusInitialize, each time the serial input changes.
	/// </summary>
	object DIAL_STRING_OnChange_10 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 249;
		// The full string is sent each time, so the component's dial number is replaced rather
		// than appended to.
		MYCOMPONENT . SetDialNumber ( DIAL_STRING  .ToString() ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Turns auto-answer on; the resulting state comes back through ONAUTOANSWERUPDATE and is not
	/// set here.
	/// </summary>
	object AUTOANSWER_ON_OnPush_11 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 254;
		MYCOMPONENT . AutoAnswerOn ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Turns auto-answer off; feedback again arrives only through the component's event.
	/// </summary>
	object AUTOANSWER_OFF_OnPush_12 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 259;
		MYCOMPONENT . AutoAnswerOff ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Flips auto-answer on the component, and the outputs follow when the component reports the
	/// new state.
	/// </summary>
	object AUTOANSWER_TOGGLE_OnPush_13 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 264;
		MYCOMPONENT . AutoAnswerToggle ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Turns do-not-disturb on; DND_IS_ON and DND_IS_OFF change only when ONDONOTDISTURBUPDATE
	/// runs.
	/// </summary>
	object DND_ON_OnPush_14 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 269;
		MYCOMPONENT . DoNotDisturbOn ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Turns do-not-disturb off on the component.
	/// </summary>
	object DND_OFF_OnPush_15 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 274;
		MYCOMPONENT . DoNotDisturbOff ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Flips do-not-disturb on the component; the outputs follow its event.
	/// </summary>
	object DND_TOGGLE_OnPush_16 ( Object __EventInfo__ )
	    {
	    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
	    try
	    {
	    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);  
		
		 
		__context__.SourceCodeLine = 279;
		MYCOMPONENT . DoNotDisturbToggle ( ) ; 
		
		
		
	    }
	    catch(Exception e) { ObjectCatchHandler(e); }
	    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
	    return this;
	    
	    }
	    
	/// <summary>
	/// Startup sequence, in this order: wait for initialization, zero every output, subscribe the
	/// eight component events, then call Configure. Subscribing before Configure means events the
	/// component raises from then on find a handler attached. Any exception goes to
	/// ObjectCatchHandler, and the method still returns __obj__.
	/// </summary>
	public override object FunctionMain (  object __obj__ ) 
	    { 
	    try
	    {
	    SplusExecutionContext __context__ = SplusFunctionMainStartCode();
		
		__context__.SourceCodeLine = 288;
		// Outputs are written only after this wait returns.
		WaitForInitializationComplete ( ) ; 
		__context__.SourceCodeLine = 290;
		// Every feedback output starts low or empty, so nothing shows as initialized, registered,
		// ringing or enabled until the component reports it.
		IS_INITIALIZED  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 291;
		INCOMING_CALL  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 292;
		IS_REGISTERED  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 293;
		CALL_STATE  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 294;
		CALL_STATE_TEXT  .UpdateValue ( ""  ) ; 
		__context__.SourceCodeLine = 295;
		CALLERID  .UpdateValue ( ""  ) ; 
		__context__.SourceCodeLine = 296;
		CURRENT_DIAL_STRING  .UpdateValue ( ""  ) ; 
		__context__.SourceCodeLine = 297;
		// Both auto-answer outputs, and below both DND outputs, start at 0, so neither state shows
		// until the first event arrives.
		AUTOANSWER_IS_ON  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 298;
		AUTOANSWER_IS_OFF  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 299;
		DND_IS_ON  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 300;
		DND_IS_OFF  .Value = (ushort) ( 0 ) ; 
		__context__.SourceCodeLine = 302;
		// Each subscription runs inside g_criticalSection. It is static, so it is shared by every
		// instance of this module class and serializes their subscriptions, and it is released in
		// finally even if the += throws.
		try
			{
			// MYCOMPONENT must already exist here, so LogosSimplSharpInitialize has to have run
			// before FunctionMain.
			g_criticalSection.Enter();
			MYCOMPONENT . OnCallStateUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler( ONCALLSTATEUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 303;
		try
			{
			g_criticalSection.Enter();
			MYCOMPONENT . OnCallStateTextUpdate += new RALRAREX.DCP555.CommLIB.Events.StringEventHandler( ONCALLSTATETEXTUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 304;
		try
			{
			g_criticalSection.Enter();
			MYCOMPONENT . OnCallerIDUpdate += new RALRAREX.DCP555.CommLIB.Events.StringEventHandler( ONCALLERIDUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 305;
		try
			{
			g_criticalSection.Enter();
			MYCOMPONENT . OnDialStringUpdate += new RALRAREX.DCP555.CommLIB.Events.StringEventHandler( ONDIALSTRINGUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 306;
		try
			{
			g_criticalSection.Enter();
			MYCOMPONENT . OnAutoAnswerUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler( ONAUTOANSWERUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 307;
		try
			{
			g_criticalSection.Enter();
			MYCOMPONENT . OnDoNotDisturbUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler( ONDONOTDISTURBUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 308;
		try
			{
			g_criticalSection.Enter();
			MYCOMPONENT . OnRegisteredUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler( ONREGISTEREDUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 309;
		try
			{
			g_criticalSection.Enter();
			// The initialized handler is attached last of the eight, but still before Configure,
			// so it can trigger SetAutoAnswerRings from the first initialized event.
			MYCOMPONENT . OnInitializedUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler( ONINITIALIZEDUPDATE ) ; 
			}
		finally {
			 g_criticalSection.Leave();
			}
		__context__.SourceCodeLine = 311;
		// Parameters are passed as processor ID, index, rings, which is not the order the
		// parameters are declared in.
		MYCOMPONENT . Configure ( (ushort)( COMMAND_PROCESSOR_ID  .Value ), (ushort)( INDEX  .Value ), (ushort)( RINGS  .Value )) ; 
		
		
		
		
		 //Function main end
		
		return __obj__;
		}
		catch(Exception e) { ObjectCatchHandler(e); }
		finally { ObjectFinallyHandler(); }
	    // Reached only when the try block threw and ObjectCatchHandler returned.
	    return __obj__;
	    }
	    
	 /// <summary>
	 /// Builds every signal with its port number, registers it in the matching list, and then
	 /// attaches the input handlers. The handlers refer to the signal fields, so the signals have
	 /// to be constructed before this wiring.
	 /// </summary>
	 public override void LogosSplusInitialize()
    {
    	SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    	InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    	
		// An empty NVRAM structure is created here and assigned to NVRAM at the end of this
		// method.
		_SplusNVRAM = new SplusNVRAM( this );
		
		REDIAL  = new DigitalInput( REDIAL__DigitalInput__, this );
		m_DigitalInputList.Add( REDIAL__DigitalInput__, REDIAL );
		
		HOLD  = new DigitalInput( HOLD__DigitalInput__, this );
		m_DigitalInputList.Add( HOLD__DigitalInput__, HOLD );
		
		RESUME  = new DigitalInput( RESUME__DigitalInput__, this );
		m_DigitalInputList.Add( RESUME__DigitalInput__, RESUME );
		
		ANSWER  = new DigitalInput( ANSWER__DigitalInput__, this );
		m_DigitalInputList.Add( ANSWER__DigitalInput__, ANSWER );
		
		DIAL  = new DigitalInput( DIAL__DigitalInput__, this );
		m_DigitalInputList.Add( DIAL__DigitalInput__, DIAL );
		
		HANGUP  = new DigitalInput( HANGUP__DigitalInput__, this );
		m_DigitalInputList.Add( HANGUP__DigitalInput__, HANGUP );
		
		KEY_STAR  = new DigitalInput( KEY_STAR__DigitalInput__, this );
		m_DigitalInputList.Add( KEY_STAR__DigitalInput__, KEY_STAR );
		
		KEY_POUND  = new DigitalInput( KEY_POUND__DigitalInput__, this );
		m_DigitalInputList.Add( KEY_POUND__DigitalInput__, KEY_POUND );
		
		CLEAR  = new DigitalInput( CLEAR__DigitalInput__, this );
		m_DigitalInputList.Add( CLEAR__DigitalInput__, CLEAR );
		
		BACKSPACE  = new DigitalInput( BACKSPACE__DigitalInput__, this );
		m_DigitalInputList.Add( BACKSPACE__DigitalInput__, BACKSPACE );
		
		AUTOANSWER_ON  = new DigitalInput( AUTOANSWER_ON__DigitalInput__, this );
		m_DigitalInputList.Add( AUTOANSWER_ON__DigitalInput__, AUTOANSWER_ON );
		
		AUTOANSWER_OFF  = new DigitalInput( AUTOANSWER_OFF__DigitalInput__, this );
		m_DigitalInputList.Add( AUTOANSWER_OFF__DigitalInput__, AUTOANSWER_OFF );
		
		AUTOANSWER_TOGGLE  = new DigitalInput( AUTOANSWER_TOGGLE__DigitalInput__, this );
		m_DigitalInputList.Add( AUTOANSWER_TOGGLE__DigitalInput__, AUTOANSWER_TOGGLE );
		
		DND_ON  = new DigitalInput( DND_ON__DigitalInput__, this );
		m_DigitalInputList.Add( DND_ON__DigitalInput__, DND_ON );
		
		DND_OFF  = new DigitalInput( DND_OFF__DigitalInput__, this );
		m_DigitalInputList.Add( DND_OFF__DigitalInput__, DND_OFF );
		
		DND_TOGGLE  = new DigitalInput( DND_TOGGLE__DigitalInput__, this );
		m_DigitalInputList.Add( DND_TOGGLE__DigitalInput__, DND_TOGGLE );
		
		// Ten-element array that is addressed from 1, which the loops below follow by writing
		// KEYPAD[i+1].
		KEYPAD = new InOutArray<DigitalInput>( 10, this );
		for( uint i = 0; i < 10; i++ )
		{
		    // Element i+1 gets port 16+i, with the keypad base port as its array base. For
		    // example, KEYPAD[1] is port 16 and KEYPAD[10] is port 25.
		    KEYPAD[i+1] = new DigitalInput( KEYPAD__DigitalInput__ + i, KEYPAD__DigitalInput__, this );
		    m_DigitalInputList.Add( KEYPAD__DigitalInput__ + i, KEYPAD[i+1] );
		}
		
		IS_INITIALIZED = new DigitalOutput( IS_INITIALIZED__DigitalOutput__, this );
		m_DigitalOutputList.Add( IS_INITIALIZED__DigitalOutput__, IS_INITIALIZED );
		
		IS_REGISTERED = new DigitalOutput( IS_REGISTERED__DigitalOutput__, this );
		m_DigitalOutputList.Add( IS_REGISTERED__DigitalOutput__, IS_REGISTERED );
		
		AUTOANSWER_IS_ON = new DigitalOutput( AUTOANSWER_IS_ON__DigitalOutput__, this );
		m_DigitalOutputList.Add( AUTOANSWER_IS_ON__DigitalOutput__, AUTOANSWER_IS_ON );
		
		AUTOANSWER_IS_OFF = new DigitalOutput( AUTOANSWER_IS_OFF__DigitalOutput__, this );
		m_DigitalOutputList.Add( AUTOANSWER_IS_OFF__DigitalOutput__, AUTOANSWER_IS_OFF );
		
		DND_IS_ON = new DigitalOutput( DND_IS_ON__DigitalOutput__, this );
		m_DigitalOutputList.Add( DND_IS_ON__DigitalOutput__, DND_IS_ON );
		
		DND_IS_OFF = new DigitalOutput( DND_IS_OFF__DigitalOutput__, this );
		m_DigitalOutputList.Add( DND_IS_OFF__DigitalOutput__, DND_IS_OFF );
		
		INCOMING_CALL = new DigitalOutput( INCOMING_CALL__DigitalOutput__, this );
		m_DigitalOutputList.Add( INCOMING_CALL__DigitalOutput__, INCOMING_CALL );
		
		// CALL_STATE takes analog/serial output 0; the string outputs continue at 1 to 3.
		CALL_STATE = new AnalogOutput( CALL_STATE__AnalogSerialOutput__, this );
		m_AnalogOutputList.Add( CALL_STATE__AnalogSerialOutput__, CALL_STATE );
		
		// The dial-string input holds up to 255 characters.
		DIAL_STRING = new StringInput( DIAL_STRING__AnalogSerialInput__, 255, this );
		m_StringInputList.Add( DIAL_STRING__AnalogSerialInput__, DIAL_STRING );
		
		
		CALL_STATE_TEXT = new StringOutput( CALL_STATE_TEXT__AnalogSerialOutput__, this );
		m_StringOutputList.Add( CALL_STATE_TEXT__AnalogSerialOutput__, CALL_STATE_TEXT );
		
		CALLERID = new StringOutput( CALLERID__AnalogSerialOutput__, this );
		m_StringOutputList.Add( CALLERID__AnalogSerialOutput__, CALLERID );
		
		CURRENT_DIAL_STRING = new StringOutput( CURRENT_DIAL_STRING__AnalogSerialOutput__, this );
		m_StringOutputList.Add( CURRENT_DIAL_STRING__AnalogSerialOutput__, CURRENT_DIAL_STRING );
		
		INDEX = new UShortParameter( INDEX__Parameter__, this );
		m_ParameterList.Add( INDEX__Parameter__, INDEX );
		
		RINGS = new UShortParameter( RINGS__Parameter__, this );
		m_ParameterList.Add( RINGS__Parameter__, RINGS );
		
		COMMAND_PROCESSOR_ID = new UShortParameter( COMMAND_PROCESSOR_ID__Parameter__, this );
		m_ParameterList.Add( COMMAND_PROCESSOR_ID__Parameter__, COMMAND_PROCESSOR_ID );
		
		
		// These seven inputs get change handlers, which fire on both edges and pass the level on;
		// the inputs further down react to push, or to push and release.
		REDIAL.OnDigitalChange.Add( new InputChangeHandlerWrapper( REDIAL_OnChange_0, true ) );
		HOLD.OnDigitalChange.Add( new InputChangeHandlerWrapper( HOLD_OnChange_1, true ) );
		RESUME.OnDigitalChange.Add( new InputChangeHandlerWrapper( RESUME_OnChange_2, true ) );
		ANSWER.OnDigitalChange.Add( new InputChangeHandlerWrapper( ANSWER_OnChange_3, true ) );
		DIAL.OnDigitalChange.Add( new InputChangeHandlerWrapper( DIAL_OnChange_4, true ) );
		HANGUP.OnDigitalChange.Add( new InputChangeHandlerWrapper( HANGUP_OnChange_5, true ) );
		BACKSPACE.OnDigitalChange.Add( new InputChangeHandlerWrapper( BACKSPACE_OnChange_6, true ) );
		// Every keypad element shares the same push handler, which tells the digits apart by array
		// index.
		for( uint i = 0; i < 10; i++ )
		    KEYPAD[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( KEYPAD_OnPush_7, true ) );
		    
		// Every keypad element also shares one release handler, which sends the fixed value 12.
		for( uint i = 0; i < 10; i++ )
		    KEYPAD[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( KEYPAD_OnRelease_8, true ) );
		    
		// Star and pound push their own keys and release through the keypad's release handler.
		KEY_STAR.OnDigitalPush.Add( new InputChangeHandlerWrapper( KEY_STAR_OnPush_17, true ) );
		KEY_STAR.OnDigitalRelease.Add( new InputChangeHandlerWrapper( KEYPAD_OnRelease_8, true ) );
		KEY_POUND.OnDigitalPush.Add( new InputChangeHandlerWrapper( KEY_POUND_OnPush_18, true ) );
		KEY_POUND.OnDigitalRelease.Add( new InputChangeHandlerWrapper( KEYPAD_OnRelease_8, true ) );
		    
		// Clear, dial-string, auto-answer and DND inputs act on push or serial change only, so
		// their releases are ignored.
		CLEAR.OnDigitalPush.Add( new InputChangeHandlerWrapper( CLEAR_OnPush_9, true ) );
		DIAL_STRING.OnSerialChange.Add( new InputChangeHandlerWrapper( DIAL_STRING_OnChange_10, true ) );
		AUTOANSWER_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUTOANSWER_ON_OnPush_11, true ) );
		AUTOANSWER_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUTOANSWER_OFF_OnPush_12, true ) );
		AUTOANSWER_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( AUTOANSWER_TOGGLE_OnPush_13, true ) );
		DND_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( DND_ON_OnPush_14, true ) );
		DND_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( DND_OFF_OnPush_15, true ) );
		DND_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( DND_TOGGLE_OnPush_16, true ) );
		
		// Fills the NVRAM structure's attributes before it is published through the NVRAM
		// property.
		_SplusNVRAM.PopulateCustomAttributeList( true );
		
		NVRAM = _SplusNVRAM;
		
    }
    
    /// <summary>
    /// Creates the component that FunctionMain subscribes to and configures; it is the only
    /// assignment to MYCOMPONENT.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        MYCOMPONENT = new VoIPComponent();
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding to SplusObject; all setup happens
    /// in the initialize overrides.
    /// </summary>
    public UserModuleClass_RALRAREX_DCP_555_VOIP_CONTROL_V1_0 ( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    /// <summary>
    /// Empty NVRAM structure, so this module keeps no values of its own in NVRAM.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
    }
    
    /// <summary>
    /// Set in LogosSplusInitialize and shared with the base class through NVRAM.
    /// </summary>
    SplusNVRAM _SplusNVRAM = null;
    
}

}
