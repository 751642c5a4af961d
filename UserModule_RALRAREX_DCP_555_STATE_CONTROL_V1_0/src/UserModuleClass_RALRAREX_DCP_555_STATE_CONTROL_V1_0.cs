/*
 * Connects a control-system program to a StateComponent object. Pushes on three digital inputs
 * (on, off, toggle) become StateOn, StateOff and StateToggle calls, and the component's two update
 * events drive three digital outputs. LogosSimplSharpInitialize creates the component.
 * LogosSplusInitialize builds the signals and parameters and attaches the push handlers.
 * FunctionMain then waits for initialization, clears the outputs, subscribes to the component's
 * events, and finally calls Configure. Because subscription comes before Configure, any update the
 * component raises from then on finds its handlers attached.
 */
using System;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using System.IO.Ports;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using Crestron;
using Crestron.SimplSharp;
using RALRAREX.DCP555.CommLIB.Events;
namespace UserModule_RALRAREX_DCP_555_STATE_CONTROL_V1_0
{
    public class UserModuleClass_RALRAREX_DCP_555_STATE_CONTROL_V1_0 : SplusObject
    {
        /// <summary>
        /// Static, so one lock is shared by every instance of this class in the program; it
        /// serializes the event subscriptions made in FunctionMain.
        /// </summary>
        private static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        
        /// <summary>
        /// Declares no fields of its own; an instance is only built and handed to the runtime as
        /// NVRAM during LogosSplusInitialize.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
            
            
        }
        
        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait report success as the integers 1 and 0 rather
        /// than as bool.
        /// </summary>
        public class
         __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public new  void Close() { base.Close(); } 
            
            public new  int Reset() { return (base.Reset() ? 1 : 0); }
            
            public new  int Set() { return (base.Set() ? 1 : 0); }
            
            public new  int Wait( int timeOutInMs ) { return (base.Wait( timeOutInMs ) ? 1 : 0); }
            
        } 
        
        /// <summary>
        /// Wraps CMutex so that WaitForMutex reports success as 1 or 0 rather than as bool.
        /// </summary>
        public class
         __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public new  void Close() { base.Close(); }
            
            public new  void ReleaseMutex() { base.ReleaseMutex(); }
            
            public new  int WaitForMutex() { return (base.WaitForMutex() ? 1 : 0); }
        } 
        
        /// <summary>
        /// Only the push (rising) transition of these inputs is handled; releases do nothing.
        /// </summary>
        Crestron.Logos.SplusObjects.DigitalInput STATE_ON;
        Crestron.Logos.SplusObjects.DigitalInput STATE_OFF;
        Crestron.Logos.SplusObjects.DigitalInput STATE_TOGGLE;
        Crestron.Logos.SplusObjects.DigitalOutput IS_INITIALIZED;
        Crestron.Logos.SplusObjects.DigitalOutput STATE_IS_ON;
        Crestron.Logos.SplusObjects.DigitalOutput STATE_IS_OFF;
        /// <summary>
        /// Read once in FunctionMain and passed to Configure in the order processor id, state type,
        /// index, which differs from this declaration order.
        /// </summary>
        UShortParameter STATE_TYPE;
        UShortParameter INDEX;
        UShortParameter COMMAND_PROCESSOR_ID;
        /// <summary>
        /// Null until LogosSimplSharpInitialize assigns it; every handler below dereferences it
        /// without a check.
        /// </summary>
        RALRAREX.DCP555.CommLIB.Components.StateComponent MYCOMPONENT;
        
        /// <summary>
        /// Maps the payload onto two outputs. A payload of 1 gives STATE_IS_ON 1 and STATE_IS_OFF
        /// 0, and 0 gives the reverse. Any other value, such as 2, sets both outputs to 0. There is
        /// no catch block here, so an exception propagates back to the component that raised the
        /// event.
        /// </summary>
        public void ONSTATEUPDATE ( object __sender__, UInt16EventArgs ARGS ) 
            { 
            RALRAREX.DCP555.CommLIB.Components.StateComponent _sender_ = (RALRAREX.DCP555.CommLIB.Components.StateComponent)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 107;
                STATE_IS_ON  .Value = (ushort) ( Functions.BoolToInt ( ARGS.@Payload == 1 ) ) ; 
                __context__.SourceCodeLine = 108;
                STATE_IS_OFF  .Value = (ushort) ( Functions.BoolToInt ( ARGS.@Payload == 0 ) ) ; 
                
            }
            finally { ObjectFinallyHandler(); }
            
        }
        
        /// <summary>
        /// Writes the payload unchanged to IS_INITIALIZED, with no comparison against 1 as in
        /// ONSTATEUPDATE.
        /// </summary>
        public void ONINITIALIZEDUPDATE ( object __sender__, UInt16EventArgs ARGS ) 
            { 
            RALRAREX.DCP555.CommLIB.Components.StateComponent _sender_ = (RALRAREX.DCP555.CommLIB.Components.StateComponent)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 113;
                IS_INITIALIZED  .Value = (ushort) ( ARGS.@Payload ) ; 
                
            }
            finally { ObjectFinallyHandler(); }
            
        }
        
        /// <summary>
        /// Runs on each push of STATE_ON. Exceptions are passed to ObjectCatchHandler instead of
        /// escaping to the input's dispatcher.
        /// </summary>
        object STATE_ON_OnPush_0 ( object __EventInfo__ )
        
            { 
            SignalEventArgs __eInfo__ = (SignalEventArgs) __EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__EventInfo__);
                __context__.SourceCodeLine = 119;
                MYCOMPONENT . StateOn ( ) ; 
                
            }
            catch(Exception ObjectCatchHandlerException) { ObjectCatchHandler(ObjectCatchHandlerException); }
            finally { ObjectFinallyHandler(__EventInfo__); }
            return this;
            
        }
        
    
        /// <summary>
        /// Same pattern as STATE_ON_OnPush_0, forwarding a STATE_OFF push to StateOff.
        /// </summary>
        object STATE_OFF_OnPush_1 ( object __EventInfo__ )
        
            { 
            SignalEventArgs __eInfo__ = (SignalEventArgs) __EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__EventInfo__);
                __context__.SourceCodeLine = 124;
                MYCOMPONENT . StateOff ( ) ; 
                
            }
            catch(Exception ObjectCatchHandlerException) { ObjectCatchHandler(ObjectCatchHandlerException); }
            finally { ObjectFinallyHandler(__EventInfo__); }
            return this;
            
        }
        
    
        /// <summary>
        /// Same pattern, forwarding a STATE_TOGGLE push to StateToggle; what toggling does is
        /// decided inside the component.
        /// </summary>
        object STATE_TOGGLE_OnPush_2 ( object __EventInfo__ )
        
            { 
            SignalEventArgs __eInfo__ = (SignalEventArgs) __EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__EventInfo__);
                __context__.SourceCodeLine = 129;
                MYCOMPONENT . StateToggle ( ) ; 
                
            }
            catch(Exception ObjectCatchHandlerException) { ObjectCatchHandler(ObjectCatchHandlerException); }
            finally { ObjectFinallyHandler(__EventInfo__); }
            return this;
            
        }
        
    
        /// <summary>
        /// Startup sequence, run after both initialize methods. The outputs are cleared before
        /// subscribing, and subscribing happens before Configure.
        /// </summary>
        public override object FunctionMain (  object __obj__ ) 
            { 
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                __context__.SourceCodeLine = 138;
                // Holds off the rest of startup until the runtime reports initialization complete,
                // so no output is driven earlier.
                WaitForInitializationComplete ( ) ; 
                __context__.SourceCodeLine = 140;
                // All three outputs start at 0, so both state outputs read off until the first
                // state update arrives.
                IS_INITIALIZED  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 141;
                STATE_IS_ON  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 142;
                STATE_IS_OFF  .Value = (ushort) ( 0 ) ; 
                __context__.SourceCodeLine = 144;
                
                    // Each subscription is made inside the shared static lock, so instances
                    // starting together attach their handlers one at a time.
                    try { g_criticalSection.Enter(); MYCOMPONENT. OnStateUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler(ONSTATEUPDATE); }
                    finally { g_criticalSection.Leave(); }
                    ; 
                __context__.SourceCodeLine = 145;
                
                    try { g_criticalSection.Enter(); MYCOMPONENT. OnInitializedUpdate += new RALRAREX.DCP555.CommLIB.Events.UInt16EventHandler(ONINITIALIZEDUPDATE); }
                    finally { g_criticalSection.Leave(); }
                    ; 
                __context__.SourceCodeLine = 147;
                // Last step, after both handlers are attached, so updates that follow
                // configuration reach the outputs.
                MYCOMPONENT . Configure ( (ushort)( COMMAND_PROCESSOR_ID  .Value ), (ushort)( STATE_TYPE  .Value ), (ushort)( INDEX  .Value ) ) ; 
                
            }
            catch(Exception ObjectCatchHandlerException) { ObjectCatchHandler(ObjectCatchHandlerException); }
            finally { ObjectFinallyHandler();  }
            return __obj__;
            }
    
        
        /// <summary>
        /// Builds each signal and parameter from its numeric id constant and registers it in the
        /// matching list under that same id. The push handlers are attached only after all signals
        /// exist.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            // The socket info object is used here only to supply the host-name resolver for the
            // initial parameters.
            SocketInfo __socketinfo__ = new SocketInfo( 1, this );
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM( this );
            
            STATE_ON = new DigitalInput( STATE_ON__DigitalInput__, this );
            m_DigitalInputList.Add( STATE_ON__DigitalInput__, STATE_ON );
            
            STATE_OFF = new DigitalInput( STATE_OFF__DigitalInput__, this );
            m_DigitalInputList.Add( STATE_OFF__DigitalInput__, STATE_OFF );
            
            STATE_TOGGLE = new DigitalInput( STATE_TOGGLE__DigitalInput__, this );
            m_DigitalInputList.Add( STATE_TOGGLE__DigitalInput__, STATE_TOGGLE );
            
            IS_INITIALIZED = new DigitalOutput( IS_INITIALIZED__DigitalOutput__, this );
            m_DigitalOutputList.Add( IS_INITIALIZED__DigitalOutput__, IS_INITIALIZED );
            
            STATE_IS_ON = new DigitalOutput( STATE_IS_ON__DigitalOutput__, this );
            m_DigitalOutputList.Add( STATE_IS_ON__DigitalOutput__, STATE_IS_ON );
            
            STATE_IS_OFF = new DigitalOutput( STATE_IS_OFF__DigitalOutput__, this );
            m_DigitalOutputList.Add( STATE_IS_OFF__DigitalOutput__, STATE_IS_OFF );
            
            STATE_TYPE = new UShortParameter( STATE_TYPE__Parameter__, this );
            m_ParameterList.Add( STATE_TYPE__Parameter__, STATE_TYPE );
            
            INDEX = new UShortParameter( INDEX__Parameter__, this );
            m_ParameterList.Add( INDEX__Parameter__, INDEX );
            
            COMMAND_PROCESSOR_ID = new UShortParameter( COMMAND_PROCESSOR_ID__Parameter__, this );
            m_ParameterList.Add( COMMAND_PROCESSOR_ID__Parameter__, COMMAND_PROCESSOR_ID );
            
            
            // The true flag on each wrapper is passed as given; these three handlers are the only
            // input reactions the module has.
            STATE_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( STATE_ON_OnPush_0, true ) );
            STATE_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( STATE_OFF_OnPush_1, true ) );
            STATE_TOGGLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( STATE_TOGGLE_OnPush_2, true ) );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        /// <summary>
        /// Creates the component that FunctionMain and every handler later rely on being non-null.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            
            MYCOMPONENT  = new RALRAREX.DCP555.CommLIB.Components.StateComponent();
            
            
        }
        
        public UserModuleClass_RALRAREX_DCP_555_STATE_CONTROL_V1_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        
        
        /// <summary>
        /// Digital inputs and digital outputs are numbered from 0 in separate lists, and parameters
        /// start at 10. Ids must be unique within each list, since they are used as the keys for
        /// Add.
        /// </summary>
        const uint STATE_ON__DigitalInput__ = 0;
        const uint STATE_OFF__DigitalInput__ = 1;
        const uint STATE_TOGGLE__DigitalInput__ = 2;
        const uint IS_INITIALIZED__DigitalOutput__ = 0;
        const uint STATE_IS_ON__DigitalOutput__ = 1;
        const uint STATE_IS_OFF__DigitalOutput__ = 2;
        const uint STATE_TYPE__Parameter__ = 10;
        const uint INDEX__Parameter__ = 11;
        const uint COMMAND_PROCESSOR_ID__Parameter__ = 12;
        
        
        /// <summary>
        /// Returns the integers 1 and 0 rather than a bool: for example, null gives 1 and any
        /// object gives 0.
        /// </summary>
        public int  IsNull ( object obj )
        {
            
            
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (obj == null))  ) ) 
                { 
                return 1; 
                } 
            
            else 
                { 
                return 0; 
                } 
            
        }
        
        /// <summary>
        /// Assigned in LogosSplusInitialize and then published through the NVRAM property.
        /// </summary>
        SplusNVRAM _SplusNVRAM = null;
        
    }
    
}
